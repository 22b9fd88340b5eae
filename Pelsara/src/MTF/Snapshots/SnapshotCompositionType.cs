/*
 * Whether a snapshot shows only the object or the full scene.
 */
namespace  Pelsara.MTF.Snapshots {
  public enum SnapshotCompositionType {
    ObjectOnly,
    FullScene
  }
}
