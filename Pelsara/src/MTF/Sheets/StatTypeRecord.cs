using System;
using UnityEngine;
using Pelsara.Framework.Sheets;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.Gameplay.Statistics;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// Timing of one stat in one evolution phase; a stat has one row per phase.
	/// </summary>
	[Serializable]
	public class StatTypeRecord
	{
		[SerializeField, Column(Name = "StatType", IsPrimaryKey = true)]
		StatType statType;
		[SerializeField, Column(Name = "PhaseID")]
		EvolutionPhaseID phaseID;
		[SerializeField, Column(Name = "Starting Value")]
		float startingValue;
		[SerializeField, Column(Name = "Runout Duration")]
		float runoutDuration;
		[SerializeField, Column(Name = "Recharge Duration")]
		float rechargeDuration;

		public StatType StatType { get { return this.statType; } }
		public EvolutionPhaseID PhaseID { get { return this.phaseID; } }
		public float StartingValue { get { return this.startingValue; } }
		/// <summary>
		/// Seconds for the stat to drain from full to empty.
		/// </summary>
		public float RunoutDuration { get { return this.runoutDuration; } }
		/// <summary>
		/// Seconds for the stat to refill from empty to full.
		/// </summary>
		public float RechargeDuration { get { return this.rechargeDuration; } }
	}
}
