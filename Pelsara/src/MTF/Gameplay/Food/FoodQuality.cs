using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Food
{
	/// <summary>
	/// How wholesome a food category is.
	/// </summary>
	public class FoodQuality : EnumItem
	{
	}

	[CreateAssetMenu(menuName = "Database/FoodQualities", fileName = "FoodQualities")]
	public class FoodQualities : Enum<FoodQuality>
	{
	}
}
