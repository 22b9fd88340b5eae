/*
 * A LocationID subtype for snapshot camera spots. Its value set and its default are fetched lazily
 * from the EnumRegistry by fixed identifiers and cached in static fields.
 */
namespace Pelsara.MTF.Snapshots.Camera
{
	using Pelsara.Framework.Enums;
	using Pelsara.MTF.Gameplay.Locations;
	using UnityEngine;

	public class SnapshotCameraLocationID : LocationID
	{
		private static SnapshotCameraLocationIDs values;

		public static SnapshotCameraLocationIDs Values
		{
			get
			{
				if (values == null)
				{
					// The cast throws if the registered enum is some other type. A null result is
					// not cached, so the lookup repeats on later calls.
					values = (SnapshotCameraLocationIDs)EnumRegistry.GetEnum("2b22c697f3b26504aa72bb5845cf728d");
				}
				
				return values;
			}
		}

		private static SnapshotCameraLocationID _default;

		/// <summary>
		/// Gets the default SnapshotCameraLocationID.
		/// </summary>
		public static SnapshotCameraLocationID Default
		{
			get
			{
				// Checking Values first means Default stays null, and is retried later, while the
				// registry has no entry.
				if (_default == null && Values != null)
				{
					_default = (SnapshotCameraLocationID)Values.GetEnumItem("66b368f6e4596144d95718bd701325da");
				}
				
				return _default;
			}
		}
	}
}
