using System;
using UnityEngine;

namespace Pelsara.MTF.Tools
{
    /// <summary>
    /// Passes Unity's OnGUI calls on to plain classes, which get none of their own. One instance in
    /// the scene serves every subscriber.
    /// </summary>
    public class IMGUIEvents : MonoBehaviour
    {
        public static event Action OnGUIEvent;

        private void OnGUI()
        {
            OnGUIEvent?.Invoke();
        }
    }
}
