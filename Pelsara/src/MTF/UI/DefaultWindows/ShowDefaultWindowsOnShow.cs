using System;
using System.Collections.Generic;
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.MTF.UI.DefaultWindows
{
    /// <summary>
    /// Sets which default windows (main buttons, currencies, back button ...) show along with this
    /// window, each time it shows, unless its owner sets them by hand. Afterwards the
    /// IOnAfterShowDefaultWindows listeners on the window are told.
    /// </summary>
    [RequireComponent(typeof(Window))]
    public class ShowDefaultWindowsOnShow : MonoBehaviour, IOnWindowShow
    {
        [Serializable]
        private class DefaultWindow
        {
            public WindowID windowID = null;
            public bool visible = true;
        }

        [SerializeField]
        private List<DefaultWindow> defaultWindows = new List<DefaultWindow>();

        private bool setManually;

        public void SetVisibilitiesManually()
        {
            setManually = true;
        }

        public void SetWindowVisibilities()
        {
            for (int i = 0; i < defaultWindows.Count; i++)
            {
                if (defaultWindows[i].visible)
                {
                    defaultWindows[i].windowID.Window.Open();
                }
                else
                {
                    defaultWindows[i].windowID.Window.Close();
                }
            }

            foreach (IOnAfterShowDefaultWindows listener in GetComponentsInChildren<IOnAfterShowDefaultWindows>(true))
            {
                listener.OnAfterShowDefaultWindows();
            }
        }

        public void HideAll()
        {
            for (int i = 0; i < defaultWindows.Count; i++)
            {
                defaultWindows[i].windowID.Window.Close();
            }
        }

        void IOnWindowShow.OnWindowShow()
        {
            if (!setManually)
            {
                SetWindowVisibilities();
            }
        }
    }
}
