/*
 * Exposes the player level rows, in order, through a single instance that is loaded from Resources
 * by the class name on first use and then cached. The static getters return one reward field of
 * the row at a level index, found through the sheet's indexer.
 */
using UnityEngine;
using Pelsara.Framework.Sheets;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// The player levels in order, read by level index.
	/// </summary>
	[CreateAssetMenu(menuName = "Sheets/PlayerLevelSheet", fileName = "PlayerLevelSheet")]
	public class PlayerLevelSheet : Sheet<PlayerLevelRecord>
	{
		private static PlayerLevelSheet instance;

		public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/edit#export=csv"; } }
		public override string WorksheetName { get { return "PlayerLevels"; } }
		public override bool IsTransposed { get { return false; } }

		public static PlayerLevelSheet Instance
		{
			get
			{
				if (instance == null)
				{
					// If this returns null, instance stays null and the next read of Instance
					// tries the load again.
					instance = Resources.Load<PlayerLevelSheet>(typeof(PlayerLevelSheet).Name);
					if (instance == null)
						Debug.LogWarning("There is no PlayerLevelSheet asset, or it is not located in resources");
				}
				return instance;
			}
		}

		/// <summary>
		/// Needs Instance to be loaded, and passes levelIndex straight to the indexer without
		/// checking its range here.
		/// </summary>
		public static int GetCoinReward(int levelIndex)
		{
			return Instance[levelIndex].CoinReward;
		}

		public static int GetSendToTamatownCoinReward(int levelIndex)
		{
			return Instance[levelIndex].SendToTamatownCoinReward;
		}

		public static int GetSendToTamatownDiamondReward(int levelIndex)
		{
			return Instance[levelIndex].SendToTamatownDiamondReward;
		}
	}
}
