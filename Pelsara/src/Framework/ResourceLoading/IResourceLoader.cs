using System;
using UnityEngine;

namespace Pelsara.Framework.ResourceLoading {

  /// <summary>
  /// Tracks resource references under two keys: the internal LoadID and the Unity GUID. GetInstance
  /// creates a new object on each call rather than handing out a shared one. ReferencyByGUID keeps
  /// that spelling, and implementers must match it exactly.
  /// </summary>
  public interface IResourceLoader {
    /// <summary>
    /// Returns the reference count contained. 
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Checks if this ResourceLoader contains a certain resource(Reference)
    /// </summary>
    /// <param name="loadId">The load uid to query</param>
    /// <returns>Whether or not the specified LoadId is present in the Reference count.</returns>
    bool Contains(string loadId);

    /// <summary>
    /// Gets a new instance of the registered Asset.
    /// </summary>
    UnityEngine.Object GetInstance(string loadId);

    /// <summary>
    /// Gets a new instance of the registered Asset. Automatically cast by T
    /// </summary>
    T GetInstance<T>(string loadId) where T : UnityEngine.Object;

    /// <summary>
    /// Adds a reference 
    /// </summary>
    void AddReference(IResourceReference reference);

    /// <summary>
    /// Removes a reference 
    /// </summary>
    void RemoveReference(IResourceReference reference);

    /// <summary>
    /// Tries to get a reference by uid.
    /// </summary>
    IResourceReference ReferenceByLoadId(string loadId);

    /// <summary>
    /// Tries to get a reference by unityGuid.
    /// </summary>
    IResourceReference ReferencyByGUID(string guid);
  }
}
