/*
 * An empty Enum container asset holding SnapshotCameraLocationID values, which can be created from
 * the asset menu.
 */
namespace Pelsara.MTF.Snapshots.Camera
{
	using Pelsara.Framework.Enums;
	using Pelsara.MTF.Gameplay.Locations;
	using UnityEngine;

	[CreateAssetMenu(menuName = "LocationIDs/Snapshot/SnapshotCameraLocationIDs", fileName = "SnapshotCameraLocationIDs")]
	public class SnapshotCameraLocationIDs : Enum<SnapshotCameraLocationID>
	{
	}
}
