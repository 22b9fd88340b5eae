using System;
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.MTF.Store
{
	/// <summary>
	/// List of all store items.
	/// </summary>
	[CreateAssetMenu(menuName = "Database/Store/StoreItems", fileName = "StoreItems")]
	public class StoreItems : Enum<StoreItem>
	{
	}
}
