/*
 * Binds a minigame's overlay to the game's manager singleton. When the window loads it waits for
 * the manager, then subscribes to its score, coin, pause, continue and end events and drives the
 * panels from them. Hiding stops the intro and unsubscribes. The isShown and isSceneLoaded flags
 * make sure subscription happens only while the window is shown and at most once per showing. The
 * panel buttons call the public methods, which forward to the manager. Subclasses give the game's
 * MinigameID and may extend the load, unload and intro steps.
 */
using System.Collections;
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Ads;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.General;
using Pelsara.MTF.Minigames;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.UI.WindowManager;
using UnityEngine;

namespace Pelsara.MTF.UI.Minigames
{
    /// <summary>
    /// The overlay of a minigame: once the game's manager is there it shows the score and coins,
    /// the pause panel, the continue offer (diamonds or an ad) and the game over panel. The buttons
    /// of the panels call the public methods.
    /// </summary>
    public abstract class MinigameWindow<T> : Window, IOnWindowInitialized, IOnWindowLoaded, IOnWindowHide, IOnWindowBackPressed
        where T : MinigameManager<T>
    {
        /// <summary>
        /// The same placement is used both to check that an ad can be shown and to show it.
        /// </summary>
        private static readonly RewardedVideoPlacementID ContinuePlacement = new RewardedVideoPlacementID("MinigameContinue");

        [SerializeField] protected MinigameScoreGUI minigameScore;
        [SerializeField] protected RectTransform canvasRect;

        [Header("Intro")]
        [SerializeField] private GameObject introPopup;
        [SerializeField] private Transform introTamagotchiParent;
        /// <summary>
        /// How many seconds the intro popup stays up before it closes.
        /// </summary>
        [SerializeField] private float introDuration = 2f;

        [Header("Panels")]
        [SerializeField] private GameObject pausePanel;
        [SerializeField] private GameObject opaquePauseOverlay;
        [SerializeField] private GameObject continuePanel;
        [SerializeField] private GameObject gameOverPanel;

        /// <summary>
        /// Checked with Exists before use, so a game without an ads service just ignores the ad
        /// button.
        /// </summary>
        private ServiceReference<AdsService> adsService;
        private Routine introRoutine;
        /// <summary>
        /// Set when the window loads and cleared when it hides. A manager callback that arrives
        /// after hiding sees false and does not subscribe.
        /// </summary>
        private bool isShown;
        /// <summary>
        /// True only while this window is subscribed to the manager's events.
        /// </summary>
        private bool isSceneLoaded;

        protected abstract MinigameID MinigameID { get; }

        /// <summary>
        /// Read from the singleton on every access, and it can be null once the game's scene is
        /// gone, which is why several methods check it.
        /// </summary>
        protected T Manager { get { return SingletonBehaviour<T>.Instance; } }

        public bool IsGameIntroRunning { get { return introRoutine != null && introRoutine.Running; } }

        /// <summary>
        /// Recalculated from the first row of the general sheet on every read, so it always
        /// reflects the current sheet value.
        /// </summary>
        public Price ContinuePrice { get { return Price.Currency(CurrencyID.Diamonds, GeneralSheet.Instance[0].MinigamesContinuePriceDiamonds); } }

        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            // Forwards to a protected virtual method so subclasses can add their own setup.
            OnWindowInitialized(window);
        }

        protected virtual void OnWindowInitialized(Window window)
        {
            // All panels and the intro start hidden.
            SetPanels(false, false, false);
            if (introPopup != null)
                introPopup.SetActive(false);
        }

        /// <summary>
        /// Runs once the window's environment (the game's scene) is there, before the window shows.
        /// </summary>
        void IOnWindowLoaded.OnWindowLoaded()
        {
            isShown = true;
            // OnManagerReady is handed to the singleton's WaitFor as the callback for the game's
            // manager.
            SingletonBehaviour<T>.WaitFor(OnManagerReady);
        }

        void IOnWindowHide.OnWindowHide()
        {
            isShown = false;
            // Stops the intro coroutine if it is still running.
            if (introRoutine != null)
                introRoutine.Stop();
            // Unsubscribes only if it subscribed earlier and the manager still exists.
            if (isSceneLoaded && Manager != null)
                OnMinigameSceneUnload();
            // Reset so the next showing can subscribe again.
            isSceneLoaded = false;
        }

        private void OnManagerReady()
        {
            // Ignores a callback that arrives after hiding or after subscription has already
            // happened.
            if (!isShown || isSceneLoaded)
                return;

            isSceneLoaded = true;
            OnMinigameSceneLoad();
        }

        /// <summary>
        /// The game's scene is loaded and its manager registered.
        /// </summary>
        protected virtual void OnMinigameSceneLoad()
        {
            // After subscribing, the texts are refreshed right away, so existing score, coins and
            // high score show before the first event arrives.
            SetPanels(false, false, false);
            Manager.OnScoreChangedEvent += UpdateScore;
            Manager.OnCoinsChangedEvent += UpdateCoins;
            Manager.OnPauseGameEvent += OnPauseGame;
            Manager.OnContinueOfferedEvent += OnContinueOffered;
            Manager.OnGameContinuedEvent += OnGameContinued;
            Manager.OnGameEndedEvent += OnGameEnded;
            UpdateScore();
            UpdateCoins();
            minigameScore.UpdateHighScore(PlayerData.HighScores.GetHighScore(MinigameID));
        }

        /// <summary>
        /// Must undo exactly the subscriptions made on load. A subclass that adds handlers there
        /// should remove them here.
        /// </summary>
        protected virtual void OnMinigameSceneUnload()
        {
            Manager.OnScoreChangedEvent -= UpdateScore;
            Manager.OnCoinsChangedEvent -= UpdateCoins;
            Manager.OnPauseGameEvent -= OnPauseGame;
            Manager.OnContinueOfferedEvent -= OnContinueOffered;
            Manager.OnGameContinuedEvent -= OnGameContinued;
            Manager.OnGameEndedEvent -= OnGameEnded;
        }

        protected void UpdateScore()
        {
            minigameScore.UpdateScore(Manager.Score);
        }

        protected void UpdateCoins()
        {
            minigameScore.UpdateCoins(Manager.TotalCoins);
        }

        protected static void BounceText(Transform textTransform)
        {
            // Completing any running tween and resetting the scale to one stops repeated bounces
            // from adding up. The punch is 20 percent over 0.3 seconds and then returns to one.
            textTransform.DOKill(true);
            textTransform.localScale = Vector3.one;
            textTransform.DOPunchScale(Vector3.one * 0.2f, 0.3f);
        }

        /// <summary>
        /// Shows the pet of the game in the intro popup; the game waits for IsGameIntroRunning to end.
        /// </summary>
        protected void ShowGameIntroPopup(GameObject tamagotchiPrefab)
        {
            // The routine is kept so IsGameIntroRunning can report on it and hiding can stop it.
            introRoutine = Routine.Start(GameIntroEnumerator(tamagotchiPrefab), Manager);
        }

        protected virtual IEnumerator GameIntroEnumerator(GameObject tamagotchiPrefab)
        {
            GameObject tamagotchi = null;
            if (introPopup != null)
            {
                introPopup.SetActive(true);
                if (tamagotchiPrefab != null)
                {
                    // Without its own parent, the pet goes under the popup itself.
                    tamagotchi = Instantiate(tamagotchiPrefab, introTamagotchiParent != null ? introTamagotchiParent : introPopup.transform);
                    tamagotchi.transform.ResetLocal();
                }
            }

            yield return new WaitForSeconds(introDuration);

            // Only the pet this intro created is destroyed.
            if (tamagotchi != null)
                Destroy(tamagotchi);
            if (introPopup != null)
                introPopup.SetActive(false);
        }

        public void Pause()
        {
            Manager.PauseGame(true);
        }

        public void Resume()
        {
            Manager.PauseGame(false);
        }

        public void ContinueWithDiamonds()
        {
            // The game continues only if Pay succeeds. If the player cannot pay, the continue
            // panel stays up.
            if (PlayerData.Instance.Currencies.Pay(ContinuePrice))
                Manager.ContinueGame();
        }

        public void ContinueWithAd()
        {
            // With no ads service or no ad ready, the click does nothing and the offer stays.
            if (!adsService.Exists || !adsService.Reference.RewardedVideos.CanShowAd(ContinuePlacement))
                return;

            adsService.Reference.RewardedVideos.ShowAd(ContinuePlacement, result =>
            {
                // Any result other than Rewarded, such as a skipped ad, leaves the continue offer
                // open.
                if (result == ShowAdResult.Rewarded)
                    Manager.ContinueGame();
            });
        }

        public void DeclineContinue()
        {
            // Panels are hidden before the manager is told, so the game over panel can replace
            // them when OnGameEnded follows.
            SetPanels(false, false, false);
            Manager.DeclineContinue();
        }

        /// <summary>
        /// Leaving a running game ends it first, so its coins and score still count.
        /// </summary>
        public void Exit()
        {
            // Before play starts there is nothing to end. A game already ended and waiting on the
            // continue offer is not ended again but still declined. For example, Playing leads to
            // TryToEndGame, then DeclineContinue, then Close.
            if (Manager != null && Manager.MinigameState != MinigameState.WaitingToPlay)
            {
                if (Manager.MinigameState != MinigameState.EndedAndWaitingToContinue)
                    Manager.TryToEndGame();
                Manager.DeclineContinue();
            }
            Close();
        }

        /// <summary>
        /// Back pauses a running game (a continued one too) and resumes a paused one; otherwise it leaves.
        /// </summary>
        public virtual void OnWindowBackPressed()
        {
            // With no manager there is no game to pause, so back just closes.
            if (Manager == null)
            {
                Close();
                return;
            }

            MinigameState state = Manager.MinigameState;
            // Playing pauses. An ended game that has already continued also pauses. Paused
            // resumes. Every other state leaves through Exit, including a first continue offer,
            // which is declined.
            if (state == MinigameState.Playing || (state == MinigameState.EndedAndWaitingToContinue && Manager.HasContinued))
                Pause();
            else if (state == MinigameState.Paused)
                Resume();
            else
                Exit();
        }

        private void OnPauseGame(bool isPaused)
        {
            // The pause panel follows the manager's pause state and hides the other panels.
            SetPanels(isPaused, false, false);
        }

        private void OnContinueOffered()
        {
            SetPanels(false, true, false);
        }

        private void OnGameContinued()
        {
            SetPanels(false, false, false);
        }

        private void OnGameEnded()
        {
            // The texts are refreshed after the game ends, so the game over panel shows the final
            // score, coins and high score.
            SetPanels(false, false, true);
            UpdateScore();
            UpdateCoins();
            minigameScore.UpdateHighScore(PlayerData.HighScores.GetHighScore(MinigameID));
        }

        /// <summary>
        /// At most the requested panels are visible, and every call sets all four. The opaque
        /// overlay shows only while paused, and only when the manager asks for it.
        /// </summary>
        private void SetPanels(bool pause, bool continueOffer, bool gameOver)
        {
            if (pausePanel != null)
                pausePanel.SetActive(pause);
            if (opaquePauseOverlay != null)
                opaquePauseOverlay.SetActive(pause && Manager != null && Manager.IsOpaqueOverlayOnPause);
            if (continuePanel != null)
                continuePanel.SetActive(continueOffer);
            if (gameOverPanel != null)
                gameOverPanel.SetActive(gameOver);
        }
    }
}
