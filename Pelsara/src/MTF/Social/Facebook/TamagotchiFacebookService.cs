/*
 * Extends the framework Facebook service to register itself as IFacebookService once its
 * dependencies are ready. It submits the player's level index as the Facebook score and relays
 * login, logout and score-loaded notifications to components inside open windows. Awake only
 * schedules Initialize; the base Awake, the service registration and the level-up subscription all
 * happen after the dependencies resolve, and OnDestroy removes the registration. Each dispatch
 * override first calls the base dispatch, then searches every open window for listener components.
 * It collects them into a static list that is reused for every dispatch, calls each one, and
 * finally clears the list.
 */
using System.Collections.Generic;
using Facebook.Unity;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Services;
using Pelsara.Framework.Social.Facebook;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.General;
using Pelsara.MTF.Player;

namespace Pelsara.MTF.Social.Facebook
{
    [ServiceInterface(Name = "FacebookService", Interface = typeof(IFacebookService))]
    [DependsOn(typeof(IWindowService))]
    public class TamagotchiFacebookService : Pelsara.Framework.Social.Facebook.FacebookService
    {
        /// <summary>
        /// These static lists are shared across instances and reused by every dispatch. Each one is
        /// cleared after use so it keeps no window components between calls.
        /// </summary>
        private static readonly List<IOnFacebookLogin> loginListenerCache = new List<IOnFacebookLogin>();
        private static readonly List<IOnFacebookLogout> logoutListenerCache = new List<IOnFacebookLogout>();
        private static readonly List<IOnFacebookScoresLoaded> scoresLoadedListenerCache = new List<IOnFacebookScoresLoaded>();

        protected override void Awake()
        {
            // base.Awake is deliberately not called here; Initialize calls it once the declared
            // dependencies, such as IWindowService, are available.
            this.WaitForDependencies(Initialize);
        }

        private void Initialize()
        {
            base.Awake();

            ServiceLocator.Instance.RegisterInstance<IFacebookService>(this);

            // Every level-up resubmits the current level index as the Facebook score.
            Events.Game.Player.OnLevelUp += OnLevelUp;
        }

        private void OnLevelUp(int levelIndex)
        {
            SubmitPlayerLevelIndex();
        }

        //=== methods ========================================================
        protected override void DispatchOnScoresLoadedSuccessEvent()
        {
            // The score is submitted before the base dispatch and before window listeners run, so
            // they see the level already sent.
            SubmitPlayerLevelIndex();

            base.DispatchOnScoresLoadedSuccessEvent();

            var openWindows = Services.WindowService.OpenWindows;

            for (int i = 0; i < openWindows.Count; ++i)
            {
                var window = openWindows[i];
                // Cleared before each window so that only this window's listeners are called in
                // this pass.
                scoresLoadedListenerCache.Clear();
                // Passing true includes inactive children, so listeners on hidden parts of a
                // window are notified too.
                window.GetComponentsInChildren(true, scoresLoadedListenerCache);

                for (int j = 0; j < scoresLoadedListenerCache.Count; ++j)
                {
                    var listener = scoresLoadedListenerCache[j];
                    listener.OnFacebookScoresLoaded();
                }
            }

            // The final clear drops the references to window components collected during the last
            // pass.
            scoresLoadedListenerCache.Clear();
        }

        protected override void DispatchOnLoginWithPublishPermissionsSuccessEvent()
        {
            base.DispatchOnLoginWithPublishPermissionsSuccessEvent();
            // Both the success and the fail overrides call OnFacebookLogin, so window listeners
            // run after either outcome of a publish-permissions login.
            OnFacebookLogin();
        }

        protected override void DispatchOnLoginWithPublishPermissionsFailEvent(ILoginResult result)
        {
            base.DispatchOnLoginWithPublishPermissionsFailEvent(result);
            OnFacebookLogin();
        }

        private void OnFacebookLogin()
        {
            var openWindows = Services.WindowService.OpenWindows;

            for (int i = 0; i < openWindows.Count; ++i)
            {
                var window = openWindows[i];
                loginListenerCache.Clear();
                window.GetComponentsInChildren(true, loginListenerCache);

                for (int j = 0; j < loginListenerCache.Count; ++j)
                {
                    var listener = loginListenerCache[j];
                    listener.OnFacebookLogin();
                }
            }

            loginListenerCache.Clear();
        }

        private void SubmitPlayerLevelIndex()
        {
            var playerData = Singleton<PlayerData>.Instance;

            SubmitHighscore(playerData.LevelIndex);
            // The locally cached user's score is set to the same value that was submitted. For
            // example, a level index of 7 both submits 7 and sets Score to 7.
            CachedLocalUser.Score = playerData.LevelIndex;
        }

        private void OnDestroy()
        {
            ServiceLocator.Instance.Remove<IFacebookService>();
        }

        public override void Login()
        {
            // The analytics interaction is sent on every call, before the login attempt begins.
            Services.AnalyticsService.SendUiInteractionEvent("facebook", false, true);

            // Subscribes a one-shot handler; SendOnLoginEvent removes itself after the first
            // success; a failed login leaves it subscribed, so it is removed first to never stack.
            OnLoginSuccessEvent -= SendOnLoginEvent;
            OnLoginSuccessEvent += SendOnLoginEvent;
            base.Login();
        }

        protected override void DispatchOnLogoutEvent()
        {
            base.DispatchOnLogoutEvent();

            var openWindows = Services.WindowService.OpenWindows;

            for (int i = 0; i < openWindows.Count; ++i)
            {
                var window = openWindows[i];
                logoutListenerCache.Clear();
                window.GetComponentsInChildren(true, logoutListenerCache);

                for (int j = 0; j < logoutListenerCache.Count; ++j)
                {
                    var listener = logoutListenerCache[j];
                    listener.OnFacebookLogout();
                }
            }

            logoutListenerCache.Clear();
        }

        private void SendOnLoginEvent()
        {
            // The handler unsubscribes itself before sending, so a single Login produces at most
            // one social connect event.
            OnLoginSuccessEvent -= SendOnLoginEvent;
            SocialConnectEvent.Send(true);
        }
    }
}
