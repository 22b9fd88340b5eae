/*
 * Snapshot sizes; casting to int gives 96, 128, 256 or 512.
 */
namespace  Pelsara.MTF.Snapshots {
  public enum SnapshotSize {
    Tiny = 96,
    Small = 128,
    Medium = 256,
    Large = 512
  }
}
