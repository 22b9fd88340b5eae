using System;

namespace Pelsara.MTF.Leaderboards
{
	/// <summary>
	/// Leaderboard settings kept in the BuildEnvironment; the game reads none of them yet.
	/// </summary>
	[Serializable]
	public class LeaderboardsConfiguration
	{
	}
}
