using System;
using System.Collections.Generic;
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Localizations;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Objectives;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Unlocking;
using UnityEngine;

namespace Pelsara.MTF.CareerPaths
{
	/// <summary>
	/// A career an adult pet follows: its objectives are the rows of the career paths sheet, and its outfit is
	/// worn while it runs.
	/// </summary>
	public class CareerPath : UnlockableEnumItem
	{
		[SerializeField, LocalizationKey]
		private string displayNameKey;
		[SerializeField]
		private TamagotchiID tamagotchiID;
		[SerializeField]
		private CostumeItem costumeItem;

		public override string DisplayName { get { return displayNameKey.Localize(); } }
		public override ILoadableTexture GUITexture { get { return costumeItem.GUITexture; } }

		/// <summary>
		/// A career needs its outfit, so it stays locked while the costume is locked.
		/// </summary>
		public override bool IsLocked { get { return costumeItem.IsLocked; } }

		/// <summary>
		/// The pet that can follow this career.
		/// </summary>
		public TamagotchiID TamagotchiID { get { return tamagotchiID; } }
		public CostumeItem CostumeItem { get { return costumeItem; } }
		public bool HasEverCompletedCareer { get { return PlayerData.Instance.HasCareerCompleted(this); } }

		/// <summary>
		/// Fills the list with new objectives, one for each of this career's rows in the career paths sheet.
		/// </summary>
		public void GenerateRequirements(List<Objective> requirements)
		{
			requirements.Clear();
			CareerPathRecord[] records = CareerPathsSheet.Instance[this];
			if (records == null)
				return;

			for (int i = 0; i < records.Length; i++)
				requirements.Add(records[i].ObjectiveRecord.CreateObjective());
		}

		public static CareerPaths Values
		{
			get
			{
				if (values == null) values = (CareerPaths)EnumRegistry.GetEnum("d4dfb611bce74e86bd2f5601456f0ab2");
				return values;
			}
		}
		private static CareerPaths values;

		private static CareerPath mametchiPirate;
		public static CareerPath MametchiPirate
		{
			get
			{
				if (mametchiPirate == null && Values != null) mametchiPirate = (CareerPath)Values.GetEnumItem("fb8d872a36a44362839b8083a722f7ac");
				return mametchiPirate;
			}
		}
	}
}
