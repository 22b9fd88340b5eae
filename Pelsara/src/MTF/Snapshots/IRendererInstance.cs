/*
 * Streams a prefab, seen from a camera location, into a render texture until CloseStream.
 */
using Pelsara.MTF.Snapshots.Camera;
using UnityEngine;

namespace Pelsara.MTF.Snapshots {
  public interface IRendererInstance {
    void StreamPrefab(GameObject targetPrefab, SnapshotCameraLocationID targetCameraLocationId, SnapshotSize size, RenderTexture renderTexture);
    void CloseStream();
    bool IsStreaming { get; }
  }
}
