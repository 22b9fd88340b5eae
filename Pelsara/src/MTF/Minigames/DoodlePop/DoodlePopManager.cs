/*
 * Runs a pair-finding minigame in which tapping a matching pair scores with a combo multiplier,
 * and a wrong tap or an expired countdown costs a life. A bonus coin also appears and leaves on a
 * random timer. StartEnumerator waits for the item controller's setup, then starts two pausable
 * loops: one counts down the level and coin timers, the other tweens the camera to fit the items.
 * Taps enter through ReportItemClicked, which lets one click routine run at a time. The shared
 * pauseTimer flag freezes both loops while a click resolves and is cleared afterwards only if
 * lives remain.
 */
using static Pelsara.MTF.Events.Minigame.DoodlePop;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.UI.Generic;
using Pelsara.Pooling;
using System;
using System.Collections;
using DG.Tweening;
using static Pelsara.MTF.Events;
using Pelsara.Framework.Routines;
using UnityEngine.Assertions;
using UnityEngine;

namespace Pelsara.MTF.Minigames.DoodlePop
{
    using Camera = UnityEngine.Camera;
    public class DoodlePopManager: MinigameManager<DoodlePopManager>
    {
        [SerializeField] private Camera gameCamera;
        [SerializeField] private DoodlePopItemController doodlePopItemController;
        [SerializeField] private MinigameCamera minigameCamera;
        [SerializeField] private Sprite coinSprite;
        [SerializeField] private ParticleSystemController coinPickUpEffectPrefab;
        [SerializeField] private SpiralEffectController spiralEffectController;

        [Header("Audio")]
        [SerializeField] private AudioKeyReference gameStartAudio;
        [SerializeField] private AudioKeyReference tapPairedItemsAudio;
        [SerializeField] private AudioKeyReference tapSingleItemAudio;
        [SerializeField] private AudioKeyReference showHintAudio;
        [SerializeField] private AudioKeyReference coinAppearAudio;
        [SerializeField] private AudioKeyReference tapCoinAudio;
        [SerializeField] private AudioKeyReference gameOverAudio;
        [SerializeField] private AudioKeyReference explosionAudio;
        
        /// <summary>
        /// Grows by one for each consecutive fast pair, capped at MaxScoreMultiplier, and drops
        /// back to 1 on a wrong tap or a slow pair.
        /// </summary>
        private int scoreMultiplier = 1;
        
        private int lives;
        private float totalTime;
        private float timeRemaining;
        /// <summary>
        /// Serves two countdowns: with no coin on screen it counts to the next spawn, and while a
        /// coin is shown it counts to that coin's despawn.
        /// </summary>
        private float timeTillCoinSpawn;
        /// <summary>
        /// While true, UpdateGameEnumerator stops both countdowns and UpdateCameraZoomEnumerator
        /// waits instead of re-fitting the camera.
        /// </summary>
        private bool pauseTimer;
        private int pairsFound = 0;
        /// <summary>
        /// The first fast pair only sets this flag, so the multiplier starts rising from the second
        /// consecutive fast pair.
        /// </summary>
        private bool makingCombos = false;
        
        private DoodlePopItem coinItem;
        private ParticleSystemController coinPickUpEffect;
        
        /// <summary>
        /// Held so ReportItemClicked can drop taps while an earlier tap is still being resolved.
        /// </summary>
        private Routine itemClickedRoutine;
        private Routine coinDespawnRoutine;
        private Tweener cameraTweener;

        private SpriteInfo coinSpriteInfo;

        /// <summary>
        /// When timeRemaining drops below this many seconds, the items are told to jiggle once as a
        /// warning.
        /// </summary>
        public const float ALERT_USER_NOTIME_TIME = 4f;
        
        protected override int CoinPerScore
        {
            get
            {
                return MinigameSettingsSheet.DoodlePop.CoinPerScore;
            }
        }
        
        public override MinigameID MinigameID
        {
            get
            {
                return MinigameID.DoodlePop;
            }
        }

        protected override Pelsara.MTF.Onboarding.TutorialID TutorialID
        {
            get
            {
                return Pelsara.MTF.Onboarding.TutorialID.DoodlePop;
            }
        }

        protected override VirtualTransactionEvent.VirtualTransactionType VirtualTransactionType
        {
            get
            {
                return VirtualTransactionEvent.VirtualTransactionType.doodlepop;
            }
        }

        /// <summary>
        /// The pair count doubles as the level, which is also what shortens the timer in
        /// ResetTimer.
        /// </summary>
        protected override int CurrentLevel
        {
            get
            {
                return pairsFound;
            }
        }
        
        public Camera GameCamera
        {
            get
            {
                return gameCamera;
            }
        }
        
        public int Lives
        {
            get
            {
                return lives;
            }
        }

        public int TotalLives
        {
            get
            {
                return MinigameSettingsSheet.DoodlePop.StartLivesCount;
            }
        }

        public float TotalTime
        {
            get
            {
                return totalTime;
            }
        }

        public float TimeRemaining
        {
            get
            {
                return timeRemaining;
            }
        }

        public bool PauseTimer
        {
            get
            {
                return pauseTimer;
            }
        }

        public int PairsFound
        {
            get
            {
                return pairsFound;
            }
        }
        
        /// <summary>
        /// Each public event only forwards subscriptions to a private Event, which the manager
        /// dispatches itself.
        /// </summary>
        private Event<Vector3> onLifeLostEvent = new Event<Vector3>();
        public event Action<Vector3> OnLifeLostEvent
        {
            add
            {
                onLifeLostEvent += value;
            }
            remove
            {
                onLifeLostEvent -= value;
            }
        }

        private Event<int, Vector3> onScorePopupEvent = new Event<int, Vector3>();
        public event Action<int, Vector3> OnScorePopupEvent
        {
            add
            {
                onScorePopupEvent += value;
            }
            remove
            {
                onScorePopupEvent -= value;
            }
        }

        private Event<Vector3> onBonusCoinTappedEvent = new Event<Vector3>();
        public event Action<Vector3> OnBonusCoinTappedEvent
        {
            add
            {
                onBonusCoinTappedEvent += value;
            }
            remove
            {
                onBonusCoinTappedEvent -= value;
            }
        }

        #region MonoBehaviour Functions
        protected override void Start()
        {
            base.Start();

            coinSpriteInfo = new SpriteInfo(coinSprite, SpriteInfo.Type.None);
            lives = TotalLives;
            
            ResetTimer();

            // Randomised by ±25%; a 10-second setting gives a first coin after 7.5 to 12.5
            // seconds.
            timeTillCoinSpawn = MinigameSettingsSheet.DoodlePop.SpecialCoinsFrequencyTimer * UnityEngine.Random.Range(0.75f, 1.25f);

            // Created once and moved to each tapped coin, so pickups reuse the same effect.
            coinPickUpEffect = Instantiate(coinPickUpEffectPrefab, this.transform);
            coinPickUpEffect.Stop();
            coinPickUpEffect.gameObject.SetActive(false);

            gameStartAudio.Play(this);
        }
        #endregion
        
        private void ResetTimer()
        {
            // Each pair found shortens the level; with StartTimer 10, TimerDecreaseValue 0.5 and
            // TimerMinValue 5, six pairs give 7 seconds and twelve pairs give 4, which is raised
            // to 5.
            float levelTime = MinigameSettingsSheet.DoodlePop.StartTimer - MinigameSettingsSheet.DoodlePop.TimerDecreaseValue * pairsFound;
            totalTime = Mathf.Max(levelTime, MinigameSettingsSheet.DoodlePop.TimerMinValue);
            timeRemaining = totalTime;
        }

        #region Start Functions
        public IEnumerator StartEnumerator()
        {
            // Items must exist before the camera loop measures their extent.
            yield return doodlePopItemController.StartGameEnumerator();
            
            StartPausableRoutine(UpdateCameraZoomEnumerator());
            StartPausableRoutine(UpdateGameEnumerator());

            StartGame();
            
            // The timer stays frozen until the first non-coin tap resolves with lives left, so the
            // countdown begins only after the player has acted.
            pauseTimer = true;
        }
        #endregion
        
        public void ReportItemClicked(DoodlePopItem item)
        {
            if (this.MinigameState == MinigameState.Paused)
            {
                return;
            }
            
            // Includes coin taps, so a coin cannot be taken while a pair or a wrong tap is still
            // animating.
            if (itemClickedRoutine != null && !itemClickedRoutine.Ended)
            {
                return;
            }
            
            // Once the last life is gone, GameOverEnumerator is running and taps are ignored.
            if (lives <= 0)
            {
                return;
            }
            
            if (item == coinItem)
            {
                // A coin already leaving the screen can no longer be taken.
                if (coinDespawnRoutine != null && !coinDespawnRoutine.Ended)
                {
                    return;
                }
                // Unlike item taps, a coin tap leaves pauseTimer as it is.
                itemClickedRoutine = StartPausableRoutine(CoinClickedEnumerator());
            }
            else
            {
                itemClickedRoutine = StartPausableRoutine(DoodleItemClickedEnumerator(item));
            }
        }

        #region Item Clicked Functions
        private IEnumerator DoodleItemClickedEnumerator(DoodlePopItem item)
        {
            // The countdown is frozen during the pair or wrong-tap animation so the player loses
            // no time to it.
            pauseTimer = true;
            
            if (doodlePopItemController.IsPair(item))
            {
                yield return UserFoundPairEnumerator(item);
            }
            else
            {
                yield return UserClickedSingleEnumerator(item);
            }
            
            // After the last life is lost the timer stays frozen, leaving the outcome to
            // GameOverEnumerator.
            if (lives > 0)
            {
                pauseTimer = false;
            }
        }
        
        private IEnumerator CoinClickedEnumerator()
        {
            AddCoins(1);
            
            tapCoinAudio.Play(this);

            onBonusCoinTappedEvent.Dispatch(coinItem.transform.position);

            // Placed one unit along -z from the coin's position.
            coinPickUpEffect.transform.position = coinItem.transform.position + new Vector3(0, 0, -1);
            coinPickUpEffect.gameObject.SetActive(true);
            coinPickUpEffect.Play();
            
            // Shared with the timeout path in UpdateGameEnumerator, which also restarts the spawn
            // countdown.
            yield return DespawnCoinItem();
        }

        private IEnumerator DespawnCoinItem()
        {
            coinItem.Disappear();
            yield return coinItem.WaitForDisappeared();

            SimplePool.Despawn(coinItem);
            // Clearing the reference lets UpdateGameEnumerator spawn a new coin once the reset
            // countdown runs out.
            coinItem = null;
            timeTillCoinSpawn = MinigameSettingsSheet.DoodlePop.SpecialCoinsFrequencyTimer * UnityEngine.Random.Range(0.75f, 1.25f);
        }
        
        private IEnumerator UserFoundPairEnumerator(DoodlePopItem item)
        {
            doodlePopItemController.StopJigglingItems();
            
            // Incremented before ResetTimer runs below, so the next level already gets the shorter
            // time.
            pairsFound++;
            DispatchMinigameEventFunctions(item);
            
            // Measured before the timer is reset; 6 seconds left of 8 gives 0.75.
            float timeLeftFraction = (timeRemaining/totalTime);

            // Three bands apply: at or above AddComboThreshold the combo is armed or grows, below
            // StayComboThreshold it resets, and in between it is kept; with thresholds 0.5 and
            // 0.25, a fraction of 0.3 leaves a multiplier of 2 unchanged.
            if (timeLeftFraction >= MinigameSettingsSheet.DoodlePop.AddComboThreshold)
            {
                if (makingCombos)
                {
                    scoreMultiplier = Mathf.Min(scoreMultiplier + 1, MinigameSettingsSheet.DoodlePop.MaxScoreMultiplier);
                }
                else
                {
                    makingCombos = true;
                }
            }
            else if (timeLeftFraction < MinigameSettingsSheet.DoodlePop.StayComboThreshold)
            {
                makingCombos = false;
                scoreMultiplier = 1;
            }

            // A BasicScore of 10 with multiplier 3 adds 30.
            int scoreToAdd = MinigameSettingsSheet.DoodlePop.BasicScore * scoreMultiplier;

            // The popup receives the multiplier, not the points added.
            onScorePopupEvent.Dispatch(scoreMultiplier, item.transform.position);
            AddScore(scoreToAdd, true);

            Events.Minigame.DoodlePop.OnScoreEarned.Dispatch(scoreToAdd);

            tapPairedItemsAudio.Play(this);
            spiralEffectController.PlayInSwirl();
            
            // The pair is removed only after its disappear animation ends, then the timer is reset
            // and new items are spawned in that order.
            yield return doodlePopItemController.MakePairItemsDisappear(item);

            doodlePopItemController.RemovePairItems(item);
            ResetTimer();
            doodlePopItemController.SpawnNewItemsAfterPair();

            spiralEffectController.PlayOutSwirl();
        }

        /// <summary>
        /// OnPairTapped fires for every pair, plus one category event per sprite type; None adds
        /// nothing and an unlisted type only logs an error.
        /// </summary>
        private void DispatchMinigameEventFunctions(DoodlePopItem item)
        {
            OnPairTapped.Dispatch(1);

            SpriteInfo itemSpriteInfo = item.SpriteInfo;
            switch (itemSpriteInfo.type)
            {
                case SpriteInfo.Type.Food:
                    OnFoodTapped.Dispatch(1);
                    break;
                case SpriteInfo.Type.Sports:
                    OnSportsTapped.Dispatch(1);
                    break;
                case SpriteInfo.Type.Drinks:
                    OnDrinksTapped.Dispatch(1);
                    break;
                case SpriteInfo.Type.None:
                    break;
                default:
                    Debug.LogError("Unhandled sprite info type: " + item.SpriteInfo.type);
                    break;
            }
        }

        /// <summary>
        /// A tap on an item without a match breaks any combo, plays the wrong-item animation and
        /// then costs a life.
        /// </summary>
        private IEnumerator UserClickedSingleEnumerator(DoodlePopItem item)
        {
            makingCombos = false;
            scoreMultiplier = 1;

            tapSingleItemAudio.Play(this);

            yield return item.WrongItemEnumerator();
            
            yield return LoseLifeEnumerator(item);
        }
        
        /// <summary>
        /// Called with no item when the countdown expires, in which case the life-lost event
        /// reports Vector3.zero.
        /// </summary>
        private IEnumerator LoseLifeEnumerator(DoodlePopItem itemCausingLifeLoss = null)
        {
            lives--;

            Vector3 lifeLostPosition = Vector3.zero;
            if (itemCausingLifeLoss != null)
            {
                lifeLostPosition = itemCausingLifeLoss.transform.position;
            }
            onLifeLostEvent.Dispatch(lifeLostPosition);
            
            doodlePopItemController.StopJigglingItems();
            
            if (lives <= 0)
            {
                yield return GameOverEnumerator();
            }
            else
            {
                showHintAudio.Play(this);
                // When lives remain, the hint is shown before the timer is refilled, so the hint
                // time is not counted against the player.
                yield return doodlePopItemController.ShowHintPairEnumerator(false);
                ResetTimer();
            }
        }
        
        private IEnumerator GameOverEnumerator()
        {
            gameOverAudio.Play(this);
            
            // The timer is frozen after the hint so the countdown cannot cost another life before
            // the game ends.
            yield return doodlePopItemController.ShowHintPairEnumerator(true);
            pauseTimer = true;
            
            // After a continue has already been used, the final hint stays on screen for 1.5
            // seconds instead of 0.5.
            if (hasContinued)
            {
                yield return new WaitForSeconds(1.5f);
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }

            TryToEndGame();
        }
        #endregion

        #region Update Loop Functions
        private IEnumerator UpdateCameraZoomEnumerator()
        {
            while (true)
            {
                // Runs continuously while unpaused: each pass tweens BaseSize to a fresh fit over
                // 0.5 seconds, waits for it, then measures again.
                while (pauseTimer) {
                    yield return null;
                } 

                float newBaseSize = CalculateCameraZoom();

                cameraTweener = DOVirtual.Float(minigameCamera.BaseSize, newBaseSize, 0.5f, (float i) =>
                {
                    minigameCamera.BaseSize = i;
                });

                yield return cameraTweener.WaitForCompletionEnumerator();
            }
        }

        private float CalculateCameraZoom()
        {
            float maxX, maxY;
            doodlePopItemController.GetItemsMaxAbsXAndY(out maxX, out maxY);

            // Converts the horizontal extent into height units; maxX 2 with TargetHeight 16 and
            // TargetWidth 9 gives about 3.56.
            float relativeScreenHeightWidth = (maxX) * minigameCamera.TargetHeight / minigameCamera.TargetWidth;

            float maxYRelativeScreenHeightWidth = (maxY);
            // The larger of the two extents wins, never less than 1, and 0.2 is added as a margin,
            // so the zoom is at least 1.2.
            float zoomLevelToSurroundAllItems = Mathf.Max(relativeScreenHeightWidth, maxYRelativeScreenHeightWidth, 1);

            return zoomLevelToSurroundAllItems + 0.2f;
        }

        private IEnumerator UpdateGameEnumerator()
        {
            while (true)
            {
                if (!pauseTimer)
                {
                    timeRemaining -= Time.deltaTime;
                    timeTillCoinSpawn -= Time.deltaTime;
                    
                    // Debug shortcut: the F key taps a matching item through the normal click
                    // path.
                    if (Input.GetKeyUp(KeyCode.F))
                    {
                        CheatFindPair();
                    }

                    // Fires only on the frame the countdown crosses the threshold; 4.01 minus a
                    // 0.02 step gives 3.99 and triggers it once. The argument is true on the last
                    // life.
                    if (timeRemaining < ALERT_USER_NOTIME_TIME && timeRemaining + Time.deltaTime >= ALERT_USER_NOTIME_TIME)
                    {
                        doodlePopItemController.JiggleItems(Lives == 1);
                    }

                    if (timeRemaining < 0)
                    {
                        // Waiting here stops the countdown until the life loss resolves, and
                        // LoseLifeEnumerator refills timeRemaining unless the game is over.
                        yield return LoseLifeEnumerator();
                    }

                    // While a coin is on screen, this countdown running below zero despawns the
                    // coin instead of spawning another.
                    if (timeTillCoinSpawn < 0 && coinItem == null)
                    {
                        SpawnCoinItem();
                    }
                    else if (timeTillCoinSpawn < 0 && (itemClickedRoutine == null || itemClickedRoutine.Ended)
                             && (coinDespawnRoutine == null || coinDespawnRoutine.Ended))
                    {
                        // Waits for any click routine and any earlier despawn to finish, so a tap
                        // pickup and the timeout do not both run DespawnCoinItem on the same coin.
                        coinDespawnRoutine = StartPausableRoutine(DespawnCoinItem());
                    }
                }

                yield return null;
            }
        }

        private void SpawnCoinItem()
        {
            if (coinItem != null)
            {
                Debug.LogError("Currently there can only be one bonus coin");
                return;
            }

            // The coin reuses the item template and is placed within 0.1 units of the manager's
            // origin.
            coinItem = SimplePool.Spawn(doodlePopItemController.ItemTemplate, this.transform);
            coinItem.transform.localPosition = UnityEngine.Random.insideUnitCircle * 0.1f;
            coinItem.gameObject.SetActive(true);
            coinItem.Initialize(coinSpriteInfo);
            
            // The countdown now measures the coin's time on screen, again randomised by ±25%.
            timeTillCoinSpawn = MinigameSettingsSheet.DoodlePop.SpecialCoinsTimeOnScreen * UnityEngine.Random.Range(0.75f, 1.25f);

            coinAppearAudio.Play(this);
        }

        private void CheatFindPair()
        {
            DoodlePopItem item = doodlePopItemController.GetItemThatIsAPair();
            // Going through ReportItemClicked means the same pause, busy and lives guards apply.
            ReportItemClicked(item);
        }

        #endregion
        
        #region Continue
        /// <summary>
        /// A continue restores two lives and a full timer but keeps the timer frozen until the
        /// player taps an item again.
        /// </summary>
        protected override void ResumeGame()
        {
            lives = 2;
            ResetTimer();
            pauseTimer = true;
            doodlePopItemController.SaturateAllItemsOnContinue();
            
            base.ResumeGame();
        }
        #endregion

        #region End Functions
        /// <summary>
        /// Items are blown apart only after the base end-of-game handling has run.
        /// </summary>
        protected override void EndGame()
        {
            base.EndGame();

            explosionAudio.Play(this);
            doodlePopItemController.ExplodeItems();
        }
        #endregion

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Stops the zoom tween so its callback no longer writes BaseSize after this object is
            // gone.
            cameraTweener.Kill();
        }
    }
    
    #region Structs and Enums
    /// <summary>
    /// Pairs a sprite with a category, which picks the event sent when a pair is found; the bonus
    /// coin uses None.
    /// </summary>
    [Serializable]
    public struct SpriteInfo {

        public enum Type {
            None,
            Food,
            Sports,
            Drinks
        }

        public Sprite sprite;
        public Type type;

        public SpriteInfo(Sprite sprite, Type type)
        {
            this.sprite = sprite;
            this.type = type;
        }
    }
    #endregion
}
