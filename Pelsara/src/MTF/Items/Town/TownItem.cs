using System;
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Memories;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Tools;
using Pelsara.MTF.Unlocking;
using UnityEngine;

namespace Pelsara.MTF.Items.Town
{
	/// <summary>
	/// A decoration placed at one town location; its price, location and unlock level come from the town items sheet.
	/// </summary>
	public class TownItem : LevelUnlockableItem
	{
		[SerializeField]
		private Sprite icon;
		[SerializeField]
		private GameObject prefab;

		[NonSerialized]
		private PreloadedTexture guiTexture;
		[NonSerialized]
		private TownItemsRecord record;

		private TownItemsRecord Record
		{
			get
			{
				if (record == null || SheetDownloader.HasDownloadedSheets)
					record = TownItemsSheet.Instance[this];
				return record;
			}
		}

		protected override IItemRecord ItemRecord { get { return Record; } }

		public override ILoadableTexture GUITexture { get { return guiTexture ?? (guiTexture = new PreloadedTexture(icon)); } }

		public override int UnlocksAtLevel { get { return Record.UnlocksAtLevel; } }

		protected override int SkipRequirementDiamonds { get { return Record.SkipRequirementCost; } }

		/// <summary>
		/// An item locked by an event is unlocked only by the event handing it out, whatever the player's level.
		/// </summary>
		public override bool IsLocked
		{
			get
			{
				if (Record.LockedByEvent && !DevelopmentSettings.UnlockAllItems)
					return !PlayerData.Instance.IsPurchaseUnlocked(this);

				return base.IsLocked;
			}
		}

		public GameObject Prefab { get { return prefab; } }

		public TownItemLocationID TownLocationID { get { return Record.TownLocation; } }

		public bool IsPlaced { get { return PlayerData.TownItemPlacement.HasPlacedItem(this); } }

		/// <summary>
		/// The moment playing at this item now, or null.
		/// </summary>
		public TamaTownMemorableMoment CurrentMemorableMoment
		{
			get
			{
				TamaTownMemorableMoment moment = Services.TamatownMemorableMomentService.GetActiveMomentAtTownLocation(TownLocationID);
				return moment != null && moment.TownItem == this ? moment : null;
			}
		}

		private static TownItems values;
		public static TownItems Values
		{
			get
			{
				if (values == null) values = (TownItems)EnumRegistry.GetEnum("2a1a2cd3fdc8470bb3e58117913834a1");
				return values;
			}
		}

		private static TownItem footballField;
		public static TownItem FootballField
		{
			get
			{
				if (footballField == null && Values != null) footballField = (TownItem)Values.GetEnumItem("68b68e1ab22d4245afb1ec1560ca04aa");
				return footballField;
			}
		}
	}
}
