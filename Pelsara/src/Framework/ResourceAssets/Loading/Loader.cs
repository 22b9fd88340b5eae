using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Loading {
  public delegate bool CanUnloadCheckDelegate(ILoadable loadable);

  /// <summary>
  /// Loads loadables, their dependencies first, and unloads them unless a listener of
  /// OnCanUnloadCheckEvent wants to keep one (any false answer keeps it loaded).
  /// </summary>
  public static class Loader {
    public static bool DebugLogging;

    public static event CanUnloadCheckDelegate OnCanUnloadCheckEvent;

    /// <summary>
    /// Loads now; a null or already loaded loadable is skipped, its dependencies are still checked.
    /// </summary>
    public static void Load(ILoadable loadable) {
      if (loadable == null) {
        return;
      }
      var withDependencies = loadable as ILoadableWithDependencies;
      if (withDependencies != null && withDependencies.LoadingDependencies != null) {
        foreach (ILoadable dependency in withDependencies.LoadingDependencies) {
          Load(dependency);
        }
      }
      if (loadable.IsLoaded) {
        return;
      }
      if (DebugLogging) {
        Debug.Log("[Loader] Load " + loadable);
      }
      loadable.Load();
    }

    /// <summary>
    /// Unloads the loadable only; dependencies may be shared and stay loaded.
    /// </summary>
    public static void Unload(ILoadable loadable) {
      if (loadable == null || !loadable.IsLoaded || !CanUnload(loadable)) {
        return;
      }
      if (DebugLogging) {
        Debug.Log("[Loader] Unload " + loadable);
      }
      loadable.Unload();
    }

    public static bool CanUnload(ILoadable loadable) {
      if (OnCanUnloadCheckEvent == null) {
        return true;
      }
      foreach (CanUnloadCheckDelegate check in OnCanUnloadCheckEvent.GetInvocationList()) {
        if (!check(loadable)) {
          return false;
        }
      }
      return true;
    }

    public static void LoadInstantly(this ILoadable loadable) {
      Load(loadable);
    }

    public static void UnloadInstantly(this ILoadable loadable) {
      Unload(loadable);
    }

    public static TextureOrSprite GetTextureInstantly(this ILoadableTexture loadable) {
      Load(loadable);
      return loadable.Texture;
    }
  }
}
