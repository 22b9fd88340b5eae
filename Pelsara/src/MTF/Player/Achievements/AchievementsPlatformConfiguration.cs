using System;

namespace Pelsara.MTF.Player.Achievements
{
	/// <summary>
	/// Achievement platform settings kept in the BuildEnvironment; the game reads none of them yet.
	/// </summary>
	[Serializable]
	public class AchievementsPlatformConfiguration
	{
	}
}
