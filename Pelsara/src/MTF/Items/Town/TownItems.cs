using System.Collections.Generic;
using System.Collections.ObjectModel;
using Pelsara.Framework.Enums;
using Pelsara.MTF.Gameplay.Locations;
using UnityEngine;

namespace Pelsara.MTF.Items.Town
{
	/// <summary>
	/// Asset holding every TownItem; TownItem.Values loads it from EnumRegistry.
	/// </summary>
	[CreateAssetMenu(menuName = "Database/TownItems", fileName = "TownItems")]
	public class TownItems : Enum<TownItem>
	{
		/// <summary>
		/// The items that go at the location, in enum order.
		/// </summary>
		public static ReadOnlyCollection<TownItem> FindTownItemsForLocation(TownItemLocationID locationID)
		{
			var townItems = new List<TownItem>();
			for (int i = 0; i < TownItem.Values.Count; i++)
			{
				if (TownItem.Values[i].TownLocationID == locationID)
					townItems.Add(TownItem.Values[i]);
			}
			return townItems.AsReadOnly();
		}
	}
}
