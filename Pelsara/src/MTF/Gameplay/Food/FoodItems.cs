using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Food
{
	/// <summary>
	/// Asset holding every FoodItem; FoodItem.Values loads it from EnumRegistry.
	/// </summary>
	[CreateAssetMenu(menuName = "Database/FoodItems", fileName = "FoodItems")]
	public class FoodItems : Enum<FoodItem>
	{
	}
}
