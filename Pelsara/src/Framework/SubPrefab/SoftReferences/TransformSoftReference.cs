using UnityEngine;

namespace Pelsara.Framework.SubPrefab.SoftReferences {
  /// <summary>
  /// Points at a transform by its path below a root, so it can reach into a sub prefab instance that
  /// only exists at runtime. The path is looked up again once the found transform is gone.
  /// </summary>
  [System.Serializable]
  public class TransformSoftReference {
    [SerializeField] private Transform root = null;
    [SerializeField] private string path = null;

    private Transform value;

    public Transform Value {
      get {
        if (value == null && root != null) {
          value = string.IsNullOrEmpty(path) ? root : root.Find(path);
        }
        return value;
      }
    }
  }
}
