/*
 * Keeps the player's persistent state (currencies, inventory, level and XP, unlocked Tamagotchis,
 * purchases and subscriptions, settings, play statistics and offer timers) in one singleton that
 * is stored as a whole under a single save key. At creation it hooks evolution and send-to-town
 * events and starts a routine. The routine waits until the save file service exists and runs
 * Initialize, which registers as a save listener, loads data, initializes the sub-data and
 * registers the instance. It then waits until the service is ready, loads again and reports itself
 * ready to the service locator. Most setters change a field and mark the save dirty; before each
 * save, OnBeforeSave folds the running session time into the total and writes the whole object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Pelsara.Framework.Core;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.CareerPaths;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.General;
using Pelsara.MTF.Items.House;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Memories;
using Pelsara.MTF.Notifications;
using Pelsara.MTF.Player.Achievements;
using Pelsara.MTF.Raygun;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Tools;
using Pelsara.MTF.Timers;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Serialization;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// Singleton that also acts as an async service, so other code learns it is usable through
    /// IsServiceReady and the ready report rather than at construction. The tweak panel attributes
    /// expose the marked fields and actions under "General".
    /// </summary>
    [Pelsara.Framework.TweakPanel.TweakableClass("General")]
    [Pelsara.Framework.Services.ServiceInterface]
    public class PlayerData : Singleton<PlayerData>, ISerializationCallbackReceiver, IRaygunAddCustomData, ISaveListener, IAsyncService
    {
        /// <summary>
        /// Key of the serialized player object in the save file, also used as the key of the dump
        /// added to crash reports.
        /// </summary>
        private const string SAVE_KEY = "PlayerData";

        [SerializeField] private Currencies.Currencies currencies = new Currencies.Currencies();
        /// <summary>
        /// FormerlySerializedAs lets saves written under the old field name load into this field;
        /// the same applies to levelIndex.
        /// </summary>
        [SerializeField, FormerlySerializedAs("IsDay")] private bool isDay = true;
        
        [SerializeField] private Inventory inventory = new Inventory();
        [SerializeField] private HighScoreData highScoreData = new HighScoreData();

        /// <summary>
        /// Serialized record of unlocked Tamagotchis; IsLocked and GetUnlockedTamagotchi read the
        /// lookup dictionary built from it, not this list.
        /// </summary>
        [SerializeField, TweakableField] private List<UnlockedTamagotchi> unlockedTamagotchis = new List<UnlockedTamagotchi>();
        
        [SerializeField] private int tamagotchiRaisedCount;
        [SerializeField, TweakableField(TweakFlag.ReadOnly)] private TamagotchiID hintedTamagotchiID;
        /// <summary>
        /// Cached read-only wrapper over unlockedTamagotchis, created on first access of
        /// UnlockedTamagotchis; it wraps the live list, so later additions show through it.
        /// </summary>
        [NonSerialized] private IList<UnlockedTamagotchi> unlockedTamagotchisReadOnly;

        [SerializeField] private TownItemPlacement townItemPlacement = new TownItemPlacement();
        [SerializeField] private HouseItemPlacement houseItemPlacement = new HouseItemPlacement();
        [SerializeField] private MemorableMomentsCollectionData memorableMomentsCollectionData = new MemorableMomentsCollectionData();
        [SerializeField] private DailyChallengeData dailyChallengeData = new DailyChallengeData();
        [SerializeField] private AchievementsData achievementsData = new AchievementsData();
        /// <summary>
        /// Zero-based level index; the level shown to players is this value plus one.
        /// </summary>
        [SerializeField, FormerlySerializedAs("level"), TweakableField(TweakFlag.ReadOnly)] private int levelIndex;
        /// <summary>
        /// XP gathered toward the next level; LevelUp subtracts the requirement and carries over
        /// any surplus.
        /// </summary>
        [SerializeField, TweakableField(TweakFlag.ReadOnly)] private float xpInLevel;

        [SerializeField] private Settings settings = new Settings();
        [SerializeField] private PersistentTimer giftTimer;
        [SerializeField] private int subscriberGiftsToday;
        /// <summary>
        /// Local calendar day of the last subscriber gift; SubscriberGiftsToday resets the count
        /// when today differs from it.
        /// </summary>
        [SerializeField] private DateTime subscriberGiftDay;
        [SerializeField] private int evolutionHelpPopupShownCount;

        [SerializeField] private bool wasSubscribed;
        [SerializeField] private bool hasEverSubscribed;
        [SerializeField] private bool hasPaidOffAds;
        [SerializeField] private HashSet<string> productsPurchased = new HashSet<string>();
        /// <summary>
        /// Per product, the latest expiration accepted by SetSubscription; IsSubscriptionActive
        /// compares its date part against today.
        /// </summary>
        [SerializeField] private Dictionary<string, DateTime> subscriptionExpirations = new Dictionary<string, DateTime>();
        /// <summary>
        /// Per product, the identifier passed with the last accepted subscription, used to report
        /// whether it changed.
        /// </summary>
        [SerializeField] private Dictionary<string, string> subscriptionTokens = new Dictionary<string, string>();

        [SerializeField] private Gender gender;
        [SerializeField] private int birthYear;
        [SerializeField] private HashSet<CareerPath> completedCareers = new HashSet<CareerPath>();

        [SerializeField] private GameStats gameStats = new GameStats();
        [SerializeField, TweakableField(TweakFlag.ReadOnly)] private TimeSpan totalPlayDuration;
        [SerializeField, TweakableField(TweakFlag.ReadOnly)] private int totalNumberOfSessions;
        [SerializeField] private bool hasRatedApp;
        [SerializeField, TweakableField(TweakFlag.ReadOnly)] private DateTime firstTimeOpenedDateTime;
        /// <summary>
        /// Start of the current play-time window; not saved, and restarted on load, on resume and
        /// after each save.
        /// </summary>
        [NonSerialized] private DateTime gameOpenedDateTime;

        [SerializeField] private HashSet<EnumItem> purchasedUnlocks = new HashSet<EnumItem>();
        [SerializeField] private HashSet<EnumItem> itemsSeenUnlocked = new HashSet<EnumItem>();
        [SerializeField] private HashSet<TamagotchiID> evolutionHintsBought = new HashSet<TamagotchiID>();

        [SerializeField] private bool isStarterPackTimerStarted;
        [SerializeField] private bool isSubscriptionTimerStarted;
        [SerializeField] private DateTime starterPackFirstShowDateTime;
        [SerializeField] private DateTime subscriptionFirstShowDateTime;
        [SerializeField] private DateTime starterPackLastShowDateTime;
        [SerializeField] private DateTime subscriptionLastShowDateTime;

        [SerializeField] private int shownReleaseNotesVersion;
        [SerializeField, TweakableField] private bool skipIapValidation; 

        /// <summary>
        /// Per evolution phase, how many Tamagotchis were first unlocked by evolving into that
        /// phase; a missing phase reads as zero.
        /// </summary>
        [SerializeField] private Dictionary<EvolutionPhaseID, int> evolutionToCompleteCount = new Dictionary<EvolutionPhaseID, int>();

        /// <summary>
        /// ID lookup rebuilt from unlockedTamagotchis in OnAfterDeserialize and updated by
        /// UnlockTamagotchi; excluded from serialization.
        /// </summary>
        [NonSerialized] private readonly Dictionary<TamagotchiID, UnlockedTamagotchi> tamagotchiIdToUnlockedTamagotchi = new Dictionary<TamagotchiID, UnlockedTamagotchi>();
        /// <summary>
        /// Set by ReportReady, which runs only after the save data has been loaded the second time.
        /// </summary>
        private bool isServiceReady;

        public Currencies.Currencies Currencies => currencies;
        public bool IsDay => isDay;
        /// <summary>
        /// This and the other static shortcuts read through Instance, so the singleton must exist
        /// before they are used.
        /// </summary>
        public static Inventory Inventory => Instance.inventory;
        public static HighScoreData HighScores => Instance.highScoreData;
        public int TamagotchiRaisedCount => tamagotchiRaisedCount;
        public TamagotchiID HintedTamagotchiID => hintedTamagotchiID;
        public static TownItemPlacement TownItemPlacement => Instance.townItemPlacement;
        public static HouseItemPlacement HouseItemPlacement => Instance.houseItemPlacement;
        public static MemorableMomentsCollectionData MemorableMomentsCollectionData => Instance.memorableMomentsCollectionData;
        public static DailyChallengeData DailyChallengeData => Instance.dailyChallengeData;
        public static AchievementsData AchievementsData => Instance.achievementsData;
        public static Settings Settings => Instance.settings;
        public IList<UnlockedTamagotchi> UnlockedTamagotchis => unlockedTamagotchisReadOnly ?? (unlockedTamagotchisReadOnly = unlockedTamagotchis.AsReadOnly());
        public int DisplayLevel => levelIndex + 1;
        public int LevelIndex => levelIndex;
        /// <summary>
        /// Fraction of the bar filled. For example, 50 XP toward a next level needing 200 gives
        /// 0.25. It relies on NextPlayerLevelRecord being non-null.
        /// </summary>
        public float LevelXPProgress => xpInLevel / NextPlayerLevelRecord.XPRequired;
        public PersistentTimer GiftTimer => giftTimer;
        public DateTime SubscriberGiftDay => subscriberGiftDay;
        public int EvolutionHelpPopupShownCount => evolutionHelpPopupShownCount;
        public bool WasSubscribed => wasSubscribed;
        public bool IsOnboarding => Services.OnboardingService.IsOnboarding;
        public bool HasEverSubscribed => hasEverSubscribed;
        public bool HasPaidOffAds => hasPaidOffAds;
        public Gender Gender => gender;
        public int BirthYear => birthYear;
        public static GameStats GameStats => Instance.gameStats;
        /// <summary>
        /// Saved total plus the time since gameOpenedDateTime. For example, a saved 2 h with the
        /// window opened 15 min ago gives 2 h 15 min.
        /// </summary>
        public TimeSpan TotalPlayDuration => totalPlayDuration + (DateTime.UtcNow - gameOpenedDateTime);
        public int TotalNumberOfSessions => totalNumberOfSessions;
        public bool HasRatedApp => hasRatedApp;
        public DateTime FirstTimeOpenedDateTime => firstTimeOpenedDateTime;
        public bool IsStarterPackTimerStarted => isStarterPackTimerStarted;
        public bool IsSubscriptionTimerStarted => isSubscriptionTimerStarted;
        public DateTime StarterPackFirstShowDateTime => starterPackFirstShowDateTime;
        public DateTime SubscriptionFirstShowDateTime => subscriptionFirstShowDateTime;
        public DateTime StarterPackLastShowDateTime => starterPackLastShowDateTime;
        public DateTime SubscriptionLastShowDateTime => subscriptionLastShowDateTime;
        public int ShownReleaseNotesVersion => shownReleaseNotesVersion;
        /// <summary>
        /// Honored only in debug builds; in any other build this is false whatever the saved flag
        /// holds.
        /// </summary>
        public bool SkipIapValidation => Debug.isDebugBuild && skipIapValidation;
        /// <summary>
        /// A fresh copy of the lookup's keys, so callers can change the list without touching
        /// unlock state.
        /// </summary>
        public List<TamagotchiID> UnlockedTamagotchiIDs => new List<TamagotchiID>(tamagotchiIdToUnlockedTamagotchi.Keys);
        /// <summary>
        /// The last reachable index is two below the sheet's row count, so the row at index + 1
        /// still exists to supply the XP cap. For example, 10 rows make index 8 (display level 9)
        /// the maximum, capped by row 9.
        /// </summary>
        private static int MaxLevelIndex => PlayerLevelSheet.Instance.Count - 2;
        public bool IsOnMaxLevel => levelIndex == MaxLevelIndex;

        public bool IsReadyToLevel
        {
            get
            {
                // At max level the XP bar is capped rather than spent, so leveling is never
                // offered there.
                if (IsOnMaxLevel)
                    return false;
                
                return NextPlayerLevelRecord.XPRequired <= xpInLevel;
            }
        }

        /// <summary>
        /// Null when levelIndex + 1 is past the sheet; for any index at or below MaxLevelIndex a
        /// row exists.
        /// </summary>
        private PlayerLevelRecord NextPlayerLevelRecord
        {
            get
            {
                int nextIndex = levelIndex + 1;

                if (PlayerLevelSheet.Instance.Count <= nextIndex)
                    return null;

                return PlayerLevelSheet.Instance[nextIndex];
            }
        }

        bool IAsyncService.IsServiceReady => isServiceReady;

        public void PurchaseUnlock(EnumItem enumItem)
        {
            // A repeat purchase logs an error and leaves state unchanged.
            if (purchasedUnlocks.Contains(enumItem))
            {
                Debug.LogError("Tried to purchase an item unlock which was already unlocked!");
                return;
            }

            // Buying an unlock also records it as seen, so IsSeenUnlocked is true for every
            // purchased item.
            itemsSeenUnlocked.Add(enumItem);
            purchasedUnlocks.Add(enumItem);
        }

        public bool IsPurchaseUnlocked(EnumItem enumItem)
        {
            return purchasedUnlocks.Contains(enumItem);
        }
        
        public void BuyEvolutionHint(TamagotchiID tamagotchiID)
        {
            // A repeat purchase logs an error and leaves the set unchanged.
            if (IsEvolutionHintBought(tamagotchiID))
            {
                Debug.LogError("Tried to purchase an evolutionhint which was already bought!");
                return;
            }

            evolutionHintsBought.Add(tamagotchiID);
        }

        public bool IsEvolutionHintBought(TamagotchiID tamagotchiID)
        {
            return evolutionHintsBought.Contains(tamagotchiID);
        }


        protected override void OnCreated()
        {
            // Subscribed once at creation; the handlers keep the unlock state and the raised count
            // up to date.
            Events.Game.Evolution.OnEvolved += OnTamagotchiEvolved;
            Events.Game.Tamagotchi.OnSentToTown += OnTamagotchiSentToTown;
            
            // Loading must wait for the save service, so initialization runs as a routine rather
            // than inline.
            Routine.Start(WaitForSaveReady());
        }

        private IEnumerator WaitForSaveReady()
        {
            // Polls each frame until the service reference exists, since Initialize registers with
            // it and reads from it.
            while (!Services.References.SaveFileService.Exists)
                yield return null;

            Initialize();
            
            // Initialize has already loaded once. This second wait is for the service's ready
            // state, after which the data is loaded again before readiness is reported.
            while (!Services.References.SaveFileService.IsReady)
                yield return null;

            InitializeData();
            ReportReady();
        }


        private void InitializeData()
        {
            // The saved object is read through a local reference to this instance, which GetObject
            // takes by ref.
            PlayerData playerData = this;
            if (Services.SaveFileService.HasKey(SAVE_KEY))
            {
                Debug.Log("Found player data key");

                Services.SaveFileService.GetObject(SAVE_KEY, ref playerData);
                // Clamps right after loading, so a saved level above the sheet's current maximum
                // still leaves a valid next row.
                FixMaxPlayerLevel();
            }
            else
            {
                Debug.Log("Creating new player");
                // With no saved key, a new player gets a default gender, the system language and a
                // first-opened time.
                CreateNewPlayer();
                
                SetDefaultLanguageToSystemLanguage();
                firstTimeOpenedDateTime = DateTime.UtcNow;
            }
            
            Debug.Log("Created player data object");

            // Runs for new and loaded players alike, so these two Tamagotchis end up unlocked in
            // every state.
            if (IsLocked(TamagotchiID.InitialTamagotchi))
                UnlockTamagotchi(TamagotchiID.InitialTamagotchi);
                
            if (IsLocked(TamagotchiID.StarterTamagotchi))
                UnlockTamagotchi(TamagotchiID.StarterTamagotchi);

            // Starts the play-time window for this session.
            gameOpenedDateTime = DateTime.UtcNow;

            // Applies the language from settings, whether it was just loaded or just defaulted.
            Localization.ChangeLanguage((string)Settings.Language, false);
        }

        public void Initialize()
        {
            // Registering as a save listener first means OnBeforeSave writes this object on every
            // later save.
            Services.SaveFileService.AddSaveListener(this);
            InitializeData();
            
            // The sub-data objects are initialized after the load, so they start from the loaded
            // state.
            dailyChallengeData.Initialize();
            gameStats.Initialize();
            achievementsData.Initialize();

            // The instance is registered here, but it is reported ready only after the second load
            // in WaitForSaveReady.
            RegisterInstance(this);
        }

        private void ReportReady()
        {
            // The ready flag, the locator report and the pause hook are all set up at this point.
            isServiceReady = true;
            ServiceLocator.Instance.ReportInstanceReady<PlayerData>(this);
            ApplicationServices.OnApplicationPauseEvent += OnApplicationPause;
        }

        private void OnApplicationPause(bool paused)
        {
            // On resume the window restarts at now, so the time spent paused is not added to
            // TotalPlayDuration.
            if (!paused)
                gameOpenedDateTime = DateTime.UtcNow;
        }

        private static void SetDefaultLanguageToSystemLanguage()
        {
            // The name of the OS language enum is matched against the localization languages, with
            // "english" passed as the alternative.
            string systemLanguage = Application.systemLanguage.ToString();
            string selectedLanguage = LocalizationData.Instance.GetMatchingLanguage(systemLanguage, "english");
            Debug.LogFormat("System language = {0}, selected language {1}", systemLanguage, selectedLanguage);
            Settings.Language.Set(selectedLanguage);
        }

        private void FixMaxPlayerLevel()
        {
            // For example, a sheet of 10 rows and a saved index of 12 give index 8, with XP equal
            // to row 9's requirement, which is a full bar.
            if (levelIndex > MaxLevelIndex)
            {
                levelIndex = MaxLevelIndex;
                xpInLevel = NextPlayerLevelRecord.XPRequired;
            }
        }

        public void SendGameStartedEvent()
        {
            // Counts town goals that can be active now and are not complete; the count is sent as
            // the last event field.
            int goalsAvailable = 0;
            ReadOnlyCollection<TamaTownMemorableMoment> goals = MemorableMoments.GetMomentsOfType<TamaTownMemorableMoment>();
            for (int i = 0; i < goals.Count; i++)
            {
                TamaTownMemorableMoment goal = goals[i];
                if (goal.CanBeActiveNow && !goal.IsComplete)
                {
                    ++goalsAvailable;
                }
            }

            // Averages only the dirty and urgency stats.
            float averageStats = (StatType.Dirty.LastPauseValue + StatType.Urgency.LastPauseValue) / 2f;

            // The reward index is sent one-based.
            GameStartedEvent.Send(DailyChallengeData.HasGeneratedNewObjective, 
                DailyChallengeData.CurrentObjective.MinigameID.Name, 
                DailyChallengeData.CurrentObjective.MinigameAction.Name, 
                DailyChallengeData.CurrentObjective.RequiredCount,
                DailyChallengeData.CurrentObjective.CurrentCount,
                DailyChallengeData.CurrentRewardIndex+1,
                StatType.Dirty.LastPauseValue,
                StatType.Happiness.LastPauseValue,
                StatType.Hunger.LastPauseValue,
                averageStats,
                StatType.Sleepiness.LastPauseValue,
                StatType.Urgency.LastPauseValue,
                goalsAvailable);
        }
        
        private void CreateNewPlayer()
        {
            // A new player starts with Unknown gender, which SetGender also sends to analytics
            // before marking the save dirty.
            SetGender(Gender.Unknown);
        }
        

        private void OnTamagotchiSentToTown(TamagotchiID tamagotchiID)
        {
            // Every send to town counts as one raised Tamagotchi, whatever the ID.
            tamagotchiRaisedCount++;
        }
        
        private void OnTamagotchiEvolved(TamagotchiID from, TamagotchiID to)
        {
            // Only the first evolution into a form unlocks it and bumps its phase's count; later
            // evolutions into the same form change nothing.
            if (IsLocked(to))
            {
                UnlockTamagotchi(to);
                evolutionToCompleteCount[to.EvolutionPhaseID] = GetEvolutionCompleteCount(to.EvolutionPhaseID) + 1;
            }
        }

        public UnlockedTamagotchi UnlockTamagotchi(TamagotchiID tamagotchiID)
        {
            // The new-unlock event fires only when the ID is not yet in the lookup. The list entry
            // and lookup update happen on every call, and the lookup keeps the latest object.
            if (!tamagotchiIdToUnlockedTamagotchi.ContainsKey(tamagotchiID))
                Events.Game.Tamagotchi.OnNewUnlocked.Dispatch(tamagotchiID);
            
            var unlockedTamagotchi = new UnlockedTamagotchi(tamagotchiID);
            
            unlockedTamagotchis.Add(unlockedTamagotchi);
            tamagotchiIdToUnlockedTamagotchi[tamagotchiID] = unlockedTamagotchi;
            
            return unlockedTamagotchi;
        }

        public bool IsLocked(TamagotchiID tamagotchiID)
        {
            return !tamagotchiIdToUnlockedTamagotchi.ContainsKey(tamagotchiID);
        }

        public UnlockedTamagotchi GetUnlockedTamagotchi(TamagotchiID tamagotchiID)
        {
            if (!tamagotchiIdToUnlockedTamagotchi.TryGetValue(tamagotchiID, out var unlockedTamagotchi))
                return null;
            
            return unlockedTamagotchi;
        }

        /// <summary>
        /// Reads the list in order. A null phase returns every entry; otherwise only entries of
        /// that phase are returned.
        /// </summary>
        public List<TamagotchiID> GetUnlockedTamagotchiIDs(EvolutionPhaseID targetEvolutionPhaseID = null)
        {
            var unlockedTamagotchiIDs = new List<TamagotchiID>();

            for (int i = 0; i < unlockedTamagotchis.Count; i++)
            {
                var unlockedTamagotchi = unlockedTamagotchis[i];

                if (targetEvolutionPhaseID != null && unlockedTamagotchi.TamagotchiID.EvolutionPhaseID != targetEvolutionPhaseID)
                    continue;

                unlockedTamagotchiIDs.Add(unlockedTamagotchi.TamagotchiID);
            }

            return unlockedTamagotchiIDs;
        }

        public void SetIsDay(bool value)
        {
            isDay = value;
            // Unlike most setters here, this saves immediately instead of only marking the save
            // dirty.
            Services.SaveFileService.Save();
        }

        /// <summary>
        /// Counts list entries whose ID belongs to the adult phase.
        /// </summary>
        public int GetAdultTamagotchiUnlockedCount()
        {
            int count = 0;

            foreach (var unlockedTamagotchi in unlockedTamagotchis)
            {
                if (unlockedTamagotchi.TamagotchiID.EvolutionPhaseID == EvolutionPhaseID.Adult)
                    count++;
            }

            return count;
        }

        /// <summary>
        /// Nothing needs preparing before serialization, since the lookup is not serialized.
        /// </summary>
        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            // A save without the list yields null here, so an empty list is put in place before
            // the rebuild.
            if (unlockedTamagotchis == null)
                unlockedTamagotchis = new List<UnlockedTamagotchi>();

            for (int i = 0; i < unlockedTamagotchis.Count; i++)
            {
                var unlockedTamagotchi = unlockedTamagotchis[i];

                // Entries with no object or no ID stay in the list but are left out of the lookup;
                // a later duplicate ID replaces an earlier one.
                if (unlockedTamagotchi == null || unlockedTamagotchi.TamagotchiID == null)
                    continue;

                tamagotchiIdToUnlockedTamagotchi[unlockedTamagotchi.TamagotchiID] = unlockedTamagotchi;
            }
        }

        public void AddXP(float xpToAdd)
        {
            // This development setting turns off all XP gain, including gain from tweak actions.
            if (DevelopmentSettings.GainNoXp)
                return;
            
            xpInLevel += xpToAdd;
            // At max level XP is capped at the next row's requirement, so the bar fills but never
            // overflows; for example, 190 + 30 with a cap of 200 becomes 200. Below max, XP can
            // exceed the requirement until LevelUp is called.
            if (IsOnMaxLevel)
            {
                if (xpInLevel > NextPlayerLevelRecord.XPRequired)
                    xpInLevel = NextPlayerLevelRecord.XPRequired;
            }
            
            // Listeners receive the new total within the level, not the amount added.
            Events.Game.Player.OnXPAdded.Dispatch(xpInLevel);
            Services.SaveFileService.SetDirty();
        }

        public void LevelUp()
        {
            if (IsOnMaxLevel)
            {
                Debug.LogWarning("Tried to level, but already on max level");
                return;
            }

            if (NextPlayerLevelRecord == null)
            {
                Debug.LogError("Tried to level, but no next player record available");
                return;
            }
            
            // Surplus carries over: 250 XP against 200 needed leaves 50 at the next level. The Max
            // guard keeps the result at zero or above.
            xpInLevel -= NextPlayerLevelRecord.XPRequired;
            xpInLevel = Mathf.Max(0, xpInLevel);
            levelIndex++;
            
            Services.SaveFileService.SetDirty();
            // The save is marked dirty before the level-up event and the achievement event are
            // sent.
            Events.Game.Player.OnLevelUp.Dispatch(levelIndex);

            AchievementEvent.Send(AchievementEvent.AchievmentType.level_up, "Level " + DisplayLevel);
        }

        public void ResetGiftTimer()
        {
            // Replaces the timer with a new running one, using the interval from the sheet.
            giftTimer = new PersistentTimer(TimeSpan.FromHours(GeneralSheet.Gift.TimeBetweenGiftsInHours), InitialTimerState.Running);
            Services.SaveFileService.SetDirty();
        }

        public void SetPaidOffAds()
        {
            hasPaidOffAds = true;
            Services.SaveFileService.SetDirty();
        }

        public void SetEverSubscribed()
        {
            hasEverSubscribed = true;
            Services.SaveFileService.SetDirty();
        }

        /// <summary>
        /// Unlike SetWasSubscribed, this does not mark the save dirty.
        /// </summary>
        public void ResetWasSubscribed()
        {
            wasSubscribed = false;
        }

        public void SetWasSubscribed()
        {
            wasSubscribed = true;
            Services.SaveFileService.SetDirty();
        }

        public bool SetSubscription(string productId, DateTime endDate, string identifier)
        {
            bool replaced = false;

            // An update ending earlier than the stored expiration is ignored and returns false; an
            // equal date is accepted.
            if (subscriptionExpirations.ContainsKey(productId))
            {
                if (subscriptionExpirations[productId] > endDate)
                    return false;
            }

            if (subscriptionTokens.ContainsKey(productId))
            {
                // replaced is true only when a token was stored for the product and differs from
                // the new one. For example, stored "a" and new "b" return true, while a first-time
                // product returns false.
                replaced = subscriptionTokens[productId] != identifier;
            }

            subscriptionExpirations[productId] = endDate;
            subscriptionTokens[productId] = identifier;

            // Accepting a subscription sets both flags, and their setters mark the save dirty.
            if (!wasSubscribed)
                SetWasSubscribed();

            if (!HasEverSubscribed)
                SetEverSubscribed();

            return replaced;
        }

        public void SetProductPurchased(string productId)
        {
            // Only a product not already recorded marks the save dirty.
            if (!productsPurchased.Contains(productId))
            {
                productsPurchased.Add(productId);
                Services.SaveFileService.SetDirty();
            }
        }

        public bool IsProductPurchased(string productId)
        {
            return productsPurchased.Contains(productId);
        }

        public bool IsSubscriptionActive(string subscriptionId)
        {
            if (subscriptionExpirations.ContainsKey(subscriptionId))
            {
                // Compares calendar dates only, so an expiration dated today still counts as
                // active for the whole UTC day.
                return subscriptionExpirations[subscriptionId].Date >= DateTime.UtcNow.Date;
            }
            else
            {
                return false;
            }
        }

        public DateTime? GetSubscriptionExpiration(string subscriptionId)
        {
            if (subscriptionExpirations.ContainsKey(subscriptionId))
            {
                // Returns null when no subscription was recorded for that id.
                return subscriptionExpirations[subscriptionId];
            }
            return null;
        }

        public void SetGender(Gender gender)
        {
            this.gender = gender;
            // The gender is also sent to Unity Analytics each time it is set.
            UnityEngine.Analytics.Analytics.SetUserGender(gender);
            Services.SaveFileService.SetDirty();
        }

        public void SetMinLevelXPProgress(float progress)
        {
            // Only raises progress: if it is already at or past the target, nothing changes.
            if (LevelXPProgress >= progress)
                return;

            if (NextPlayerLevelRecord == null)
                return;

            // For example, a target of 0.5 with 200 needed and 50 held adds 50, giving 100; AddXP
            // may still cap or skip the gain.
            float neededAmount = NextPlayerLevelRecord.XPRequired * progress - xpInLevel;
            AddXP(neededAmount);
            Services.SaveFileService.SetDirty();
        }

        public void SetHasCareerCompleted(CareerPath careerPath)
        {
            // Does not mark the save dirty, so the change is written with the next save.
            completedCareers.Add(careerPath);
        }

        public bool HasCareerCompleted(CareerPath careerPath)
        {
            return completedCareers.Contains(careerPath);
        }

        void IRaygunAddCustomData.AddCustomData(Dictionary<string, string> customData)
        {
            // Adds the serialized player object to the crash report data under SAVE_KEY;
            // Dictionary.Add throws if that key is already present.
            customData.Add(SAVE_KEY, Services.SaveFileService.GetSerializedObject(this));
        }

        public bool IsSeenUnlocked(EnumItem enumItem)
        {
            return itemsSeenUnlocked.Contains(enumItem);
        }

        public void SetSeenUnlocked(EnumItem enumItem)
        {
            // Re-adding an item that is already seen changes nothing in the set, but still marks
            // the save dirty.
            itemsSeenUnlocked.Add(enumItem);
            Services.SaveFileService.SetDirty();
        }

        public void SetHasRatedApp(bool hasRatedApp)
        {
            this.hasRatedApp = hasRatedApp;
            Services.SaveFileService.SetDirty();
        }

        [TweakAction(Caption = "Reset")]
        private void ClearProgress()
        {
            // This debug reset removes the notification service, deletes every PlayerPrefs key and
            // quits the application.
            ServiceLocator.Instance.Remove<NotificationService>();
            PlayerPrefs.DeleteAll();
            Application.Quit();
        }

        [TweakAction]
        private void UnlockAllTamagotchi()
        {
            // Adds a list entry for each non-disabled ID not already in the list. Only the list is
            // touched; the lookup is built from it on the next deserialization.
            for (int i = 0; i < TamagotchiID.Values.Count; i++)
            {
                TamagotchiID tamagotchiID = TamagotchiID.Values[i];
                if (tamagotchiID.IsDisabled)
                    continue;
                
                if (!unlockedTamagotchis.Any(j => j.TamagotchiID == tamagotchiID))
                    unlockedTamagotchis.Add(new UnlockedTamagotchi(tamagotchiID));
            }
        }

        public void SetHintedTamagotchiID(TamagotchiID hintedTamagotchiID)
        {
            // Does not mark the save dirty.
            this.hintedTamagotchiID = hintedTamagotchiID;
        }

        [TweakAction]
        private void Add10XP()
        {
            AddXP(10f);
            Services.SaveFileService.SetDirty();
        }

        [TweakAction]
        private void Add100XP()
        {
            AddXP(100f);
            Services.SaveFileService.SetDirty();
        }

        [TweakAction]
        private void AddXPAboutToLevelUp()
        {
            // Brings XP to one below the requirement, clamped at zero. For example, 200 needed
            // with 30 held adds 169.
            float neededAmount = NextPlayerLevelRecord.XPRequired - xpInLevel;
            neededAmount--;
            neededAmount = Mathf.Max(0, neededAmount);
            AddXP(neededAmount);
            Services.SaveFileService.SetDirty();
        }

        [TweakAction]
        private void ClearPurchasedProducts()
        {
            // Clears purchased products, the ads flag and the expirations; the tokens and
            // subscription flags are left as they are.
            productsPurchased.Clear();
            hasPaidOffAds = false;
            subscriptionExpirations = new Dictionary<string, DateTime>();
        }

        [TweakAction]
        private void CheatLevelUp()
        {
            // Levels up and then drops any carried-over surplus.
            LevelUp();
            xpInLevel = 0;
        }

        [TweakAction]
        private void ResetReleaseNotesShown()
        {
            shownReleaseNotesVersion = 0;
            Services.SaveFileService.SetDirty();
        }

        void ISaveListener.OnBeforeSave()
        {
            // Folds the running window into the saved total and restarts it, so each stretch of
            // time is counted once across saves; then writes the whole object under SAVE_KEY.
            totalPlayDuration = TotalPlayDuration;
            gameOpenedDateTime = DateTime.UtcNow;
            Services.SaveFileService.SetObject(SAVE_KEY, this);
        }

        public void SetBirthYear(int birthYear)
        {
            this.birthYear = birthYear;
            Services.SaveFileService.SetDirty();
        }

        public void SetShownReleaseNotesVersion(int version)
        {
            // Only moves forward: an equal or lower version is ignored.
            if (version <= shownReleaseNotesVersion)
                return;

            shownReleaseNotesVersion = version;
            Services.SaveFileService.SetDirty();
        }

        public void SetStarterPackFirstShowDateTime()
        {
            // The first-show setters also raise the timer-started flags; none of these four show
            // setters marks the save dirty.
            isStarterPackTimerStarted = true;
            starterPackFirstShowDateTime = DateTime.UtcNow;
        }

        public void SetSubscriptionFirstShowDateTime()
        {
            isSubscriptionTimerStarted = true;
            subscriptionFirstShowDateTime = DateTime.UtcNow;
        }

        public void SetStarterPackLastShowDateTime()
        {
            starterPackLastShowDateTime = DateTime.UtcNow;
        }

        public void SetSubscriptionLastShowDateTime()
        {
            subscriptionLastShowDateTime = DateTime.UtcNow;
        }

        public void SubscriberGiftGranted()
        {
            // Uses local time, unlike the UTC times elsewhere. The stored count is incremented as
            // it is; the daily reset happens only in SubscriberGiftsToday.
            subscriberGiftsToday++;
            subscriberGiftDay = DateTime.Now;

            Services.SaveFileService.SetDirty();
        }

        public int SubscriberGiftsToday()
        {
            // For example, if the last gift was yesterday with a count of 2, this returns 0 today
            // and marks the save dirty.
            if (subscriberGiftDay.Date != DateTime.Now.Date)
            {
                subscriberGiftsToday = 0;
                Services.SaveFileService.SetDirty();
            }

            return subscriberGiftsToday;
        }

        public void AddEvolutionPopupShownCount()
        {
            evolutionHelpPopupShownCount++;
        }

        public int GetEvolutionCompleteCount(EvolutionPhaseID evolutionPhaseID)
        {
            // An absent phase returns 0.
            if (evolutionToCompleteCount.TryGetValue(evolutionPhaseID, out int count))
                return count;
            else
                return 0;
        }

        public void StartNewPlaySession()
        {
            // Does not mark the save dirty; the new count is written with the next save.
            totalNumberOfSessions++;
        }
    }
}
