/*
 * A camera position that also records how a snapshot is composed and owns the pivot that shot
 * objects are placed under. Adding and removing objects is passed through to that pivot.
 */
using Pelsara.MTF.Camera;
using UnityEngine;

namespace Pelsara.MTF.Snapshots
{
    [RequireComponent(typeof(SnapshotCameraPositionReporter))]
    public class SnapshotCameraPositionComponent : CameraPositionComponent
    {
        [SerializeField] private SnapshotCompositionType composition;

        [SerializeField] private SnapshotObjectPivot objectPivot;
        
        public SnapshotCompositionType Composition => composition;
        
        public SnapshotObjectPivot ObjectPivot
        {
            get
            {
                if (objectPivot == null)
                {
                    // With no pivot assigned, it uses the one on the parent object, adding it
                    // there if absent.
                    objectPivot = transform.parent.gameObject.GetOrAddComponent<SnapshotObjectPivot>();
                }
                
                return objectPivot;
            }
        }

        public void AddObject(GameObject gameObject)
        {
            ObjectPivot.AddObject(gameObject);
        }

        public void RemoveObject(GameObject gameObject)
        {
            ObjectPivot.RemoveObject(gameObject);
        }
    }
}
