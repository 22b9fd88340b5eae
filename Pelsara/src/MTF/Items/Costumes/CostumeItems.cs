using System.Collections.Generic;
using Pelsara.Framework.Enums;
using Pelsara.MTF.Gameplay;
using UnityEngine;

namespace Pelsara.MTF.Items.Costumes
{
	/// <summary>
	/// Asset holding every CostumeItem; CostumeItem.Values loads it from EnumRegistry.
	/// </summary>
	[CreateAssetMenu(menuName = "Database/CostumeItems", fileName = "CostumeItems")]
	public class CostumeItems : Enum<CostumeItem>
	{
		/// <summary>
		/// The costumes that fit the pet and may be shown in the store, in enum order.
		/// </summary>
		public static IList<CostumeItem> FindElligibleCostumes(TamagotchiID tamagotchiID)
		{
			var costumes = new List<CostumeItem>();
			for (int i = 0; i < CostumeItem.Values.Count; i++)
			{
				CostumeItem costumeItem = CostumeItem.Values[i];
				if (costumeItem.FitsTamagotchi(tamagotchiID) && !costumeItem.IsDisabled)
					costumes.Add(costumeItem);
			}
			return costumes;
		}
	}
}
