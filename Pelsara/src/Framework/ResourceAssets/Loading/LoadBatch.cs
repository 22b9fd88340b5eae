using System.Collections.Generic;

namespace Pelsara.Framework.ResourceAssets.Loading {
  /// <summary>
  /// Collects the loadables something needs (a window before it shows) to load and unload them
  /// together through the Loader.
  /// </summary>
  public class LoadBatch {
    private readonly List<ILoadable> loadables = new List<ILoadable>();

    /// <summary>
    /// Null and repeated loadables are ignored.
    /// </summary>
    public void Add(ILoadable loadable) {
      if (loadable != null && !loadables.Contains(loadable)) {
        loadables.Add(loadable);
      }
    }

    public void Load() {
      loadables.ForEach(Loader.Load);
    }

    public void Unload() {
      loadables.ForEach(Loader.Unload);
    }
  }
}
