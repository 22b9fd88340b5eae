using System;
using UnityEngine;

namespace Pelsara.Framework.ResourceLoading {
  /// <summary>
  /// Identified in two ways: by LoadID inside this framework, and by UnityGUID from the editor.
  /// </summary>
  public interface IResourceReference {
    /// <summary>
    /// The unity guid(AssetDatabase.GetAssetGuid) as this point no support for runtime, might be looked into in the future
    /// </summary>
    string UnityGUID { get; }

    /// <summary>
    /// The LoadID serves as an internal guid
    /// </summary>
    string LoadID { get; }

    /// <summary>
    /// Initial update of the AssetReference. Has to occur within editor scope since this creates an actual on-disk file,
    /// resembling the actual asset.
    /// </summary>
    void UpdateReference(UnityEngine.Object target);

    /// <summary>
    /// Makes a fresh object from the referenced asset.
    /// </summary>
    UnityEngine.Object CreateInstance();
  }
}
