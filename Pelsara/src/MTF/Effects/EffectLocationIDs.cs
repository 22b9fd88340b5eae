using Pelsara.MTF.Gameplay.Locations;
using UnityEngine;

namespace Pelsara.MTF.Effects
{
	/// <summary>
	/// Asset listing the places where effects are shown; callers look the items up by key through
	/// LocationID.EffectLocationIDs.Values.
	/// </summary>
	[CreateAssetMenu(fileName = "EffectLocationIDs", menuName = "LocationIDs/EffectLocationIDs", order = 0)]
	public class EffectLocationIDs : LocationIDs
	{
	}
}
