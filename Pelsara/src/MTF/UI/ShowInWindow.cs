/*
 * Shows or hides its GameObject, or an AnimatedWidget, depending on whether any listed window ID
 * is among the open windows. Invert reverses that result. It subscribes to the window service's
 * show event once the service is ready. Initialization happens either directly or through
 * WaitForInstance, from Awake or from OnWindowInitialized, and isInitialized keeps the
 * subscription to a single one. Every shown window that has a layer triggers a new visibility
 * check.
 */
namespace Pelsara.MTF.UI
{
    using System.Collections.Generic;
    using Pelsara.Framework.Core.ServiceLocator;
    using Pelsara.Framework.Services;
    using Pelsara.Framework.UserInterface;
    using Generic;
    using UnityEngine;

    /// <summary>
    /// An order of -101 runs this Awake before components with a higher execution order.
    /// </summary>
    [DefaultExecutionOrder(-101)]
    public class ShowInWindow : MonoBehaviour, IOnWindowInitialized
    {
        [SerializeField] [WindowIDEditorOptions(CanShowAsReference = false)]
        private List<WindowID> visibleInWindowIDs;

        [SerializeField]
        [Tooltip("Invert will hide instead of show in specified windows")]
        private bool invert;
        
        /// <summary>
        /// When set, hide requests are dropped unless forced, so the object stays shown once
        /// visible.
        /// </summary>
        [SerializeField] protected bool onlyShowNeverHide;

        [SerializeField] private AnimatedWidget animatedWidget;

        private bool isInitialized;

        private void Awake()
        {
            WaitForWindowService();
        }

        private void WaitForWindowService()
        {
            if (Services.References.WindowService.IsReady)
            {
                Initialize(Services.WindowService);
            }
            else
            {
                Services.References.WindowService.WaitForInstance(Initialize, ServiceInstanceState.Registered);
            }
        }

        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            WaitForWindowService();
        }

        /// <summary>
        /// This can run later as a WaitForInstance callback, so the null check skips a component
        /// that Unity already reports as destroyed.
        /// </summary>
        private void Initialize(IWindowService instance)
        {
            if (isInitialized)
            {
                return;
            }

            if (this == null)
            {
                return;
            }
            
            // Forces the object hidden first, so it starts hidden even with onlyShowNeverHide;
            // UpdateVisibility then shows it if a listed window is open.
            SetVisibility(false, true);
            instance.OnShowWindowEvent += OnShowWindowEvent;
            UpdateVisibility(instance.OpenWindows);
            isInitialized = true;
        }

        private void OnDestroy()
        {
            // Unsubscribes only if the service still exists, because it may already be gone during
            // teardown.
            if (Services.References.WindowService.Exists)
            {
                Services.WindowService.OnShowWindowEvent -= OnShowWindowEvent;
            }
        }

        private void OnShowWindowEvent(Window window)
        {
            // Windows without a layer do not trigger a new visibility check.
            if (window.Layer == null)
            {
                return;
            }

            UpdateVisibility(Services.WindowService.OpenWindows);
        }

        /// <summary>
        /// The first listed ID that matches any open window gives visible ^ invert; no match gives
        /// hidden ^ invert. Example: with invert set and a listed window open, the result is false
        /// and the object hides. An empty list never matches, so the object shows only when invert
        /// is set.
        /// </summary>
        private void UpdateVisibility(IList<Window> openWindows)
        {
            var visible = true;
            var hidden = false;

            for (int i = 0; i < visibleInWindowIDs.Count; i++)
            {
                for (int j = 0; j < openWindows.Count; j++)
                {
                    if (visibleInWindowIDs[i] == openWindows[j].ID)
                    {
                        SetVisibility(visible ^ invert, false);
                        return;
                    }
                }
            }

            SetVisibility(hidden ^ invert, false);
        }

        protected virtual void SetVisibility(bool visible, bool force)
        {
            if (onlyShowNeverHide)
            {
                if (!visible && !force)
                {
                    return;
                }
            }

            // A forced request with a widget always calls Hide(true), whatever the value of
            // visible; without a widget, force only bypasses onlyShowNeverHide.
            if (force && animatedWidget != null)
            {
                animatedWidget.Hide(true);
            }
            else
            {
                SetVisibility(visible);
            }
        }

        protected virtual void SetVisibility(bool visible)
        {
            if (animatedWidget != null)
            {
                SetVisibilityForAnimatedWidget(visible);
            }
            else
            {
                gameObject.SetActive(visible);
            }
        }

        private void SetVisibilityForAnimatedWidget(bool visible)
        {
            if (visible)
            {
                // The object is activated before Show so the widget can animate in.
                gameObject.SetActive(true);
                animatedWidget.Show();
            }
            else
            {
                // Deactivation is passed to Hide as a callback, not done right away.
                animatedWidget.Hide(false, () => gameObject.SetActive(false));
            }
        }
    }
}
