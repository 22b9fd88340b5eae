/*
 * Defines objective parameters as items of a registry-loaded enum asset, with lazily cached
 * accessors for the enum and one of its items.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.MTF.Achievements
{
	/// <summary>
	/// Changes what an achievement's objective counts, such as filling every house slot instead of buying items.
	/// </summary>
	public class AchievementObjectiveParameter : EnumItem
	{
		private static AchievementObjectiveParameters values;
		public static AchievementObjectiveParameters Values
		{
			get
			{
				// The enum is looked up on first access and cached; while the registry returns
				// null, it is looked up again on each access.
				if (values == null) values = (AchievementObjectiveParameters)EnumRegistry.GetEnum("36b69b5fc8144d9bb47cb314c4d80b39");
				return values;
			}
		}

		private static AchievementObjectiveParameter fillAllSlots;
		public static AchievementObjectiveParameter FillAllSlots
		{
			get
			{
				// Nothing is looked up while Values is null, so this stays null and is retried on
				// the next access.
				if (fillAllSlots == null && Values != null) fillAllSlots = (AchievementObjectiveParameter)Values.GetEnumItem("bd5469bc5ec5451682917d2ed90c41d3");
				return fillAllSlots;
			}
		}
	}

	/// <summary>
	/// Makes the asset that holds the parameter items creatable from the Database menu.
	/// </summary>
	[CreateAssetMenu(menuName = "Database/AchievementObjectiveParameters", fileName = "AchievementObjectiveParameters")]
	public class AchievementObjectiveParameters : Enum<AchievementObjectiveParameter>
	{
	}
}
