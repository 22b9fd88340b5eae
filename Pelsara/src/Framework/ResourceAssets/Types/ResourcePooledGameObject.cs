using Pelsara.Framework.ResourceAssets.Loading;
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Types {
  /// <summary>
  /// A prefab under a Resources folder, loaded by path; users take instances of it from the pool.
  /// </summary>
  public class ResourcePooledGameObject : ILoadable {
    private readonly string resourcePath;
    private GameObject prefab;

    public ResourcePooledGameObject(string resourcePath) {
      this.resourcePath = resourcePath;
    }

    public bool IsLoaded { get { return prefab != null; } }

    public void Load() {
      prefab = Resources.Load<GameObject>(resourcePath);
      if (prefab == null) {
        Debug.LogError("No prefab in resources at " + resourcePath);
      }
    }

    public void Unload() {
      prefab = null;
    }

    /// <summary>
    /// The prefab, loaded first when needed.
    /// </summary>
    public GameObject Get() {
      if (!IsLoaded) {
        Load();
      }
      return prefab;
    }

    public override string ToString() {
      return "ResourcePooledGameObject " + resourcePath;
    }
  }
}
