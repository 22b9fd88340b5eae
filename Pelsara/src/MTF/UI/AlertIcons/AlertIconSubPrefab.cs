using Pelsara.Framework.SubPrefab;
using UnityEngine;

namespace Pelsara.MTF.UI.AlertIcons {
    /// <summary>
    /// The alert badge; shown while the thing it marks has an alert.
    /// </summary>
    public class AlertIconSubPrefab : SubPrefab<GameObject> {
        public void SetVisible(bool visible) {
            gameObject.SetActive(visible);
        }
    }
}
