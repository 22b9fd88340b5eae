/*
 * A singleton overlay fades a canvas group in and out around loading work, in full-screen, overlay
 * or invisible style. ShowLoadHide chains the fade-in, the caller's load enumerator, a minimum
 * display time and the fade-out before running the callback. Full-screen use dispatches loading
 * started and finished events. The isShowing flag makes Show skip the fade when the overlay is
 * already up and makes Hide call back at once when it is not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using static Pelsara.MTF.Events.Core;
using Pelsara.MTF.General;
using Pelsara.Framework.Routines;
using UnityEngine;

namespace Pelsara.MTF.UI.WindowManager
{
    public class LoadingOverlay : SingletonBehaviour<LoadingOverlay>
    {
        public enum LoadVisual
        {
            FullScreen,
            Overlay,
            Invisible
        }

        public bool IsShowing => isShowing;

        /// <summary>
        /// Reports whether the world behind can be seen; without an instance it counts as
        /// see-through.
        /// </summary>
        public static bool CanSeeThrough
        {
            get
            {
                if (Instance == null)
                {
                    return true;
                }

                return Instance.canSeeThrough;
            }
        }

        private const float MINIMUM_LOADINGTIME = 0.5f;

        [SerializeField]
        private GameObject fullscreenGameObject;
        [SerializeField]
        private GameObject overlayGameObject;
        [SerializeField]
        private CanvasGroup canvasGroup;

        private bool isShowing;
        /// <summary>
        /// Cleared only while a full-screen ShowLoadHide runs its load; every hide sets it back to
        /// true.
        /// </summary>
        public bool canSeeThrough = true;

        public void Initialize()
        {
            RegisterInstance();
        }

        protected override void Awake()
        {
            base.Awake();

            if (!isShowing)
            {
                //This is to prevent the panel from giving the player the idea that there is a loading screen.
                gameObject.SetActive(false);
            }
        }

        public void Show(LoadVisual loadVisual, Action callback = null)
        {
            Routine.Start(ShowEnumerator(loadVisual, callback));
        }

        public void Hide(LoadVisual loadVisual, Action callback = null)
        {
            // Hiding an overlay that is not showing still runs the callback, synchronously.
            if (!isShowing)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }
            Routine.Start(HideEnumerator(loadVisual, callback));
        }

        public void ShowLoadHide(LoadVisual loadVisual, IEnumerator loadEnumerator, Action callback)
        {
            Routine.Start(ShowLoadHideEnumerator(loadVisual, loadEnumerator, callback));
        }
        
        private IEnumerator ShowEnumerator(LoadVisual loadVisual, Action callback)
        {
            // When the overlay is already showing, the visuals are left as they are and only the
            // callback runs.
            if (!isShowing)
            {
                if (fullscreenGameObject != null)
                {
                    fullscreenGameObject.SetActive(loadVisual == LoadVisual.FullScreen);
                }

                if (overlayGameObject != null)
                {
                    overlayGameObject.SetActive(loadVisual == LoadVisual.Overlay);
                }

                if (loadVisual == LoadVisual.FullScreen)
                {
                    Loading.OnLoadingStarted.Dispatch();
                }

                canvasGroup.alpha = 0f;

                Show();

                //wait for fade in to complete
                yield return canvasGroup.DOFade(1, 0.3f).WaitForCompletionEnumerator();
            }

            if (callback != null)
            {
                callback();
            }
        }

        private IEnumerator ShowLoadHideEnumerator(LoadVisual loadVisual, IEnumerator loadEnumerator, Action callback)
        {
            // Invisible loads skip showing entirely, and the minimum time does not apply to them.
            if (loadVisual != LoadVisual.Invisible)
            {
                yield return ShowEnumerator(loadVisual, null);
            }

            canSeeThrough = (loadVisual != LoadVisual.FullScreen);

            // The start time is taken after the fade-in, so the fade does not count toward the
            // minimum time.
            DateTime showTime = DateTime.UtcNow;

            yield return loadEnumerator;

            if (loadVisual != LoadVisual.Invisible)
            {
                // Example: a load that finishes 0.2 s after showing waits another 0.3 s, giving
                // 0.5 s on screen; real-time seconds are used, so the wait is not affected by time
                // scale.
                float secondsSinceShowStart = (float)(DateTime.UtcNow - showTime).TotalSeconds;

                if (secondsSinceShowStart < MINIMUM_LOADINGTIME)
                {
                    //wait for minimum load seconds
                    yield return new WaitForRealSeconds(MINIMUM_LOADINGTIME - secondsSinceShowStart);
                }
            }

            // make sure all Load enumerator code is executed before hiding the overlay and calling the callback
            yield return null;

            yield return HideEnumerator(loadVisual, callback);
        }

        private IEnumerator HideEnumerator(LoadVisual loadVisual, Action callback)
        {
            // See-through is restored and the finished event is sent before the fade-out starts.
            canSeeThrough = true;

            if (loadVisual == LoadVisual.FullScreen)
            {
                Loading.OnLoadingFinished.Dispatch();
            }

            if (loadVisual != LoadVisual.Invisible)
            {
                //wait for fade out to complete
                yield return canvasGroup.DOFade(0, 0.3f).WaitForCompletionEnumerator();
            }

            Hide();

            if (callback != null)
            {
                callback();
            }
        }

        private void Show()
        {
            isShowing = true;
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
            isShowing = false;
        }
    }
}
