/*
 * Declares an asset type, creatable from the editor's LocationIDs menu, that holds the set of
 * TownItemLocationID entries.
 */
using UnityEngine;
using System;
using Pelsara.Localizations;
using Pelsara.Framework.Enums;
using Pelsara.MTF.Items;
using Pelsara.MTF.Gameplay.Locations;

namespace Pelsara.MTF.Gameplay.Locations
{
	[CreateAssetMenu(fileName = "TownItemLocationIDs", menuName = "LocationIDs/TownItemLocationIDs", order = 0)]
	public class TownItemLocationIDs : Enum<TownItemLocationID>
	{
	}
}
