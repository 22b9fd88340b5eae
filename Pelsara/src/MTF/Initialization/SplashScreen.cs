/*
 * Shows the splash screen until start-up and save loading are done, then closes it. Awake sets the
 * frame rate, turns off the gyroscope, shows the build version and subscribes to the
 * initialization-finished event. When that event fires, HideEnumerator waits a few frames, unloads
 * unused assets and shows the cloud save panel with a spinning indicator. It then waits until
 * either the save file service is ready or cloud data is available. After that it fades out,
 * unloads its own scene, leaves the Initialization game state and dispatches the closing and
 * finished events around those steps.
 */
using System.Collections;
using DG.Tweening;
using Pelsara.Framework.Core;
using Pelsara.Framework.Routines;
using Pelsara.MTF.Building;
using Pelsara.MTF.General;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Pelsara.MTF.Initialization
{
    // Inside the namespace, so its service properties come before the types of the same names in Pelsara.MTF.
    using static Pelsara.Framework.Services.Services;

    public class SplashScreen : SingletonBehaviour<SplashScreen>
    {
        public const string SPLASHSCREEN_SCENENAME = "SplashScreen";
        
        [SerializeField]
        private Canvas canvas;
        [SerializeField]
        private CanvasGroup canvasGroup;
        [SerializeField]
        private UnityEngine.Camera splashScreenCamera;
        [SerializeField]
        private StyledText versionText;
        [SerializeField]
        private CanvasGroup cloudSaveCanvas;
        [SerializeField]
        private Transform loadingIndicator;

        private bool cloudSaveAvailable;

        public bool canSeeThrough;

        [SerializeField]
        private float indicatorRotationSpeed = 180;

        /// <summary>
        /// True while no splash screen is registered, or once the closing sequence has set
        /// canSeeThrough.
        /// </summary>
        public static bool CanSeeThrough => Instance == null || Instance.canSeeThrough;

        public static bool IsVisible => Instance != null;

        protected override void Awake()
        {
            base.Awake();

            Input.gyro.enabled = false;
            Application.targetFrameRate = 30;
            versionText.Text = "v" + SingletonScriptableObject<BuildEnvironment>.Instance.VersionAsString;
            canvas.enabled = true;
            Events.Core.OnInitializationFinished += OnInitializationFinished;
        }

        private void OnInitializationFinished()
        {
            Routine.Start(HideEnumerator(), this);
        }

        /// <summary>
        /// A camera with greater depth draws over one with lower depth, so 99 puts the splash on
        /// top and 0 lets deeper cameras draw over it.
        /// </summary>
        public void SetGUIToBeOverSplashScreen(bool guiOverSplashScreen)
        {
            if (guiOverSplashScreen)
            {
                splashScreenCamera.depth = 0;
            }
            else
            {
                splashScreenCamera.depth = 99;
            }
        }

        /// <summary>
        /// Unsubscribes so the event no longer calls into a destroyed splash screen.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            Events.Core.OnInitializationFinished -= OnInitializationFinished;
        }

        private void InitializeCloudSave()
        {
            // Cloud save stuff
            CloudSavingService.OnCloudSaveDataAvailableEvent += OnCloudSaveAvailable;
            CloudSavingService.OnCloudSaveDataFailureEvent += OnCloudSaveFailure;
            CloudSavingService.Initialize();
        }
        private void OnCloudSaveAvailable()
        {
            Debug.Log("[SplashScreen] Cloud save available");
            cloudSaveAvailable = true;
        }
        /// <summary>
        /// Marking the save file service ready ends HideEnumerator's wait, and the game falls back
        /// to the local save.
        /// </summary>
        private void OnCloudSaveFailure()
        {
            Debug.Log("[SplashScreen] Unable to retrieve cloud save, using local save");
            SaveFileService.SetReady();
        }

        /// <summary>
        /// At the default 180 degrees per second and 30 frames per second, the indicator turns 6
        /// degrees a frame; the loop stops once saves are ready or the indicator is destroyed.
        /// </summary>
        private IEnumerator RotateIndicator()
        {
            while(!SaveFileService.IsServiceReady && loadingIndicator != null)
            {
                // Smooth it out
                loadingIndicator.Rotate(0, 0, indicatorRotationSpeed * Time.deltaTime);
                yield return null;
            }
        }
        private IEnumerator HideEnumerator()
        {
            for (int i = 0; i < 5; i++)
            {
                yield return null;
            }

            yield return Resources.UnloadUnusedAssets();

            cloudSaveCanvas.DOFade(1f, 0.3f);

            InitializeCloudSave();
            StartCoroutine(RotateIndicator());

            // Wait for save file to finish loading
            while(!SaveFileService.IsServiceReady && !cloudSaveAvailable)
            {
                yield return null;
            }

            Debug.Log("[SplashScreen] Waiting for save file completed");
            cloudSaveCanvas.DOFade(0, 0.3f);

            // From this point CanSeeThrough reports true, which is before the closing event is
            // dispatched.
            canSeeThrough = true;

            Events.Core.OnSplashScreenClosing.Dispatch();

            // If Hide has already set the alpha to 0, the fade is skipped.
            if (canvasGroup.alpha > 0f)
            {
                yield return canvasGroup.DOFade(0, 0.5f).WaitForCompletionEnumerator();
            }

            SceneManager.UnloadSceneAsync(SPLASHSCREEN_SCENENAME);
            
            GameStateMachines.GameState.Initialization.Deactivate(null);

            Events.Core.OnSplashScreenFinished.Dispatch();

            InterruptingWindowScheduler.StartRouting();
        }

        public void Hide()
        {
            canvasGroup.alpha = 0;
        }
    }
}
