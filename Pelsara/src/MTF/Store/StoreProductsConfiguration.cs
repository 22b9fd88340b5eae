/*
 * Maps store items to the product identifiers used by the platform stores, as a serialized list of
 * pairs.
 */
using Pelsara.Framework.Enums;
using Pelsara.MTF.Building;
using UnityEngine;

namespace Pelsara.MTF.Store
{
	/// <summary>
	/// Product identifier used for integrations such as iOS and Google Play Store.
	/// </summary>
	[System.Serializable]
	public class StoreProductsConfiguration
	{
		[System.Serializable]
		private class Entry
		{
			[SerializeField]
			public StoreItem storeItem;

			[SerializeField]
			public string productID;
		}

		[SerializeField]
		private System.Collections.Generic.List<Entry> entries = new System.Collections.Generic.List<Entry>();


		/// <summary>
		/// Linear search by reference: the first matching entry wins, and an item with no entry
		/// gives null.
		/// </summary>
		public string GetProductID(StoreItem storeItem)
		{
			for (int i = 0; i < this.entries.Count; i++)
			{
				var entry = this.entries[i];
				if (entry.storeItem == storeItem)
				{
					return entry.productID;
				}
			}

			return null;
		}
	}
}
