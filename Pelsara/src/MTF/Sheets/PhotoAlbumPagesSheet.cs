using System;
using System.Linq;
using UnityEngine;
using Pelsara.Framework.Sheets;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Memories;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// A pet's page in the photo album: its memorable moments, and the costume that completing them unlocks.
	/// </summary>
	[Serializable]
	public class PhotoAlbumPageRecord
	{
		[SerializeField, Column(Name = "TamagotchiID", IsPrimaryKey = true)]
		TamagotchiID tamagotchiID;
		[SerializeField, Column(Name = "Reward Costume")]
		CostumeItem rewardCostume;

		public TamagotchiID TamagotchiID { get { return this.tamagotchiID; } }
		public CostumeItem RewardCostume { get { return this.rewardCostume; } }

		/// <summary>
		/// True once every memorable moment of the page's pet is complete.
		/// </summary>
		public bool IsComplete
		{
			get { return MemorableMoments.GetMemorableMomentsFor<MemorableMoment>(tamagotchiID).TrueForAll(m => m.IsComplete); }
		}
	}

	[CreateAssetMenu(menuName = "Sheets/PhotoAlbumPagesSheet", fileName = "PhotoAlbumPagesSheet")]
	public class PhotoAlbumPagesSheet : Sheet<PhotoAlbumPageRecord>
	{
		private static PhotoAlbumPagesSheet instance;

		public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/edit#export=csv"; } }
		public override string WorksheetName { get { return "PhotoAlbumPages"; } }
		public override bool IsTransposed { get { return false; } }

		public static PhotoAlbumPagesSheet Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Resources.Load<PhotoAlbumPagesSheet>(typeof(PhotoAlbumPagesSheet).Name);
					if (instance == null)
						Debug.LogWarning("There is no PhotoAlbumPagesSheet asset, or it is not located in resources");
				}
				return instance;
			}
		}

		/// <summary>
		/// The page rewarding the costume, or null when no page does.
		/// </summary>
		public PhotoAlbumPageRecord FindAlbumPageUnlockingCostume(CostumeItem costumeItem)
		{
			return records.FirstOrDefault(r => r.RewardCostume == costumeItem);
		}
	}
}
