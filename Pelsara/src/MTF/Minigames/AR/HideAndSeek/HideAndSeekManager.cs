/*
 * Runs the AR hide-and-seek minigame. Each level hides some friend tamagotchis plus coin and clock
 * items, counts a timer down, and walks the main tamagotchi through ever closer hints toward the
 * next friend still hidden. InitializeGame caches the scene objects and spawns the first friends.
 * SetupStartOfNewLevel advances the level, StartLevel hides everything and starts the routines,
 * and CompleteLevel stops them. Every spawned friend and item goes into the shared findables list,
 * which StartLevel subscribes to and ClearFindables unsubscribes from. Counts and times come from
 * the settings sheet, scaled by how many levels past the first have been reached.
 */
using DG.Tweening;
using static Pelsara.MTF.Events.Minigame.HideAndSeek;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Routines;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Minigames.AR.HideAndSeek;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Sheets;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Pelsara.MTF.Analytics.VirtualTransactionEvent;

namespace Pelsara.MTF.Minigames.AR.HideAndSeek
{
    public class HideAndSeekManager : MinigameManager<HideAndSeekManager>
    {
        public override MinigameID MinigameID { get { return MinigameID.ARHideAndSeek; } }

        protected override TutorialID TutorialID { get { return TutorialID.HideAndSeek; } }

        protected override VirtualTransactionType VirtualTransactionType { get { return VirtualTransactionType.hide_and_seek; } }

        protected override bool UseOpaqueOverlayOnPause { get { return true; } }

        /// <summary>
        /// This is the raw counter, which is 0 until the first SetupStartOfNewLevel.
        /// </summary>
        protected override int CurrentLevel { get { return this.level; } }

        protected override int CoinPerScore { get { return MinigameSettingsSheet.ARHideAndSeek.CoinPerScore; } }

        #region Events
        public event Action<Findable> OnFindableFoundEvent
        {
            add
            {
                this.onFindableFoundEvent += value;
            }
            remove
            {
                this.onFindableFoundEvent -= value;
            }
        }
        public event Action OnMarkExclamationShowEvent
        {
            add
            {
                this.onMarkExclamationShowEvent += value;
            }
            remove
            {
                this.onMarkExclamationShowEvent -= value;
            }
        }
        #endregion

        #region Privates
        [SerializeField]
        private GameObject questionMark = default;
        [SerializeField]
        private GameObject exclamationMark = default;
        [SerializeField]
        private AudioKeyReference questionMarkAudio = default;
        [SerializeField]
        private AudioKeyReference exclamationMarkAudio = default;
        [SerializeField]
        private AudioKeyReference tamaFoundSound = default;

        [SerializeField]
        private GameObject coinPrefab = default;
        [SerializeField]
        private GameObject coinFoundParticlesPrefab = default;
        [SerializeField]
        private GameObject clockPrefab = default;
        [SerializeField]
        private GameObject clockFoundParticlesPrefab = default;

        /// <summary>
        /// Backing events for the public add/remove accessors above; listeners are notified through
        /// Dispatch.
        /// </summary>
        private Events.Event<Findable> onFindableFoundEvent = new Events.Event<Findable>(null);
        private Events.Event onMarkExclamationShowEvent = new Events.Event(null);

        private Gameplay.TamagotchiVisuals.WalkingController mainTamagotchiWalkingController;
        private readonly List<Findable> findables = new List<Findable>();
        private Transform mainTamagotchiStartTransform;

        private Routine updateGameRoutine;
        private Routine mainTamagotchiBehaveRoutine;

        /// <summary>
        /// The friend the main tamagotchi is currently hinting at. Null makes the behaviour routine
        /// pick the next unfound friend.
        /// </summary>
        private HidingTamagotchiBehaviour hidingTamagotchiBeingSought;
        /// <summary>
        /// Hint stage, counting down from 4 to 1. The stage is passed to GetHintLocationAtStars;
        /// stage 2 shows the question mark and stage 1 shows the exclamation mark.
        /// </summary>
        private int hintLocation;
        private float hintLocationTimer;

        private List<ARHideSpot> possibleHideSpots;
        private HiddenItem[] possibleHiddenItems;
        private HidingTamagotchiBehaviour[] possibleHidingTamagotchiBehaviours;
        private readonly List<HidingTamagotchiBehaviour> hidingTamaBehaviours = new List<HidingTamagotchiBehaviour>();
        private int level;
        private Animator questionMarkAnimator;
        private Animator exclamationMarkAnimator;

        /// <summary>
        /// Lowered by UpdateGameEnumerator and raised by AddTime. No clamp is applied here, so it
        /// can fall below zero.
        /// </summary>
        private float totalSecondsLeft;
        public event Action<float> OnTimeAddedEvent;

        #endregion

        #region Getters

        /// <summary>
        /// Builds a new list on each read, in the order the friends were spawned.
        /// </summary>
        public List<TamagotchiID> FindableTamagotchis
        {
            get
            {
                var findables = new List<TamagotchiID>();
                for (int i = 0; i < this.hidingTamaBehaviours.Count; i++)
                {
                    findables.Add(this.hidingTamaBehaviours[i].TamagotchiID);
                }
                return findables;
            }
        }
        public int Level { get { return this.level; } }

        public float TotalSecondsLeft { get { return this.totalSecondsLeft; } }
        /// <summary>
        /// Rounds up, so 0.2 seconds left shows as 1 and only reaching 0 shows 0.
        /// </summary>
        public int WholeTotalSecondsLeft { get { return Mathf.CeilToInt(this.TotalSecondsLeft); } }

        private bool pauseTime;

        public bool PauseTime { get { return this.pauseTime; } set { this.pauseTime = value; } }

        /// <summary>
        /// Levels 0 and 1 both use the base count, and each later level adds the increase once. For
        /// example, level 3 gives StartTamasToFind + 2 * StartTamasToFindIncreasePerLevel, capped
        /// at StartTamasToFindMaximum.
        /// </summary>
        public int FriendsToFindCount
        {
            get
            {
                var currentLevelDriver = Mathf.Max(this.level - 1, 0);
                var count = MinigameSettingsSheet.ARHideAndSeek.StartTamasToFind + MinigameSettingsSheet.ARHideAndSeek.StartTamasToFindIncreasePerLevel * currentLevelDriver;
                return Mathf.Min(count, MinigameSettingsSheet.ARHideAndSeek.StartTamasToFindMaximum);
            }
        }

        /// <summary>
        /// Uses the same level driver, but decreasing. Level 3 gives StartTime - 2 *
        /// StartTimeDecreasePerLevel, and the result never falls below StartTimeMinimum. The
        /// per-tama and per-clock bonus times follow the same pattern with their own sheet values.
        /// </summary>
        public float StartingTime
        {
            get
            {
                var currentLevelDriver = Mathf.Max(this.level - 1, 0);
                var seconds = MinigameSettingsSheet.ARHideAndSeek.StartTime - MinigameSettingsSheet.ARHideAndSeek.StartTimeDecreasePerLevel * currentLevelDriver;
                return Mathf.Max(seconds, MinigameSettingsSheet.ARHideAndSeek.StartTimeMinimum);
            }
        }

        public float AddedTimePerFoundTama
        {
            get
            {
                var currentLevelDriver = Mathf.Max(this.level - 1, 0);
                var seconds = MinigameSettingsSheet.ARHideAndSeek.AddedTimePerTama - MinigameSettingsSheet.ARHideAndSeek.AddedTimePerTamaDecreasePerLevel * currentLevelDriver;
                return Mathf.Max(seconds, MinigameSettingsSheet.ARHideAndSeek.AddedTimePerTamaMinimum);
            }
        }

        public float AddedTimePerFoundClock
        {
            get
            {
                var currentLevelDriver = Mathf.Max(this.level - 1, 0);
                var seconds = MinigameSettingsSheet.ARHideAndSeek.AddedTimePerClock - MinigameSettingsSheet.ARHideAndSeek.AddedTimePerClockDecreasePerLevel * currentLevelDriver;
                return Mathf.Max(seconds, MinigameSettingsSheet.ARHideAndSeek.AddedTimePerClockMinimum);
            }
        }

        /// <summary>
        /// Shrinks per level like the times and is floored at SpawnedCoinsMinimum;
        /// ClocksToSpawnCount works the same way with the clock values.
        /// </summary>
        private int CoinsToSpawnCount
        {
            get
            {
                var currentLevelDriver = Mathf.Max(this.level - 1, 0);
                var coins = MinigameSettingsSheet.ARHideAndSeek.SpawnedCoins - MinigameSettingsSheet.ARHideAndSeek.SpawnedCoinsDecreasePerLevel * currentLevelDriver;
                return Mathf.Max(coins, MinigameSettingsSheet.ARHideAndSeek.SpawnedCoinsMinimum);
            }
        }

        private int ClocksToSpawnCount
        {
            get
            {
                var currentLevelDriver = Mathf.Max(this.level - 1, 0);
                var clocks = MinigameSettingsSheet.ARHideAndSeek.SpawnedClocks - MinigameSettingsSheet.ARHideAndSeek.SpawnedClocksDecreasePerLevel * currentLevelDriver;
                return Mathf.Max(clocks, MinigameSettingsSheet.ARHideAndSeek.SpawnedClocksMinimum);
            }
        }
        #endregion


        #region Functions
        protected override void Awake()
        {
            base.Awake();
            // Both marks start hidden. Their animators are cached here because the behaviour
            // routine may set triggers on them every frame.
            this.questionMark.SetActive(false);
            this.exclamationMark.SetActive(false);
            questionMarkAnimator = questionMark.GetComponentInChildren<Animator>();
            exclamationMarkAnimator = exclamationMark.GetComponentInChildren<Animator>();
        }

        /// <summary>
        /// Scene objects are looked up once and cached, and later calls reuse them. A hide spot is
        /// kept if it has no town item or the player has placed that item; otherwise its object is
        /// switched off and stays out of the cached list.
        /// </summary>
        private void FindFindableObjects()
        {
            if (this.possibleHideSpots == null)
            {
                var allPossibleHideSpots = FindObjectsOfType<ARHideSpot>();
                this.possibleHideSpots = new List<ARHideSpot>();
                for (int i = 0; i < allPossibleHideSpots.Length; i++)
                {
                    var item = allPossibleHideSpots[i].TownItem;
                    if ((EnumItem)item == null || Player.PlayerData.TownItemPlacement.HasPlacedItem(item))
                    {
                        this.possibleHideSpots.Add(allPossibleHideSpots[i]);
                    }
                    else
                    {
                        allPossibleHideSpots[i].gameObject.SetActive(false);
                    }
                }
            }

            if (this.possibleHiddenItems == null)
            {
                this.possibleHiddenItems = FindObjectsOfType<HiddenItem>();
            }

            if (this.possibleHidingTamagotchiBehaviours == null)
            {
                this.possibleHidingTamagotchiBehaviours = FindObjectsOfType<HidingTamagotchiBehaviour>();
            }
        }

        /// <summary>
        /// FindFindableObjects must run before ResetGame and SpawnFriends, because both index the
        /// cached arrays. Level stays 0 here; the first SetupStartOfNewLevel raises it to 1 and
        /// keeps these friends instead of respawning.
        /// </summary>
        public void InitializeGame()
        {
            this.level = 0;
            this.FindFindableObjects();
            this.ResetGame();
            this.SpawnFriends();

            var mainTamagotchi = LocationID.ARMainTamaInHideAndSeek.Transform;
            // The main tamagotchi's parent is kept as the point it walks back to in CompleteLevel.
            this.mainTamagotchiStartTransform = mainTamagotchi.parent;
            this.mainTamagotchiWalkingController = mainTamagotchi.GetComponent<Gameplay.TamagotchiVisuals.WalkingController>();
            this.mainTamagotchiWalkingController.transform.ResetLocal();

        }

        public void SetupStartOfNewLevel()
        {
            level++;
            // The timer restarts from the new level's StartingTime rather than carrying over
            // leftover seconds.
            this.totalSecondsLeft = this.StartingTime;
            // Level 1 reuses the friends spawned by InitializeGame. Later levels drop the previous
            // friends and items and spawn a fresh set sized for the new level.
            if (this.level > 1)
            {
                this.ClearFindables();
                this.hidingTamaBehaviours.Clear();
                this.SpawnFriends();
            }
        }

        private void ClearFindables()
        {
            for (int i = 0; i < this.findables.Count; i++)
            {
                // Handlers are removed before clearing so that the next StartLevel does not attach
                // a second handler to a findable that is reused.
                this.findables[i].OnFoundEvent -= this.OnFindableFound;
                this.findables[i].Clear();
            }
            this.findables.Clear();
        }

        public void StartLevel()
        {
            // StartGame runs only on the first level; later levels just rehide the findables and
            // restart the routines.
            if (this.level == 1)
            {
                this.StartGame();
            }

            this.HideFriends();
            this.SpawnHiddenItems();

            for (int i = 0; i < this.findables.Count; i++)
            {
                this.findables[i].OnFoundEvent += this.OnFindableFound;
            }
            // Both routines keep running until StopFindRoutines is called, which CompleteLevel and
            // ResetGame do.
            this.updateGameRoutine = StartPausableRoutine(this.UpdateGameEnumerator());
            this.mainTamagotchiBehaveRoutine = StartPausableRoutine(this.MainTamagotchiBehaviourEnumerator());
            this.PauseTime = false;
        }

        public void CompleteLevel()
        {
            // Walks back to the start parent's position and turns to face along that transform's
            // forward.
            this.mainTamagotchiWalkingController.WalkTo(this.mainTamagotchiStartTransform.position, true, this.mainTamagotchiStartTransform.position + this.mainTamagotchiStartTransform.forward);
            this.StopFindRoutines();
            this.DispatchOnLevelCompleted();
        }

        private void DispatchOnLevelCompleted()
        {
            OnLevelCompleted.Dispatch();
        }

        private void SpawnFriends()
        {

            var amountToSpawn = this.FriendsToFindCount;
            // Logs an error and cuts the count to the number of friend objects in the scene.
            if (amountToSpawn > possibleHidingTamagotchiBehaviours.Length)
            {
                Debug.LogErrorFormat("Tried to spawn more friends ({0} than there are spots ({1})", amountToSpawn, possibleHidingTamagotchiBehaviours.Length);
                amountToSpawn = possibleHidingTamagotchiBehaviours.Length;
            }
            // Each friend needs a hide spot; spots of town items not placed are left out.
            amountToSpawn = Mathf.Min(amountToSpawn, possibleHideSpots.Count);
            // Both the friend objects and the IDs are shuffled, so which object plays which
            // tamagotchi changes each time.
            possibleHidingTamagotchiBehaviours.Shuffle();
            var ids = GetHidingTamagotchiIDs(amountToSpawn);
            ids.Shuffle();

            for (int i = 0; i < amountToSpawn; i++)
            {
                var friend = possibleHidingTamagotchiBehaviours[i];
                friend.Setup(ids[i]);
                this.hidingTamaBehaviours.Add(friend);
                this.findables.Add(friend);
            }
        }

        public void ResetGame()
        {
            // Clears every candidate spot, friend and item, not only those used last level, and
            // hides both marks, so the scene is empty before spawning again.
            this.hidingTamaBehaviours.Clear();
            this.ClearFindables();
            this.Clear();

            for (int i = 0; i < this.possibleHidingTamagotchiBehaviours.Length; i++)
            {
                this.possibleHidingTamagotchiBehaviours[i].Clear();
            }

            for (int i = 0; i < this.possibleHideSpots.Count; i++)
            {
                this.possibleHideSpots[i].Clear();
            }

            for (int i = 0; i < this.possibleHiddenItems.Length; i++)
            {
                this.possibleHiddenItems[i].Clear();
            }
            this.questionMark.SetActive(false);
            this.exclamationMark.SetActive(false);

            // With the sought friend set to null, the behaviour routine starts over at hint stage
            // 4 the next time it runs.
            this.hintLocationTimer = 0;
            this.hintLocation = 0;
            this.hidingTamagotchiBeingSought = null;

            this.StopFindRoutines();

        }

        /// <summary>
        /// Prefers unlocked tamagotchis, leaving out the active one, the egg and babies. If there
        /// are too few, it tops up in list order from toddlers and teens, then from adults. The
        /// HashSet ignores IDs already present, so re-adding an unlocked teen does not raise the
        /// count. The result can be larger than tamagotchiCount, since it is not trimmed; the
        /// caller shuffles it and takes the first entries. It can also be smaller, after an error
        /// is logged.
        /// </summary>
        private List<TamagotchiID> GetHidingTamagotchiIDs(int tamagotchiCount)
        {
            var tamagotchiIDs = new HashSet<TamagotchiID>(Player.PlayerData.Instance.UnlockedTamagotchiIDs);
            tamagotchiIDs.Remove(ActiveTamagotchi.Instance.TamagotchiID);
            tamagotchiIDs.Remove(TamagotchiID.Egg);

            foreach (var tamaID in EvolutionPhaseID.Baby.GetTamagotchiInPhase())
            {
                tamagotchiIDs.Remove(tamaID);
            }

            if (tamagotchiIDs.Count < tamagotchiCount)
            {
                var lockedTeensAndToddlers = new List<TamagotchiID>();
                lockedTeensAndToddlers.AddRange(EvolutionPhaseID.Toddler.GetTamagotchiInPhase());
                lockedTeensAndToddlers.AddRange(EvolutionPhaseID.Teen.GetTamagotchiInPhase());
                lockedTeensAndToddlers.Remove(ActiveTamagotchi.Instance.TamagotchiID);


                var lockedIndex = 0;
                while (tamagotchiIDs.Count < tamagotchiCount && lockedIndex < lockedTeensAndToddlers.Count)
                {
                    tamagotchiIDs.Add(lockedTeensAndToddlers[lockedIndex]);
                    lockedIndex++;
                }

                if (tamagotchiIDs.Count < tamagotchiCount)
                {
                    Debug.LogError("Amount is too high, cannot get that many tamagotchis even with locked teens and toddlers included, adding locked adults");

                    var adultIndex = 0;
                    var adults = new List<TamagotchiID>(EvolutionPhaseID.Adult.GetTamagotchiInPhase());
                    adults.Remove(ActiveTamagotchi.Instance.TamagotchiID);
                    while (tamagotchiIDs.Count < tamagotchiCount && adultIndex < adults.Count)
                    {
                        tamagotchiIDs.Add(adults[adultIndex]);
                        adultIndex++;
                    }

                    if (tamagotchiIDs.Count < tamagotchiCount)
                    {
                        Debug.LogError("There aren't enough tamagotchis in-game");
                    }
                }
            }

            return tamagotchiIDs.ToList();
        }

        private void OnFindableFound(Findable findable)
        {
            // Listeners hear about every found findable before the manager updates its own state.
            this.onFindableFoundEvent.Dispatch(findable);

            if (findable is HidingTamagotchiBehaviour)
            {
                // The behaviour routine picks the next unfound friend on its next frame. Hiding
                // both marks removes any hint left over from the friend just found.
                this.hidingTamagotchiBeingSought = null;
                this.tamaFoundSound.Play(this);
                this.questionMark.SetActive(false);
                this.exclamationMark.SetActive(false);
                analyticsMission.IncreaseCharactersFoundCount(1);
            }

            var coinOrClock = findable as HiddenItem;
            // Only clocks are recorded as bonus seconds, rounded to whole seconds, e.g. 2.6
            // becomes 3. The time itself is not added to the timer in this method.
            if (coinOrClock != null && coinOrClock.IsClock)
            {
                analyticsMission.IncreaseBonusSecondsCount(Mathf.RoundToInt(AddedTimePerFoundClock));
            }
        }

        private void HideFriends()
        {
            // This only logs. SpawnFriends already limits friends to the number of hide spots,
            // which keeps the indexing below in range.
            if (possibleHideSpots.Count < hidingTamaBehaviours.Count)
            {
                Debug.LogError("Not enough hiding spots for tamagotchis to hide!");
            }

            // After shuffling, the first spots get a friend and are enabled, and every remaining
            // spot is disabled, e.g. 3 friends and 8 spots leave 5 spots off.
            possibleHideSpots.Shuffle();
            for (int i = 0; i < this.hidingTamaBehaviours.Count; i++)
            {
                this.possibleHideSpots[i].gameObject.SetActive(true);
                this.hidingTamaBehaviours[i].Hide(this.possibleHideSpots[i]);
            }
            for (int i = this.hidingTamaBehaviours.Count; i < possibleHideSpots.Count; i++)
            {
                this.possibleHideSpots[i].gameObject.SetActive(false);
            }
        }

        private void SpawnHiddenItems()
        {
            var coins = this.CoinsToSpawnCount;
            var clocks = this.ClocksToSpawnCount;
            // Only the total is checked. Spots that disallow a type can still leave fewer items
            // spawned than asked, because each loop stops at the end of the array.
            if (possibleHiddenItems.Length < coins + clocks)
            {
                Debug.LogError("Not enough item hiding spots to spawn coins and clocks, none spawned");
                return;
            }
            possibleHiddenItems.Shuffle();
            int currentIndex = 0;
            // i counts the coins placed, while currentIndex walks the shuffled spots and skips
            // those that disallow coins.
            for (int i = 0; currentIndex < possibleHiddenItems.Length && i < coins; currentIndex++)
            {
                var item = possibleHiddenItems[currentIndex];
                if (item.AllowCoin)
                {
                    item.SpawnCoin(this.coinPrefab, this.coinFoundParticlesPrefab);
                    this.findables.Add(item);
                    i++;
                }
            }

            currentIndex = 0;
            // The second pass starts again from the first spot and skips any spot already holding
            // a coin, so no spot gets both.
            for (int i = 0; currentIndex < possibleHiddenItems.Length && i < clocks; currentIndex++)
            {
                var item = possibleHiddenItems[currentIndex];
                if (item.AllowClock && !item.Used)
                {
                    item.SpawnClock(this.clockPrefab, this.clockFoundParticlesPrefab);
                    this.findables.Add(item);
                    i++;
                }
            }
        }

        public void StopFindRoutines()
        {
            if (this.updateGameRoutine != null)
            {
                this.updateGameRoutine.Stop();
                this.updateGameRoutine = null;
            }
            if (this.mainTamagotchiBehaveRoutine != null)
            {
                this.mainTamagotchiBehaveRoutine.Stop();
                this.mainTamagotchiBehaveRoutine = null;
            }
        }

        /// <summary>
        /// True when every spawned friend is found, and also when no friends were spawned.
        /// </summary>
        public bool FoundAllTamagotchis
        {
            get
            {
                for (int i = 0; i < this.hidingTamaBehaviours.Count; i++)
                {
                    if (!this.hidingTamaBehaviours[i].Found)
                    {
                        return false;
                    }

                }
                return true;
            }
        }

        /// <summary>
        /// Runs until stopped, and time only drains while PauseTime is false.
        /// </summary>
        private IEnumerator UpdateGameEnumerator()
        {
            while (true)
            {
                if (!this.pauseTime)
                {
                    this.totalSecondsLeft -= Time.deltaTime;
                }
                yield return null;
            }
        }

        private IEnumerator MainTamagotchiBehaviourEnumerator()
        {
            while (true)
            {
                // Picks a new target when there is none or the current one was found, and ends the
                // routine when nobody is left. The stage reset to 4 with a zero timer makes the
                // first hint fire on this same frame.
                if (this.hidingTamagotchiBeingSought == null || this.hidingTamagotchiBeingSought.Found)
                {
                    this.hintLocation = 4;
                    this.hintLocationTimer = 0;

                    this.hidingTamagotchiBeingSought = this.GetHiddenTamagotchiBehaviour();
                    if (this.hidingTamagotchiBeingSought == null)
                    {
                        break;
                    }
                }

                if (!this.pauseTime)
                {
                    this.hintLocationTimer -= Time.deltaTime;
                }
                // Each expiry lowers the stage once and stops at 1. From 4, the first hint is
                // stage 3, then stage 2 after TimeBeforeHint seconds, then stage 1, which repeats.
                // An expired timer fires even while paused.
                if (this.hintLocationTimer <= 0f)
                {
                    this.hintLocationTimer = MinigameSettingsSheet.ARHideAndSeek.TimeBeforeHint;

                    if (this.hintLocation > 1)
                    {
                        hintLocation--;
                    }

                    var hintTransform = this.hidingTamagotchiBeingSought.GetHintLocationAtStars(this.hintLocation);

                    // At the last stage the main tamagotchi turns to face the hidden friend; at
                    // other stages it faces along the hint transform.
                    if (this.hintLocation == 1)
                    {
                        this.mainTamagotchiWalkingController.WalkTo(hintTransform.position, true, this.hidingTamagotchiBeingSought.TamagotchiBehaviour.transform.position);
                    }
                    else
                    {
                        this.mainTamagotchiWalkingController.WalkTo(hintTransform.position, true, hintTransform.position + hintTransform.forward);
                    }
                }

                // A mark that no longer matches the stage gets the Out trigger, which is set again
                // on each frame while the mark stays active.
                if (questionMark.activeSelf && this.hintLocation != 2)
                {
                    questionMarkAnimator.SetTrigger("Out");
                }
                if (exclamationMark.activeSelf && this.hintLocation != 1)
                {
                    exclamationMarkAnimator.SetTrigger("Out");
                }

                // Marks appear only once the walk has ended. The activeSelf checks keep the sound
                // and the exclamation event from repeating every frame.
                if (!this.mainTamagotchiWalkingController.IsMoving)
                {
                    if (this.hintLocation == 2 && !this.questionMark.activeSelf)
                    {
                        this.ActivateMarkOnMainTama(this.questionMark);
                        this.questionMarkAudio.Play(this);
                    }
                    if (this.hintLocation == 1 && !this.exclamationMark.activeSelf)
                    {
                        this.ActivateMarkOnMainTama(this.exclamationMark);
                        this.exclamationMarkAudio.Play(this);
                        this.onMarkExclamationShowEvent.Dispatch();
                    }
                }

                yield return null;
            }
        }

        /// <summary>
        /// Reparents the mark to the main tamagotchi so it follows the walk, placed 3 units above
        /// the tamagotchi's origin.
        /// </summary>
        private void ActivateMarkOnMainTama(GameObject markGameObject)
        {
            markGameObject.SetActive(true);
            var markTransform = markGameObject.transform;

            markTransform.SetParent(this.mainTamagotchiWalkingController.transform);
            markTransform.transform.localPosition = Vector3.up * 3f;
        }

        /// <summary>
        /// Returns the first unfound friend in spawn order, or null when all are found or none
        /// exist.
        /// </summary>
        private HidingTamagotchiBehaviour GetHiddenTamagotchiBehaviour()
        {
            for (int i = 0; i < this.hidingTamaBehaviours.Count; i++)
            {
                if (!this.hidingTamaBehaviours[i].Found)
                {
                    return this.hidingTamaBehaviours[i];
                }
            }

            return null;
        }

        /// <summary>
        /// The amount is added as given, and OnTimeAddedEvent listeners receive the same value.
        /// </summary>
        public void AddTime(float seconds)
        {
            this.totalSecondsLeft += seconds;

            if (this.OnTimeAddedEvent != null)
            {
                this.OnTimeAddedEvent(seconds);
            }
        }

        /// <summary>
        /// On resume, game-started listeners are notified again and ContinueTime seconds are added
        /// through AddTime, which also raises OnTimeAddedEvent.
        /// </summary>
        protected override void ResumeGame()
        {
            base.ResumeGame();
            this.onGameStartedEvent.Dispatch();
            this.AddTime(MinigameSettingsSheet.ARHideAndSeek.ContinueTime);

        }

        #endregion
    }
}
