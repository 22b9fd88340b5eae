/*
 * Location ID for a memorable moment spot, typed to return the moment's location component.
 */
using UnityEngine;

using Pelsara.MTF.Gameplay.Locations;

namespace Pelsara.MTF.Memories
{
	public class MemorableMomentLocationID : LocationID
	{
		/// <summary>
		/// Gives null while the location is unavailable; otherwise it casts the reported component
		/// through object.
		/// </summary>
		public MemorableMomentLocation Location => IsLocationAvailable ? (MemorableMomentLocation)(object)Component : null;
	}
}
