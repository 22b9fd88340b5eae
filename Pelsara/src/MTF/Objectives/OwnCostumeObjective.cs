/*
 * Nothing is counted here. A purchase of this costume only triggers a progress report, and
 * listeners then read the owned state from the costume itself.
 */
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Items;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Tools.TypesToEnums;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
	/// <summary>
	/// Met while the player owns the costume; progress is read from the inventory.
	/// </summary>
	[EnumItem("OwnCostume")]
	public class OwnCostumeObjective : Objective
	{
		[SerializeField]
		private CostumeItem costumeItem;

		public OwnCostumeObjective(ObjectiveRecord record)
			: base(record)
		{
			costumeItem = record.CostumeItem;
		}

		/// <summary>
		/// Only 0 or 1, so Progress and IsComplete just follow IsOwned.
		/// </summary>
		public override int CurrentCount => costumeItem.IsOwned ? 1 : 0;
		public override int RequiredCount => 1;
		public override ILoadableTexture GUITexture => costumeItem.GUITexture;
		public override string AnalyticsName => nameof(OwnCostumeObjective) + "-" + costumeItem.Name;

		protected override void SubscribeToEvents()
		{
			Events.Game.Inventory.OnBuyItem += OnBuyItem;
		}

		protected override void UnsubscribeFromEvents()
		{
			Events.Game.Inventory.OnBuyItem -= OnBuyItem;
		}

		private void OnBuyItem(Item item)
		{
			// Purchases of any other item are ignored.
			if (item == costumeItem)
				ReportProgress();
		}

		protected override void CheatComplete()
		{
			// Obtained through the inventory. CheatCompletion reports progress right after, so no
			// purchase event is needed.
			costumeItem.ItemInInventory.Obtain();
		}
	}
}
