/*
 * Hooks IncreaseProgress straight onto the OnPerformed event of the record's activity, so each
 * performance goes to the IncrementalObjective base.
 */
using Pelsara.MTF.Activities;
using Pelsara.MTF.Tools.TypesToEnums;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
	/// <summary>
	/// Counts one step each time the pet performs the activity.
	/// </summary>
	[EnumItem("PerformActivity")]
	public class PerformActivityObjective : IncrementalObjective
	{
		[SerializeField]
		private ActivityID activityID;

		public PerformActivityObjective(ObjectiveRecord record)
			: base(record)
		{
			activityID = record.ActivityID;
		}

		/// <summary>
		/// An activity named Bath with 5 required gives PerformActivityObjective-Bath-5.
		/// </summary>
		public override string AnalyticsName => nameof(PerformActivityObjective) + "-" + activityID.Name + "-" + RequiredCount;

		protected override void SubscribeToEvents()
		{
			activityID.OnPerformed += IncreaseProgress;
		}

		protected override void UnsubscribeFromEvents()
		{
			activityID.OnPerformed -= IncreaseProgress;
		}
	}
}
