/*
 * Renders a scene object or a prefab from a camera location under given lighting at a
 * SnapshotSize, returning a RenderTexture; an optional target texture can be passed in. It can
 * also stream a prefab fullscreen until CloseStream, with IsStreaming reporting an open stream.
 */
using Pelsara.MTF.Gameplay.Tamatown;
using Pelsara.MTF.Snapshots.Camera;
using Pelsara.MTF.Visuals.Lighting;
using UnityEngine;

namespace Pelsara.MTF.Snapshots {
  public interface ISingletonSnapshotRenderer {
    RenderTexture ShootGameObject (
      GameObject gameObject, 
      SnapshotCameraLocationID cameraLocationID,  
      LightingConfiguration lightingConfiguration,
      SnapshotSize size,
      RenderTexture targetTexture = null
    );

    RenderTexture ShootPrefab (
      GameObject targetPrefab, 
      SnapshotCameraLocationID targetCameraLocationId,  
      LightingConfiguration lightingConfiguration,
      SnapshotSize size,
      RenderTexture targetTexture = null
    );
    void StreamPrefabFullscreen(GameObject prefab, SnapshotCameraLocationID cameraLocationID);
    void CloseStream();
    bool IsStreaming { get; }
  }
}
