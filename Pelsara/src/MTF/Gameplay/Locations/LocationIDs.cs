/*
 * Declares an asset type, creatable from the editor's LocationIDs menu, that holds a set of
 * LocationID entries.
 */
using UnityEngine;
using System;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Enums;

namespace Pelsara.MTF.Gameplay.Locations
{
	[CreateAssetMenu(fileName = "LocationIDs", menuName = "LocationIDs/LocationIDs", order = 0)]
	public class LocationIDs : Enum<LocationID>
	{

	}
}
