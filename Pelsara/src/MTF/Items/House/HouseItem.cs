using System;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.UI.Windows;
using UnityEngine;

namespace Pelsara.MTF.Items.House
{
	/// <summary>
	/// Furniture for one slot of a room; it carries its own price, as there is no house items sheet.
	/// </summary>
	public class HouseItem : Item, IItemRecord
	{
		[SerializeField]
		private Sprite icon;
		[SerializeField]
		private RoomWindowID roomWindowID;
		[SerializeField]
		private int slot;
		[SerializeField]
		private CurrencyID currencyID;
		[SerializeField]
		private int cost;
		[SerializeField]
		private int initialOwnedCount;

		[NonSerialized]
		private PreloadedTexture guiTexture;

		protected override IItemRecord ItemRecord { get { return this; } }

		public override ILoadableTexture GUITexture { get { return guiTexture ?? (guiTexture = new PreloadedTexture(icon)); } }

		/// <summary>
		/// House items are sold without an unlock step.
		/// </summary>
		public override bool IsLocked { get { return false; } }

		public RoomWindowID RoomWindowID { get { return roomWindowID; } }

		/// <summary>
		/// The place in the room the item fills; items of one room and slot replace each other.
		/// </summary>
		public int Slot { get { return slot; } }

		CurrencyID IItemRecord.CurrencyID { get { return currencyID; } }
		int IItemRecord.Cost { get { return cost; } }
		int IItemRecord.InitialOwnedCount { get { return initialOwnedCount; } }
	}

	[CreateAssetMenu(menuName = "Database/HouseItems", fileName = "HouseItems")]
	public class HouseItems : Pelsara.Framework.Enums.Enum<HouseItem>
	{
	}
}
