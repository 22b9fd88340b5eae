using UnityEngine;

namespace Pelsara.MTF.Tools
{
  public static class GizmoUtility
  {
    /// <summary>
    /// Outlines where a prefab would stand under the transform: one wire box per mesh of the
    /// prefab, placed with the prefab's own local offsets.
    /// </summary>
    public static void DrawPrefab(Transform transform, GameObject prefab, Color color)
    {
      Gizmos.color = color;
      foreach (MeshFilter meshFilter in prefab.GetComponentsInChildren<MeshFilter>(true))
      {
        if (meshFilter.sharedMesh == null)
          continue;

        Bounds bounds = meshFilter.sharedMesh.bounds;
        Vector3 localCenter = prefab.transform.InverseTransformPoint(meshFilter.transform.TransformPoint(bounds.center));
        Gizmos.DrawWireCube(transform.TransformPoint(localCenter), Vector3.Scale(bounds.size, transform.lossyScale));
      }
    }
  }
}
