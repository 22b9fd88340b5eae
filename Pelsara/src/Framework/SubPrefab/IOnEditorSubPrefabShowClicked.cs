/*
 * Editor callback receiving the objects instantiated when show is clicked.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Framework.SubPrefab {
  public interface IOnEditorSubPrefabShowClicked {
    void OnEditorSubPrefabShowClicked (List<GameObject> instantiatedGameObjects);
  }
}
