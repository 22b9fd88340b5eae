/*
 * Publishes the sibling snapshot camera position component under its serialized snapshot camera
 * location ID, so other code can look the component up by that ID.
 */
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Snapshots.Camera;
using UnityEngine;

namespace Pelsara.MTF.Snapshots
{
    [RequireComponent(typeof(SnapshotCameraPositionComponent))]
    public class SnapshotCameraPositionReporter : LocationReporter<SnapshotCameraPositionComponent>
    {
        [SerializeField] private SnapshotCameraLocationID snapshotCameraLocationID;

        private SnapshotCameraPositionComponent component;

        public override LocationID LocationID => snapshotCameraLocationID;

        /// <summary>
        /// Cached lookup of the sibling component; RequireComponent on both classes keeps the pair
        /// on one object.
        /// </summary>
        protected override SnapshotCameraPositionComponent Component
        {
            get
            {
                if (component == null)
                {
                    component = GetComponent<SnapshotCameraPositionComponent>();
                }

                return component;
            }
        }

        public SnapshotCameraPositionComponent CameraPositionComponent => Component;
    }
}
