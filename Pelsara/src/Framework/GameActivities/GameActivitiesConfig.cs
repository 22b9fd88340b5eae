/*
 * Serializable settings: a runtime platform, leaderboard ID and cloud saving switch.
 */
using System;
using UnityEngine;

namespace Pelsara.Framework.GameActivities {
	[Serializable]
	public struct GameActivitiesConfig {
		public RuntimePlatform RuntimePlatform;
		public string LeaderboardID;
		public bool EnableCloudSaving;
	}
}
