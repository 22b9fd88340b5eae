using System;
using System.Collections;
using System.Collections.Generic;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Routines;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using UnityEngine;

namespace Pelsara.MTF.Minigames
{
    /// <summary>
    /// Base of every minigame's scene manager: the game state, score and coins, pausing, the one
    /// continue a game offers, and the end that pays the coins and reports the high score.
    /// A game starts when its subclass calls StartGame, or else with its first score.
    /// </summary>
    public abstract class MinigameManager<T> : SingletonBehaviour<T>, IOnPause where T : MonoBehaviour
    {
        [SerializeField] private AudioKeyReference scoreAudio;

        private MinigameState minigameState;
        private MinigameState stateBeforePause;
        private int score;
        private int coins;
        private bool hasEnded;
        private int intermediateScore = -1;
        private int intermediateLevel;

        protected bool hasContinued;
        protected AnalyticsMission analyticsMission;

        protected Events.Event onGameStartedEvent = new Events.Event();
        private Events.Event onScoreChangedEvent = new Events.Event();
        private Events.Event onCoinsChangedEvent = new Events.Event();
        private Events.Event<bool> onPauseGameEvent = new Events.Event<bool>();
        private Events.Event onContinueOfferedEvent = new Events.Event();
        private Events.Event onGameContinuedEvent = new Events.Event();
        private Events.Event onGameEndedEvent = new Events.Event();

        public abstract MinigameID MinigameID { get; }
        protected abstract TutorialID TutorialID { get; }
        protected abstract VirtualTransactionEvent.VirtualTransactionType VirtualTransactionType { get; }
        protected abstract int CurrentLevel { get; }
        /// <summary>
        /// Score needed for one coin at the end; zero or less pays no coins for score.
        /// </summary>
        protected abstract int CoinPerScore { get; }
        protected virtual bool UseOpaqueOverlayOnPause { get { return false; } }

        public MinigameState MinigameState { get { return minigameState; } }
        public bool IsPaused { get { return minigameState == MinigameState.Paused; } }
        public bool IsOpaqueOverlayOnPause { get { return UseOpaqueOverlayOnPause; } }
        public bool HasContinued { get { return hasContinued; } }
        public int Score { get { return score; } }
        /// <summary>
        /// Coins picked up while playing; the coins for the score come on top at the end.
        /// </summary>
        public int Coins { get { return coins; } }
        public int CoinsFromScore { get { return CoinPerScore > 0 ? score / CoinPerScore : 0; } }
        public int TotalCoins { get { return coins + CoinsFromScore; } }
        public int HighScore { get { return PlayerData.HighScores.GetHighScore(MinigameID); } }
        public bool IsNewHighScore { get; private set; }

        public event Action OnGameStartedEvent { add { onGameStartedEvent += value; } remove { onGameStartedEvent -= value; } }
        public event Action OnScoreChangedEvent { add { onScoreChangedEvent += value; } remove { onScoreChangedEvent -= value; } }
        public event Action OnCoinsChangedEvent { add { onCoinsChangedEvent += value; } remove { onCoinsChangedEvent -= value; } }
        public event Action<bool> OnPauseGameEvent { add { onPauseGameEvent += value; } remove { onPauseGameEvent -= value; } }
        /// <summary>
        /// The game is over but may go on once: answer with ContinueGame or DeclineContinue.
        /// </summary>
        public event Action OnContinueOfferedEvent { add { onContinueOfferedEvent += value; } remove { onContinueOfferedEvent -= value; } }
        public event Action OnGameContinuedEvent { add { onGameContinuedEvent += value; } remove { onGameContinuedEvent -= value; } }
        public event Action OnGameEndedEvent { add { onGameEndedEvent += value; } remove { onGameEndedEvent -= value; } }

        protected virtual void Start()
        {
            analyticsMission = new AnalyticsMission();
        }

        protected void SetMinigameState(MinigameState state)
        {
            minigameState = state;
        }

        /// <summary>
        /// Only a game waiting to play starts; the mission counters start afresh with it.
        /// </summary>
        protected virtual void StartGame()
        {
            if (minigameState != MinigameState.WaitingToPlay)
                return;

            SetMinigameState(MinigameState.Playing);
            analyticsMission = new AnalyticsMission();
            analyticsMission.SendStarted(!TutorialID.IsComplete, MinigameID, HighScore);
            Events.Minigame.OnStart.Dispatch(MinigameID);
            onGameStartedEvent.Dispatch();
        }

        /// <summary>
        /// Back to a game waiting to play, as for a new round in the same scene.
        /// </summary>
        protected void Clear()
        {
            SetMinigameState(MinigameState.WaitingToPlay);
            score = 0;
            coins = 0;
            hasContinued = false;
            hasEnded = false;
            intermediateScore = -1;
            IsNewHighScore = false;
            analyticsMission = new AnalyticsMission();
            onScoreChangedEvent.Dispatch();
            onCoinsChangedEvent.Dispatch();
        }

        /// <summary>
        /// playSfx plays the score sound and tells the listeners; without it the score grows silently.
        /// </summary>
        public virtual void AddScore(int amount, bool playSfx = true)
        {
            if (minigameState == MinigameState.WaitingToPlay)
                StartGame();

            score += amount;
            if (playSfx)
            {
                scoreAudio.Play(this);
                onScoreChangedEvent.Dispatch();
            }
        }

        public void AddCoins(int amount)
        {
            if (minigameState == MinigameState.WaitingToPlay)
                StartGame();

            coins += amount;
            AddCoinsInternal(amount);
            onCoinsChangedEvent.Dispatch();
        }

        /// <summary>
        /// Lets a game report its picked-up coins; the amount is already counted.
        /// </summary>
        protected virtual void AddCoinsInternal(int amount)
        {
        }

        /// <summary>
        /// The first end offers a continue; after a continue the game ends for good.
        /// </summary>
        public void TryToEndGame()
        {
            if (hasEnded)
                return;

            if (minigameState == MinigameState.WaitingToPlay)
                StartGame();

            if (intermediateScore < 0)
            {
                intermediateScore = score;
                intermediateLevel = CurrentLevel;
            }

            if (hasContinued)
            {
                EndGame();
                return;
            }

            SetMinigameState(MinigameState.EndedAndWaitingToContinue);
            onContinueOfferedEvent.Dispatch();
        }

        public void ContinueGame()
        {
            if (minigameState != MinigameState.EndedAndWaitingToContinue || hasContinued)
                return;

            hasContinued = true;
            ResumeGame();
        }

        public void DeclineContinue()
        {
            if (minigameState == MinigameState.EndedAndWaitingToContinue)
                EndGame();
        }

        /// <summary>
        /// The game goes on after a continue; it stays waiting to continue until the game itself,
        /// or ContinuePlaying, takes up play again.
        /// </summary>
        protected virtual void ResumeGame()
        {
            hasContinued = true;
            onGameContinuedEvent.Dispatch();
        }

        public void ContinuePlaying()
        {
            if (hasContinued && minigameState == MinigameState.EndedAndWaitingToContinue)
                SetMinigameState(MinigameState.Playing);
        }

        /// <summary>
        /// Pays the picked-up coins and the coins for the score, and reports the score as high score.
        /// </summary>
        protected virtual void EndGame()
        {
            if (hasEnded)
                return;

            hasEnded = true;
            SetMinigameState(MinigameState.Ended);

            int previousHighScore = HighScore;
            int earnedCoins = TotalCoins;
            if (earnedCoins > 0)
            {
                PlayerData.Instance.Currencies[CurrencyID.Coins].Add(earnedCoins);
                VirtualTransactionEvents.SendAddCurrency(VirtualTransactionType, CurrencyID.Coins, earnedCoins);
            }
            Events.Minigame.OnEarnCoins.Dispatch(MinigameID, earnedCoins);
            IsNewHighScore = PlayerData.HighScores.ReportScore(MinigameID, score);

            analyticsMission.SendCompleted(!TutorialID.IsComplete, MinigameID, previousHighScore,
                intermediateScore < 0 ? score : intermediateScore, score, intermediateScore < 0 ? CurrentLevel : intermediateLevel, CurrentLevel);

            onGameEndedEvent.Dispatch();
        }

        /// <summary>
        /// Pauses or resumes a game: its pausable routines hold, and every IOnPause in the scene is told.
        /// </summary>
        public void PauseGame(bool pause)
        {
            if (pause == IsPaused || minigameState == MinigameState.Ended)
                return;

            if (pause)
            {
                stateBeforePause = minigameState;
                SetMinigameState(MinigameState.Paused);
            }
            else
            {
                SetMinigameState(stateBeforePause);
            }

            onPauseGameEvent.Dispatch(pause);
            List<GameObject> roots = new List<GameObject>();
            gameObject.scene.GetRootGameObjects(roots);
            foreach (GameObject root in roots)
            {
                foreach (IOnPause onPause in root.GetComponentsInChildren<IOnPause>(true))
                {
                    onPause.OnPause(pause);
                }
            }
        }

        public virtual void OnPause(bool isPaused)
        {
        }

        /// <summary>
        /// Runs the routine on this manager; while the game is paused it holds between its steps.
        /// </summary>
        protected Routine StartPausableRoutine(IEnumerator enumerator)
        {
            return Routine.Start(PausableEnumerator(enumerator), this);
        }

        protected Routine StartWaitForSecondsRoutine(float seconds, Action callback)
        {
            return StartPausableRoutine(WaitForSecondsEnumerator(seconds, callback));
        }

        private IEnumerator PausableEnumerator(IEnumerator enumerator)
        {
            Stack<IEnumerator> stack = new Stack<IEnumerator>();
            stack.Push(enumerator);
            while (stack.Count > 0)
            {
                while (IsPaused)
                    yield return null;

                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }

                IEnumerator nested = top.Current as IEnumerator;
                if (nested != null && !(nested is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                yield return top.Current;
            }
        }

        private IEnumerator WaitForSecondsEnumerator(float seconds, Action callback)
        {
            while (seconds > 0f)
            {
                yield return null;
                seconds -= Time.deltaTime;
            }
            callback();
        }
    }
}
