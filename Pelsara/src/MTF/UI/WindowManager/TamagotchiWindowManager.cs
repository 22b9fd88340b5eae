using System;
using System.Collections;
using System.Collections.Generic;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Environments;
using Pelsara.MTF.GameStateMachines;
using UnityEngine;

namespace Pelsara.MTF.UI.WindowManager
{
    /// <summary>
    /// The game's window manager. While a navigation filter is set, it decides which windows may
    /// open; windows kept out of the history, such as overlays, always may. Before a window shows,
    /// what it needs is loaded (behind the loading screen when its environment must be switched to
    /// first) and IOnWindowLoaded runs; the loaded things are unloaded once it has hidden.
    /// </summary>
    public class TamagotchiWindowManager : Framework.UserInterface.WindowManager
    {
        private readonly Dictionary<Window, LoadBatch> loadBatches = new Dictionary<Window, LoadBatch>();
        private INavigationFilter navigationFilter;

        public void SetNavigationFilter(INavigationFilter navigationFilter)
        {
            this.navigationFilter = navigationFilter;
        }

        public override Window Open(Window window, bool goBackInHistory = false)
        {
            if (navigationFilter != null && window.HistoryMode != HistoryMode.Ignore && !openWindows.Contains(window)
                && !navigationFilter.CanPerformNavigation(window.ID))
            {
                Debug.LogFormat("Navigation to {0} is not allowed now", window.ID);
                return null;
            }

            return base.Open(window, goBackInHistory);
        }

        protected override void BeforeWindowShow(Window windowToShow, List<Window> navigatingFrom, Action callback)
        {
            var loadBatch = new LoadBatch();
            foreach (IOnWindowGetLoadables getLoadables in windowToShow.GetComponentsInChildren<IOnWindowGetLoadables>(true))
            {
                getLoadables.OnGetLoadables(loadBatch);
            }

            // A loading screen already up (shown before opening this window) is hidden once the
            // window has loaded.
            EnvironmentScene environment = windowToShow.ID.Environment;
            bool switchEnvironment = environment != null && !environment.IsActive;
            LoadingOverlay loadingOverlay = LoadingOverlay.Instance;
            if (!switchEnvironment && (loadingOverlay == null || !loadingOverlay.IsShowing))
            {
                Routine.Start(LoadEnumerator(windowToShow, loadBatch, null, callback));
                return;
            }

            GameState.LoadingWindow.Activate(this);
            loadingOverlay.ShowLoadHide(LoadingOverlay.LoadVisual.FullScreen,
                LoadEnumerator(windowToShow, loadBatch, switchEnvironment ? environment : null, callback),
                () => GameState.LoadingWindow.Deactivate(this));
        }

        private IEnumerator LoadEnumerator(Window window, LoadBatch loadBatch, EnvironmentScene environment, Action callback)
        {
            if (environment != null)
            {
                yield return Services.EnvironmentService.WaitForEnvironment(environment);
            }

            loadBatch.Load();
            loadBatches[window] = loadBatch;
            foreach (IOnWindowLoaded onWindowLoaded in window.GetComponentsInChildren<IOnWindowLoaded>(true))
            {
                onWindowLoaded.OnWindowLoaded();
            }

            callback();
        }

        protected override void BeforeWindowHide(Window windowToHide, Window navigatingTo, Action callback)
        {
            callback();

            LoadBatch loadBatch;
            if (loadBatches.TryGetValue(windowToHide, out loadBatch))
            {
                loadBatches.Remove(windowToHide);
                windowToHide.WaitForHidden(loadBatch.Unload);
            }
        }
    }
}
