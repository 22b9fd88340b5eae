/*
 * On scene load, subscribes to the manager's found event and starts the game loop; on unload,
 * undoes both. Each pass of the loop sets up a level, fills the timer and portrait GUIs, counts
 * down, and then polls every frame until all friends are found or time runs out. When time runs
 * out, the clock is paused and the manager is asked to end the game. The routine then waits for
 * either a continue or the end. Found friends, coins and clocks go back to the manager as score,
 * time and coins.
 */
using System.Collections;
using Pelsara.Framework.Routines;
using Pelsara.MTF.UI.AR;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Minigames;
using Pelsara.MTF.UI.Onboarding;
using UnityEngine;

namespace Pelsara.MTF.Minigames.AR.HideAndSeek
{
    /// <summary>
    /// Drives hide and seek: each level counts down, then the friends hide and the clock runs.
    /// Friends give score and time, coins and clocks their reward; all friends found starts the
    /// next level, time running out ends the game (or offers the continue).
    /// </summary>
    public class HideAndSeekWindow : MinigameWindow<HideAndSeekManager>
    {
        [SerializeField] private HideAndSeekTimerGUI timerGUI;
        [SerializeField] private FindableTamagotchiGUIs findableTamagotchiGUIs;
        [SerializeField] private StyledText countdownText;
        [SerializeField] private GameObject closeButton;
        /// <summary>
        /// One number is shown per second before each level, so 3 shows 3, 2, 1. A value of zero or
        /// less skips the countdown.
        /// </summary>
        [SerializeField] private int countdownSeconds = 3;
        [SerializeField] private float levelCompleteDelay = 2f;

        /// <summary>
        /// Kept so that unload can stop the game loop.
        /// </summary>
        private Routine gameRoutine;

        protected override MinigameID MinigameID => MinigameID.ARHideAndSeek;

        public void SetCloseButtonVisibility(bool isVisible)
        {
            closeButton.SetActive(isVisible);
        }

        protected override void OnMinigameSceneLoad()
        {
            base.OnMinigameSceneLoad();

            Manager.OnFindableFoundEvent += OnFindableFound;
            countdownText.gameObject.SetActive(false);

            ARTownIntro townIntro = FindObjectOfType<ARTownIntro>();
            if (townIntro != null)
                townIntro.ShowTown();

            gameRoutine = Routine.Start(GameEnumerator(), Manager);
        }

        protected override void OnMinigameSceneUnload()
        {
            base.OnMinigameSceneUnload();

            // Removing the handler here pairs with the += at load, so a reloaded scene does not
            // call OnFindableFound twice.
            Manager.OnFindableFoundEvent -= OnFindableFound;
            if (gameRoutine != null)
                gameRoutine.Stop();
            Manager.StopFindRoutines();
        }

        private IEnumerator GameEnumerator()
        {
            HideAndSeekTutorial tutorial = GetComponent<HideAndSeekTutorial>();

            // InitializeGame runs once per game, before the tutorial intro; every later level
            // calls only SetupStartOfNewLevel.
            Manager.InitializeGame();
            if (tutorial != null)
                yield return tutorial.ShowIntroTextEnumerator();

            while (true)
            {
                Manager.SetupStartOfNewLevel();
                // The starting time is rounded up for display, so 29.2 seconds shows as 30.
                timerGUI.StartLevel(Manager.Level, Mathf.CeilToInt(Manager.StartingTime));
                findableTamagotchiGUIs.Populate(Manager.FindableTamagotchis);

                yield return CountdownEnumerator();
                Manager.StartLevel();
                if (tutorial != null && Manager.Level == 1)
                    yield return tutorial.ShowTextAfterCountDownEnumerator();

                while (!Manager.FoundAllTamagotchis)
                {
                    // Time-up is handled only in the Playing state, so it runs once each time the
                    // clock runs out rather than every frame while the continue is offered.
                    if (Manager.TotalSecondsLeft <= 0f && Manager.MinigameState == MinigameState.Playing)
                    {
                        yield return TimeUpEnumerator();
                        // Any state other than Ended at this point means the player continued, and
                        // the same level goes on polling.
                        if (Manager.MinigameState == MinigameState.Ended)
                            yield break;
                    }
                    yield return null;
                }

                Manager.CompleteLevel();
                // After the delay the outer loop sets up the next level; the loop ends only
                // through the yield break above or when the routine is stopped.
                yield return new WaitForSeconds(levelCompleteDelay);
            }
        }

        private IEnumerator CountdownEnumerator()
        {
            countdownText.gameObject.SetActive(true);
            for (int i = countdownSeconds; i > 0; i--)
            {
                countdownText.Text = i.ToString();
                yield return new WaitForSeconds(1f);
            }
            countdownText.gameObject.SetActive(false);
        }

        /// <summary>
        /// The clock holds while the continue is offered; a continue gives the time back and the
        /// level goes on.
        /// </summary>
        private IEnumerator TimeUpEnumerator()
        {
            Manager.PauseTime = true;
            findableTamagotchiGUIs.ShowCrossMarksOnNotFoundTamagotchis();
            Manager.TryToEndGame();

            // Waits frame by frame while the continue offer is open, and leaves when the player
            // continues or the state moves on, for example to Ended.
            while (Manager.MinigameState == MinigameState.EndedAndWaitingToContinue && !Manager.HasContinued)
                yield return null;

            if (Manager.MinigameState == MinigameState.Ended)
            {
                Manager.StopFindRoutines();
                yield break;
            }

            // Continuing undoes the time-up steps: it hides the cross marks, resumes play and
            // unpauses the clock.
            findableTamagotchiGUIs.HideCrossMarks();
            Manager.ContinuePlaying();
            Manager.PauseTime = false;
        }

        private void OnFindableFound(Findable findable)
        {
            // Friends are checked first. Anything that is not a HiddenItem gives nothing, and so
            // does a hidden item that is neither a coin nor a clock.
            HidingTamagotchiBehaviour friend = findable as HidingTamagotchiBehaviour;
            if (friend != null)
            {
                Manager.AddScore(1);
                Manager.AddTime(Manager.AddedTimePerFoundTama);
                // The found animation runs as its own routine on this window, so it does not hold
                // up the game loop.
                Routine.Start(findableTamagotchiGUIs.FoundTamagotchiEnumerator(friend.TamagotchiID), this);
                return;
            }

            HiddenItem item = findable as HiddenItem;
            if (item == null)
                return;
            if (item.IsCoin)
                Manager.AddCoins(1);
            else if (item.IsClock)
                Manager.AddTime(Manager.AddedTimePerFoundClock);
        }
    }
}
