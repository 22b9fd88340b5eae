using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Tools.TypesToEnums;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
	/// <summary>
	/// Counts town items placed in the town: only the record's item when it names one, otherwise any.
	/// </summary>
	[EnumItem("TownItem")]
	public class TownItemObjective : IncrementalObjective
	{
		[SerializeField]
		private TownItem townItem;

		public TownItemObjective(ObjectiveRecord record)
			: base(record)
		{
			townItem = record.TownItem;
		}

		public override ILoadableTexture GUITexture => townItem == null ? null : townItem.GUITexture;

		protected override void SubscribeToEvents()
		{
			Events.Game.Player.OnTownItemChanged += OnTownItemChanged;
		}

		protected override void UnsubscribeFromEvents()
		{
			Events.Game.Player.OnTownItemChanged -= OnTownItemChanged;
		}

		private void OnTownItemChanged(TownItem from, TownItem to)
		{
			if (to != null && (townItem == null || to == townItem))
				IncreaseProgress();
		}
	}
}
