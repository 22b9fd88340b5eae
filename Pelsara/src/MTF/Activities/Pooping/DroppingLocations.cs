using Pelsara.MTF.General;

namespace Pelsara.MTF.Activities.Pooping
{
	/// <summary>
	/// The house's dropping spots, found among this object's children.
	/// </summary>
	public class DroppingLocations : SingletonBehaviour<DroppingLocations>
	{
		public DroppingLocation GetDroppingLocation(int droppingId)
		{
			foreach (DroppingLocation droppingLocation in GetComponentsInChildren<DroppingLocation>(true))
			{
				if (droppingLocation.DroppingId == droppingId)
					return droppingLocation;
			}
			return null;
		}
	}
}
