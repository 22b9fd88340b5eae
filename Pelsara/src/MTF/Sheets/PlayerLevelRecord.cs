using System;
using UnityEngine;
using Pelsara.Framework.Sheets;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// One player level; its row index is the level index.
	/// </summary>
	[Serializable]
	public class PlayerLevelRecord
	{
		[SerializeField, Column(Name = "XP Required")]
		float xPRequired;
		[SerializeField, Column(Name = "Coin Reward")]
		int coinReward;
		[SerializeField, Column(Name = "Send To Tamatown Coin Reward")]
		int sendToTamatownCoinReward;
		[SerializeField, Column(Name = "Send To Tamatown Diamond Reward")]
		int sendToTamatownDiamondReward;

		/// <summary>
		/// XP to gather within the level before this one to reach it.
		/// </summary>
		public float XPRequired { get { return this.xPRequired; } }
		public int CoinReward { get { return this.coinReward; } }
		public int SendToTamatownCoinReward { get { return this.sendToTamatownCoinReward; } }
		public int SendToTamatownDiamondReward { get { return this.sendToTamatownDiamondReward; } }
	}
}
