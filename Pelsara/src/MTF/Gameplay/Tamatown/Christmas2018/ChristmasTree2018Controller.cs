/*
 * Runs a gift tree for a timed holiday event. It spawns one box per tree spot, plus a daily box
 * and a subscriber box at two fixed spots, and gates opening on a clock derived from a network
 * time fetch. When the window opens, LoadEnumerator resets state, reloads the save struct, fetches
 * time and then calls UpdateTree to bring each box's state and buttons in line with the saved
 * opened count and last-opened times. A tap goes through one of two callbacks, then shared time
 * checks, then a save, then the OpenGiftEnumerator coroutine, which holds the isOpeningGift lock
 * until it refreshes the tree again. The save struct, the time fields and that lock are shared by
 * nearly every method, and every time-gated query returns null or false until CheckTime has
 * succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Ads;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Audio;
using Pelsara.MTF.Gameplay.Tamatown.Christmas2018.Rewards;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.General;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Store;
using Pelsara.MTF.Timelines;
using Pelsara.MTF.Tools;
using Pelsara.MTF.UI.AdGiftBoxes;
using Pelsara.MTF.UI.Alert;
using Pelsara.MTF.UI.Christmas2018;
using Pelsara.MTF.UI.WindowManager;
using Pelsara.MTF.Visuals;
using UnityEngine;
using UnityEngine.Serialization;

namespace Pelsara.MTF.Gameplay.Tamatown.Christmas2018
{
    /// <summary>
    /// Scene singleton for the event tree. It is exposed to the tweak panel so the saved values
    /// below can be inspected at runtime.
    /// </summary>
    [TweakableClass("General")]
    public class ChristmasTree2018Controller : SingletonBehaviour<ChristmasTree2018Controller>
    {
        #region private variables

        /// <summary>
        /// Holds the in-memory copy of the event save. It has value semantics, so every field
        /// update writes straight into this struct, and nothing is persisted until SaveData copies
        /// it to the save service.
        /// </summary>
        private Christmas2018SaveData christmas2018SaveData;

        /// <summary>
        /// Tree spots in order: spot i holds gift number i + 1. Each spot is expected to contain
        /// exactly one ornament child, which stays hidden while the gift box sits on top of it.
        /// </summary>
        [Header("Spots and Locations")]
        [SerializeField]
        private Transform[] giftSpots;
        
        /// <summary>
        /// Parent for the subscriber box. DestroyGiftAndReferences clears every child of this spot
        /// when the box is replaced.
        /// </summary>
        [SerializeField]
        private Transform tamaClubGiftSpot;

        /// <summary>
        /// Parent for the daily box. Like the subscriber spot, all of its children are destroyed
        /// when the box is replaced.
        /// </summary>
        [SerializeField]
        private Transform dailyGiftSpot;

        [SerializeField]
        private Transform giftDropLocation;

        [Header("Prefabs")]
        [SerializeField]
        private GameObject giftboxRegularPrefab;

        [SerializeField]
        private GameObject giftboxSpecialPrefab;

        [SerializeField]
        private GameObject giftboxDailyPrefab;

        [SerializeField]
        private GameObject giftboxDailyOpenedPrefab;

        [SerializeField]
        private GameObject giftboxSubscriberPrefab;

        [SerializeField]
        private GameObject giftboxSubscriberOpenedPrefab;
        
        [Header("Button and Particles")]
        [SerializeField]
        private GameObject environmentButton;

        /// <summary>
        /// Shared environment button that the next tree gift and the daily box are bound to in
        /// UpdateTree. It is switched off again when the window hides.
        /// </summary>
        [SerializeField]
        private GameObject treeGiftEnvironmentButton;

        [SerializeField]
        [FormerlySerializedAs("particles")] 
        private GameObject tamatownParticles;

        [SerializeField]
        private GameObject treeLights;

        [SerializeField]
        private GameObject treeCompleteParticles;

        [SerializeField]
        private GameObject giftOpenParticles;

        [SerializeField]
        private VisualEffect poofParticles;

        [Header("Sequences")]
        [SerializeField]
        private SequenceController idleSequence;

        [SerializeField]
        [FormerlySerializedAs("TapSequence")]
        private SequenceController tapSequence;

        [SerializeField]
        [FormerlySerializedAs("CelebrateSequence")]
        private SequenceController celebrateSequence;

        [Header("Rewards")] 
        [SerializeField]
        private GiftRewards giftRewards;

        [Header("Audio")]
        [SerializeField]
        private MultipleAudioContextLibrary audioLibrary;

        /// <summary>
        /// The only sequence instance allowed to exist at a time. SetupAndPlaySequenceController
        /// destroys the old one before it creates the next.
        /// </summary>
        private SequenceController currentSequenceController;

        /// <summary>
        /// Handle for the wiggle-and-reject routine. StartErrorRoutine checks it so that error
        /// feedback never overlaps.
        /// </summary>
        private Routine playErrorRoutine;
        /// <summary>
        /// Lock flag that is true for the whole of OpenGiftEnumerator. It blocks further opens and
        /// makes UpdateTree do nothing while it is set.
        /// </summary>
        private bool isOpeningGift;

        /// <summary>
        /// Snapshot of the unopened tree gifts taken at startup. Gifts are removed from it as they
        /// are opened, and an empty list is what makes the daily box appear.
        /// </summary>
        private List<ChristmasGift2018> treeGifts;

        /// <summary>
        /// Every spawned box, including the reserved daily and subscriber boxes. UpdateTree and
        /// OnWindowHide walk this list.
        /// </summary>
        private List<ChristmasGift2018> gifts = new List<ChristmasGift2018>();

        private ChristmasGift2018 subscriberGift;
        private ChristmasGift2018 dailyGift;

        /// <summary>
        /// Gift number given to the daily and subscriber boxes. Tree gifts are numbered from 1, so
        /// 0 never clashes with them.
        /// </summary>
        private const int RESERVED_GIFT_NUMBER = 0;
        /// <summary>
        /// Set once a network fetch has been attempted, whether it succeeded or not. LoadEnumerator
        /// waits on it.
        /// </summary>
        private bool timeChecked;
        /// <summary>
        /// True only after a successful fetch while the event is still running. Every openability
        /// check depends on it.
        /// </summary>
        private bool timeValid;
        private bool adWatched;
        /// <summary>
        /// The network time together with the local UTC clock reading taken at the same moment.
        /// GetTimeNow projects the current time as the fetched time plus the local time elapsed
        /// since then.
        /// </summary>
        private DateTime receivedNetTime;
        private DateTime localTimeAtLastCheckTime;

        #endregion

        #region public accessors

        //These should be read only after they are spawned 
        public Transform TamaClubGiftSpot => tamaClubGiftSpot;
        public Transform DailyGiftSpot => dailyGiftSpot;
        public Transform GiftDropLocation => giftDropLocation;

        public VisualEffect PoofParticles => poofParticles;

        public MultipleAudioContextLibrary AudioLibrary => audioLibrary;

        public bool IsOpeningGift => isOpeningGift;

        /// <summary>
        /// Uses the projected network time, so it reads false whenever no valid fetch exists, not
        /// only after the end date.
        /// </summary>
        public bool IsEventOngoing
        {
            get
            {
                DateTime? timeNow = GetTimeNow();
                return timeNow.HasValue && timeNow.Value <  GeneralSheet.Christmas2018EndDate;
            }
        }

        /// <summary>
        /// Uses the device clock. It is used where no network time is available yet, for example
        /// during Awake.
        /// </summary>
        public bool IsEventOngoingLocal
        {
            get { return DateTime.UtcNow < GeneralSheet.Christmas2018EndDate; }
        }

        public int GiftsInTreeCount
        {
            get { return giftSpots.Length; }
        }

        /// <summary>
        /// The daily box appears only after every tree gift has been opened. It reads false before
        /// InitializeTree assigns treeGifts.
        /// </summary>
        private bool DailyGiftVisible
        {
            get { return treeGifts != null && treeGifts.Count == 0; }
        }

        #region status checks

        /// <summary>
        /// Tree gifts open strictly in order. With openedGiftCount = 3, only gift number 4 is
        /// openable next.
        /// </summary>
        private int NextAvailableGiftNumber => christmas2018SaveData.openedGiftCount + 1;

        #endregion

        #endregion

        #region MonoBehaviour functions

        /// <summary>
        /// LoadData must run before InitializeTree, because spawning reads the opened count and
        /// last-opened times from the loaded struct.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            WindowID.ChristmasTree2018.Window.OnShowEvent += OnWindowShow;
            WindowID.ChristmasTree2018.Window.OnHideEvent += OnWindowHide;

            LoadData();
            InitializeTree();

            ChristmasTree2018ControllerCheater.Initialize(this);
        }

        /// <summary>
        /// Detaches the window handlers so that a later show or hide does not call into a destroyed
        /// controller.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            WindowID.ChristmasTree2018.Window.OnShowEvent -= OnWindowShow;
            WindowID.ChristmasTree2018.Window.OnHideEvent -= OnWindowHide;
        }

        #endregion

        #region initialization

        /// <summary>
        /// First build of the tree using only the local clock, because no network time has been
        /// fetched yet. UpdateTree corrects the states later, once CheckTime succeeds.
        /// </summary>
        private void InitializeTree()
        {
            TrySpawnGiftsInTree();

            //add everything in gifts to treeGifts, so we have a leftover list in cases we don't
            treeGifts = gifts.GetRange(0, gifts.Count);

            if (DailyGiftVisible)
            {
                // Shows the ready daily box if a full day has passed on the local clock since the
                // last open, and the opened variant otherwise.
                GameObject dailyGiftPrefab = IsNextGiftAvailableLocal(GiftTypes.Daily) ? giftboxDailyPrefab : giftboxDailyOpenedPrefab;
                // When the opened count is exactly 12, the ready daily box is shown no matter what
                // the date check says.
                if (OpenedGiftCount == 12)
                {
                    dailyGiftPrefab = giftboxDailyPrefab;
                }

                SpawnOrReplaceReservedGift(ref dailyGift, dailyGiftPrefab, DailyGiftSpot);
            }

            // The lights come on when the event is over locally or when every tree gift is gone.
            if (IsEventOngoingLocal == false || DailyGiftVisible)
            {
                treeLights.SetActive(true);
            }

            GameObject subscriberGiftPrefab =
                IsNextGiftAvailableLocal(GiftTypes.Subscriber) ? giftboxSubscriberPrefab : giftboxSubscriberOpenedPrefab;

            SpawnOrReplaceReservedGift(ref subscriberGift, subscriberGiftPrefab, TamaClubGiftSpot);
        }

        /// <summary>
        /// Walks the spots in order. Gifts that are already opened, or any gift once the event has
        /// ended locally, only show their ornament; every other spot gets a fresh box.
        /// </summary>
        private void TrySpawnGiftsInTree()
        {
            for (int i = 0; i < GiftsInTreeCount; i++)
            {
                Transform spot = giftSpots[i];

                // A spot with more than one child only logs here; the first child is still treated
                // as the ornament.
                if (spot.childCount != 1)
                {
                    Debug.LogError($"Treespot {i} has too many children");
                }

                GameObject ornamentObj = spot.GetChild(0).gameObject;

                int index = i + 1; //gift number

                if (IsTreeGiftOpened(index) || IsEventOngoingLocal == false)
                {
                    //already opened or timed out, keep their ornaments in the tree
                    ornamentObj.SetActive(true);
                }
                else
                {
                    // Every fourth gift uses the special box. Gift 8 gives 8 % 4 == 0, so it is
                    // special; gift 7 is regular.
                    GameObject prefab = index % 4 != 0 ? giftboxRegularPrefab : giftboxSpecialPrefab;

                    // The box is instantiated as a child of the spot, next to the ornament, and
                    // registered in gifts with its tree number.
                    ChristmasGift2018 christmasGift = AddAndInitializeGift(Instantiate(prefab, spot), index);

                    christmasGift.SetOrnamentHandle(ornamentObj);
                    christmasGift.TreeOrnamentHandle.SetActive(false);

                    // Only the next gift in sequence gets the openable highlight at startup.
                    if (index == NextAvailableGiftNumber)
                    {
                        christmasGift.CreateOpenableEffect();
                    }
                }
            }
        }

        /// <summary>
        /// Brings every box into line with the saved state and the projected network time. It can
        /// be called repeatedly, and each box is only replaced when its opened state no longer
        /// matches.
        /// </summary>
        public void UpdateTree()
        {
            // While a gift is opening, the coroutine owns the tree. OpenGiftEnumerator calls this
            // method itself once it has cleared the lock.
            if (IsOpeningGift == true)
            {
                return;
            }

            if (timeValid)
            {
                //daily gift first
                //for this one, we need to know if the gift exists, and if it's the correct state
                //if not, we need to spawn the appropriate one (including where there is no existing gift)
                //otherwise, do nothing
                if (DailyGiftVisible)
                {
                    bool dailyGiftOpened = !IsNextGiftAvailable(GiftTypes.Daily);
                    //no daily gift, or it's not in the state we need
                    bool spawnNewDailyGift = dailyGift == null || dailyGift.IsOpened != dailyGiftOpened;

                    //do not update the daily gift box to ready if we already have 12 gifts
                    bool openedGiftCountTooHigh = dailyGift != null && !dailyGift.IsOpened 
                                                                    && OpenedGiftCount == 12;

                    if (spawnNewDailyGift && !openedGiftCountTooHigh)
                    {
                        if (dailyGift == null)
                        {
                            //new daily box arriving
                            AudioLibrary.poof2.PlaySound();
                            PoofParticles.SpawnOn(DailyGiftSpot);
                        }

                        // At count 12 the ready prefab is used even after a daily open. For
                        // example, count 12 with dailyGiftOpened true gives giftOpened false, so
                        // giftboxDailyPrefab is spawned.
                        bool giftOpened = dailyGiftOpened && OpenedGiftCount != 12;
                        GameObject dailyGiftPrefab = !giftOpened ? giftboxDailyPrefab : giftboxDailyOpenedPrefab;

                        SpawnOrReplaceReservedGift(ref dailyGift, dailyGiftPrefab, DailyGiftSpot);
                    }

                    treeLights.SetActive(true);
                }

                bool subscriberGiftOpened = !IsNextGiftAvailable(GiftTypes.Subscriber);
                // Replaces the subscriber box only when there is none or its opened state differs
                // from what the time check now reports.
                bool spawnNewSubscriberGift = subscriberGift == null || subscriberGift.IsOpened != subscriberGiftOpened;
                if (spawnNewSubscriberGift)
                {
                    GameObject subscriberGiftPrefab =
                        !subscriberGiftOpened ? giftboxSubscriberPrefab : giftboxSubscriberOpenedPrefab;

                    SpawnOrReplaceReservedGift(ref subscriberGift, subscriberGiftPrefab, TamaClubGiftSpot);

                    if (subscriberGiftOpened == false)
                    {
                        //new subscriber box arriving
                        PoofParticles.SpawnOn(TamaClubGiftSpot.parent);
                    }
                }
            }

            // The loop also covers the reserved boxes, so all three kinds get their buttons and
            // highlight refreshed.
            for (int index = 0; index < gifts.Count; index++)
            {
                ChristmasGift2018 gift = gifts[index];

                // Reserved boxes are excluded because 0 is never greater than a non-negative
                // opened count, so IsTreeGiftOpened(0) would report them as opened.
                if (gift.GiftNumber != RESERVED_GIFT_NUMBER && IsTreeGiftOpened(gift.GiftNumber))
                {
                    // An ornament that is still hidden for an opened gift means the gift was
                    // opened since the last refresh, so the arrival effect plays once. At count 12
                    // it does not play.
                    if (gift.TreeOrnamentHandle.activeInHierarchy == false && OpenedGiftCount != 12)
                    {
                        //new gift arriving
                        PoofParticles.SpawnOn(gift.TreeOrnamentHandle.transform);
                        AudioLibrary.poof2.PlaySound();
                    }

                    gift.TreeOrnamentHandle.SetActive(true);
                }

                if (timeValid)
                {
                    treeGiftEnvironmentButton.SetActive(true);

                    // Only the next tree gift in sequence and the daily box are also bound to the
                    // shared tree button. Every box still gets its own button below.
                    if (gift.GiftNumber == NextAvailableGiftNumber || gift.GiftType == GiftTypes.Daily)
                    {
                        gift.EnableGiftButton(treeGiftEnvironmentButton);
                    }

                    gift.EnableGiftButton();
                    gift.EnableOpenableEffect(IsGiftOpenable(gift));
                }
                else if (gift.GiftNumber != RESERVED_GIFT_NUMBER && IsEventOngoingLocal == false)
                {
                    StartCoroutine(gift.GiftRemoveEnumerator(null));
                    gift.TreeOrnamentHandle.SetActive(true);
                }
            }

            if (IsEventOngoingLocal == false)
            {
                treeLights.SetActive(true);
            }
        }

        #endregion

        #region opening gifts

        /// <summary>
        /// Unregisters the box, destroys every child of its spot and clears the caller's reference
        /// through ref. A null gift does nothing. It is only used on the reserved spots, which hold
        /// nothing but the box.
        /// </summary>
        private void DestroyGiftAndReferences(ref ChristmasGift2018 gift, Transform targetTransform)
        {
            if (gift != null)
            {
                if (gifts.Remove(gift) == false)
                {
                    Debug.LogError($"Unable to remove gift from list!");
                }

                if (targetTransform.childCount != 0)
                {
                    targetTransform.DestroyAllChildren();
                }
                else
                {
                    Debug.LogError($"{targetTransform} does not contain any children");
                }

                gift = null;
            }
        }

        /// <summary>
        /// Used for both reserved spots. The old box and its list entry are removed before the new
        /// prefab is spawned, so gifts never holds two boxes for the same spot.
        /// </summary>
        private void SpawnOrReplaceReservedGift(ref ChristmasGift2018 gift, GameObject giftPrefab, Transform targetTransform)
        {
            DestroyGiftAndReferences(ref gift, targetTransform);

            gift = AddAndInitializeGift(Instantiate(giftPrefab, targetTransform), RESERVED_GIFT_NUMBER);
            gift.CreateOpenableEffect();
        }
        #endregion

        #region gift requests

        /// <summary>
        /// Fetches the gift component through the sub-prefab's Instance. Subscriber boxes are wired
        /// to TryOpenGiftSubscriber and all others to TryOpenGiftDefault, so the prefab decides
        /// which flow a tap starts.
        /// </summary>
        private ChristmasGift2018 AddAndInitializeGift(GameObject giftObject, int giftNumber)
        {
            ChristmasGift2018 gift = giftObject.GetComponent<ChristmasGift2018SubPrefab>().Instance;
            bool isSubscriberGift = gift.GiftType == GiftTypes.Subscriber;

            if (isSubscriberGift)
            {
                gift.Initialize(giftNumber, TryOpenGiftSubscriber);
            }
            else
            {
                gift.Initialize(giftNumber, TryOpenGiftDefault);
            }

            // Registering the box here is what lets UpdateTree, OnWindowHide and
            // DestroyGiftAndReferences reach it.
            gifts.Add(gift);
            return gift;
        }

        #endregion

        #region status checks

        /// <summary>
        /// Because gifts open in order, the count alone tells which are opened. With a count of 5,
        /// gifts 1 to 5 are opened and gift 6 is not.
        /// </summary>
        private bool IsTreeGiftOpened(int giftNumber)
        {
            return giftNumber <= christmas2018SaveData.openedGiftCount;
        }

        /// <summary>
        /// Fetches network time and records it, together with the local clock reading taken at the
        /// same moment, then validates it against the save and the event end date.
        /// </summary>
        private void CheckTime()
        {
            if (timeValid)
            {
                // Skips the network request if a valid fetch happened under 3 seconds ago;
                // TimeSinceLastCheck returns null here if the local clock went backwards, and a
                // fresh fetch follows instead.
                TimeSpan? timeSinceLastCheck = TimeSinceLastCheck();
                // Skips the fetch if a valid one happened under 3 seconds ago.
                if (timeSinceLastCheck.HasValue && timeSinceLastCheck.Value.TotalSeconds < 3f)
                {
                    return;
                }
            }
            
            DateTime? receivedTime = ObtainInternetDateTime.GetNetworkTime();
            timeChecked = true;
            
            // timeChecked is already set at this point, so LoadEnumerator's wait still ends when
            // the fetch fails.
            if (receivedTime == null)
            {
                Debug.Log("Unable to obtain internet time, christmas tree will not be interactive");
                timeValid = false;
                return;
            }
            
            receivedNetTime = receivedTime.Value;
            localTimeAtLastCheckTime = DateTime.UtcNow;

            // If the fetched time is not later than a saved open time, both saved times are pulled
            // back to it. For example, a save at 12:00 and a fetch returning 11:00 resets both to
            // 11:00, so the next day boundary is computed from a time that is not ahead of the
            // server. The save is forced because timeValid is still false at this point.
            if (receivedNetTime <= christmas2018SaveData.lastOpenedTime
                || receivedNetTime <= christmas2018SaveData.lastOpenedTimeSubscriber)
            {
                //reset the time in case the user gets some weird time from a normal request
                christmas2018SaveData.lastOpenedTime = receivedNetTime;
                christmas2018SaveData.lastOpenedTimeSubscriber = receivedNetTime;
                Debug.LogError("Obtained time from internet is before last gift opened time, resetting the time");
                SaveData(true);
            }

            timeValid = true;
            // timeValid is set first because IsEventOngoing goes through GetTimeNow, which returns
            // null while timeValid is false.
            if (IsEventOngoing == false)
            {
                Debug.Log("Event has ended");
                timeValid = false;
            }
        }

        #endregion

        #region update the state

        /// <summary>
        /// Different from Awake, since Awake loads only once, and nothing ever refreshes it
        /// We may switch units at any given time
        /// </summary>
        /// <returns></returns>
        public IEnumerator LoadEnumerator()
        {
            tamatownParticles.SetActive(false);
            environmentButton.SetActive(false);
            // Clears the time state and the save struct before reloading, so nothing from a
            // previously active unit carries over.
            UnloadData();

            LoadData();
            CheckTime();

            // After UnloadData, timeValid is false, so CheckTime cannot take its early return and
            // sets timeChecked before it returns.
            yield return new WaitWhile(() => timeChecked == false);

            UpdateTree();
            SetupAndPlaySequenceController(idleSequence, null);
        }

        /// <summary>
        /// The callback checks time again and either refreshes the tree or reopens this alert, so
        /// it repeats until time becomes valid or the alert is dismissed without the callback.
        /// </summary>
        public void ShowNoInternetAlertIfTimeInvalid()
        {
            //timeValid is reset to false after the event ends, so don't do anything in that case
            if (timeValid == false && IsEventOngoingLocal)
            {
                AlertWindowTextButtons.Instance.ShowQuestion(
                                                             LocalizationKeys.Christmas2018TreeNoInternetTitle.Localized,
                                                             LocalizationKeys.Christmas2018TreeNoInternetMessage.Localized,
                                                             LocalizationKeys.ButtonRetry.Localized,
                                                             LocalizationKeys.ButtonClose.Localized,
                                                             () =>
                                                             {
                                                                 CheckTime();
                                                                 if (timeValid)
                                                                 {
                                                                     UpdateTree();
                                                                 }
                                                                 else
                                                                 {
                                                                     ShowNoInternetAlertIfTimeInvalid();
                                                                 }
                                                             });
            }
        }

        /// <summary>
        /// The same guard as the no-internet alert, but with a single close button and no retry.
        /// </summary>
        public void ShowGiftUnavailableAlertIfTimeInvalid()
        {
            //timeValid is reset to false after the event ends, so don't do anything in that case
            if (timeValid == false && IsEventOngoingLocal)
            {
                AlertWindowTextButtons.Instance.ShowMessage(
                                                            LocalizationKeys.Christmas2018GiftGiftNotAvailableTitle.Localized,
                                                            LocalizationKeys.Christmas2018GiftGiftNotAvailableMessage.Localized,
                                                            LocalizationKeys.ButtonClose.Localized);
            }
        }

        /// <summary>
        /// Only toggles the renderers under the active visual, so its objects and animation keep
        /// running while hidden.
        /// </summary>
        public void SetTamagotchiVisible(bool visible)
        {
            var tamagotchiRenderers = ActiveTamagotchiVisual.Instance.GetComponentsInChildren<Renderer>();

            foreach (var tamagotchiRenderer in tamagotchiRenderers)
            {
                tamagotchiRenderer.enabled = visible;
            }
        }

        /// <summary>
        /// Returns the first remaining tree gift, which has the lowest number because gifts spawn
        /// in spot order and leave the list as they open. Otherwise it returns the daily box, and
        /// null if neither exists.
        /// </summary>
        public Transform GetNextDailyGiftTransform()
        {
            if (treeGifts.Count > 0)
            {
                return treeGifts[0].transform;
            }

            if (dailyGift != null)
            {
                return dailyGift.transform;
            }

            return null;
        }

        #endregion
        
        #region time checks
        
        /// <summary>
        /// A gift is available only once its next open time has passed. Missing time counts as
        /// unavailable.
        /// </summary>
        private bool IsNextGiftAvailable(GiftTypes giftType)
        {
            TimeSpan? earliestOpenDate = TimeToNextGift(giftType);
            if (earliestOpenDate.HasValue == false)
            {
                return false;
            }

            return earliestOpenDate.Value.TotalMilliseconds < 0;
        }

        /// <summary>
        /// The next open time is midnight of the day after the last open, not 24 hours later. An
        /// open at 23:50 makes the next gift available 10 minutes later. A negative result means
        /// the gift is available now.
        /// </summary>
        public TimeSpan? TimeToNextGift(GiftTypes giftType)
        {
            if (timeChecked == false || timeValid == false)
            {
                return null;
            }
            
            bool subscriberGift = giftType == GiftTypes.Subscriber;
            
            DateTime lastTimeGiftWasOpened = subscriberGift
                                                 ? christmas2018SaveData.lastOpenedTimeSubscriber.Date
                                                 : christmas2018SaveData.lastOpenedTime.Date;
            DateTime nextOpenTime = lastTimeGiftWasOpened.AddDays(1);

            DateTime? currentTime = GetTimeNow(); 
            if (currentTime.HasValue == false)
            {
                return null;
            }

            return nextOpenTime - currentTime.Value;
        }

        /// <summary>
        /// Runs the same day-boundary calculation against the device clock. It is only used during
        /// InitializeTree, before any network time exists.
        /// </summary>
        private bool IsNextGiftAvailableLocal(GiftTypes giftType)
        {
            bool subscriberGift = giftType == GiftTypes.Subscriber;
            DateTime lastTimeGiftWasOpened = subscriberGift
                                                 ? christmas2018SaveData.lastOpenedTimeSubscriber.Date
                                                 : christmas2018SaveData.lastOpenedTime.Date;
            DateTime nextOpenTime = lastTimeGiftWasOpened.AddDays(1);
            return (nextOpenTime - DateTime.UtcNow).TotalMilliseconds < 0;
        }

        #endregion

        #region gift open

        /// <summary>
        /// Reserved boxes only need the time check for their own type. A tree gift also has to be
        /// the next number in sequence.
        /// </summary>
        private bool IsGiftOpenable(ChristmasGift2018 christmasGift)
        {
            return (christmasGift.GiftNumber == RESERVED_GIFT_NUMBER || christmasGift.GiftNumber == NextAvailableGiftNumber)
                   && IsNextGiftAvailable(christmasGift.GiftType);
        }

        /// <summary>
        /// CheckTime runs first so that the openability and timeValid checks below use a fresh
        /// fetch. The unavailable alert is shown before those checks, whenever time is invalid.
        /// </summary>
        private bool IsGiftOpenableSharedChecks(ChristmasGift2018 christmasGift)
        {
            if (IsOpeningGift)
            {
                Debug.Log("Unable to open box because already opening one");
                return false;
            }

            CheckTime();
            ShowGiftUnavailableAlertIfTimeInvalid();

            if (IsGiftOpenable(christmasGift) == false)
            {
                Debug.Log("Unable to open box because it's not availabe due to time or position");
                return false; //all false conditions log separately
            }

            if (timeValid == false)
            {
                Debug.Log("Unable to open box because time not valid");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handles both tree gifts and the daily box. Both write lastOpenedTime and increment
        /// openedGiftCount, so a daily open also raises the count used by the 12 checks.
        /// </summary>
        private void TryOpenGiftDefault(ChristmasGift2018 christmasGift)
        {
            if (IsGiftOpenableSharedChecks(christmasGift) == false)
            {
                StartErrorRoutine(christmasGift);
                return;
            }

            christmasGift.EnableOpenableEffect(false);
            bool isDaily = christmasGift.GiftType == GiftTypes.Daily;

            ChristmasGift2018RewardData rewardData = !isDaily
                                                         ? giftRewards.GetTreeReward(christmasGift.GiftNumber)
                                                         : giftRewards.GetRandomDaily();

            // The save is written before the animation starts, so the open is recorded even if the
            // opening sequence is interrupted.
            UpdateSaveFileDailyOpened();
            StartCoroutine(OpenGiftEnumerator(christmasGift, rewardData));

            if (isDaily == false)
            {
                // Only tree gifts leave treeGifts. Once the list is empty, DailyGiftVisible turns
                // true.
                treeGifts.Remove(christmasGift);
            }

            // The event name uses the count after the increment, so opening the first gift sends
            // "gift_1".
            Services.AnalyticsService.SendUiInteractionEvent("gift_" + OpenedGiftCount, false, false);
        }

        /// <summary>
        /// Handles the subscriber box. Players without a subscription see an ad prompt first. A
        /// rewarded ad sets adWatched, so the next pass through here skips the prompt and clears
        /// the flag.
        /// </summary>
        private void TryOpenGiftSubscriber(ChristmasGift2018 christmasGift)
        {
            if (IsGiftOpenableSharedChecks(christmasGift) == false)
            {
                StartErrorRoutine(christmasGift);
                return;
            }

            //No Ads if we're already subscribed
            if (adWatched == false && StoreItem.MySubscriptionForever.Subscribed == false)
            {
                Christmas2018SubscriberGift.Instance.Show(() =>
                                                    {
                                                        WatchAdReward(((ChristmasGift2018Subscriber)christmasGift).OnAdVideoRewarded);
                                                    });
                return;
            }

            if (adWatched)
            {
                adWatched = false;
            }

            christmasGift.EnableOpenableEffect(false);

            // Only the subscriber time is written here. The opened count stays unchanged, so
            // subscriber opens never move the tree sequence.
            UpdateSaveFileSubscriberOpened();

            StartCoroutine(OpenGiftEnumerator(christmasGift, giftRewards.GetRandomSubscriberReward()));
            
            Services.AnalyticsService.SendUiInteractionEvent("tamaclub", false, true);

        }

        /// <summary>
        /// Only a rewarded result sets adWatched and runs the callback. Error and Closed only log,
        /// and any other value throws.
        /// </summary>
        private void WatchAdReward(Action onRewardCallback)
        {
            AdGiftBoxUtility.WatchAdRewardVideo(AdGiftBoxInteractionTargets.free_gift_christmas_tree, RewardedVideoPlacementID.ChristmasGift, result =>
            {
                switch (result)
                {
                    case ShowAdResult.Error:
                        Debug.LogError("Ad error");
                        break;
                    case ShowAdResult.Closed:
                        Debug.Log("Ad closed");
                        break;
                    case ShowAdResult.Rewarded:
                        adWatched = true;
                        onRewardCallback();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(result), result, null);
                }
            });
        }

        /// <summary>
        /// Has a side effect: a local clock earlier than the recorded reading marks time invalid.
        /// After that, every later query returns null until CheckTime fetches again.
        /// </summary>
        private TimeSpan? TimeSinceLastCheck()
        {
            if (timeChecked == false || timeValid == false)
            {
                return null;
            }
            
            DateTime localTimeNow = DateTime.UtcNow;

            if (localTimeAtLastCheckTime > localTimeNow)
            {
                Debug.LogError("Localtime has gone backwards, invalidating");
                timeValid = false;
                return null;
            }

            TimeSpan timeSinceLastCheckTime = localTimeNow - localTimeAtLastCheckTime;
            
            return timeSinceLastCheckTime;
        }

        /// <summary>
        /// Returns a projected time based off of the last time we got  internet time
        /// Protects against hackers changing the time; as long as you don't change the time before you launch the 
        /// game
        /// </summary>
        /// <returns></returns>
        private DateTime? GetTimeNow()
        {
            // If the fetch returned 10:00:00 and the local clock has since advanced 90 seconds,
            // the projected time is 10:01:30.
            TimeSpan? timeSinceLastCheckTime = TimeSinceLastCheck();
            
            if (timeSinceLastCheckTime.HasValue == false)
            {
                return null;
            }

            return receivedNetTime + timeSinceLastCheckTime.Value;
        }

        /// <summary>
        /// GetTimeNow().Value throws InvalidOperationException when time is invalid. Callers rely
        /// on the shared checks having confirmed valid time just before.
        /// </summary>
        private void UpdateSaveFileDailyOpened()
        {
            christmas2018SaveData.lastOpenedTime = GetTimeNow().Value;
            christmas2018SaveData.openedGiftCount++;
            SaveData();
        }

        /// <summary>
        /// Only the subscriber timestamp changes. SaveData may still refuse to write if the stored
        /// copy is ahead.
        /// </summary>
        private void UpdateSaveFileSubscriberOpened()
        {
            christmas2018SaveData.lastOpenedTimeSubscriber = GetTimeNow().Value;
            SaveData();
        }

        /// <summary>
        /// Destroys the running sequence before it instantiates the next, so only one plays. A
        /// non-null animator is bound to the sequence's gift track.
        /// </summary>
        private void SetupAndPlaySequenceController(SequenceController prefab, Animator giftToBind)
        {
            if (currentSequenceController != null)
            {
                currentSequenceController.ClearAndDestroy();
            }

            currentSequenceController = prefab.InstantiateWithOverrides(transform);

            if (giftToBind != null)
            {
                currentSequenceController.GetComponent<ChristmasGift2018TrackBinder>().BindGiftToTrack(giftToBind);
            }
            
            currentSequenceController.Play();
        }
        
        /// <summary>
        /// Sets the lock, then runs placement, the tap sequence, the reward, removal, optional tree
        /// decoration and the return to idle, in that order. The lock is cleared just before the
        /// final refresh.
        /// </summary>
        private IEnumerator OpenGiftEnumerator(ChristmasGift2018 christmasGift, ChristmasGift2018RewardData rewardData)
        {
            isOpeningGift = true; //prevent other gifts from being pressed
            christmasGift.EnableOpenableEffect(false);

            AudioLibrary.positiveTap.PlaySound();

            yield return christmasGift.GiftPlacementEnumerator();

            //open up gift and close it
            SetupAndPlaySequenceController(tapSequence, christmasGift.giftboxAnimator); //bind

            // A fixed delay inside the tap sequence before the particles and sounds start. The
            // coroutine then waits for the sequence itself to finish.
            yield return new WaitForSeconds(2.9f);
            giftOpenParticles.SetActive(true);

            AudioLibrary.bling.PlaySound();
            AudioLibrary.confettiPop.PlaySound();

            yield return currentSequenceController.WaitFor();

            SetupAndPlaySequenceController(celebrateSequence, christmasGift.giftboxAnimator);

            yield return new WaitForSeconds(1.0f);

            yield return rewardData.GiveReward();
            
            // Tree gifts keep a null target, and only the daily and subscriber boxes pass their
            // spot to the removal routine.
            Transform targetTransform = null;
            
            switch (christmasGift.GiftType)
            {
                case GiftTypes.Daily:
                    targetTransform = DailyGiftSpot;
                    break;
                case GiftTypes.Subscriber:
                    targetTransform = TamaClubGiftSpot;
                    break;
            }
            
            AudioLibrary.showerhead.PlaySound();

            yield return christmasGift.GiftRemoveEnumerator(targetTransform);

            // The gift whose number equals the spot count is the last one in the tree.
            if (christmasGift.GiftNumber == GiftsInTreeCount)
            {
                //only play the sequence after removing the last gift so we don't have to section off
                yield return DecorateTreeEnumerator();
            }

            giftOpenParticles.SetActive(false);

            SetupAndPlaySequenceController(idleSequence, null);

            // The lock must be cleared first, because UpdateTree returns immediately while it is
            // set.
            isOpeningGift = false;
            UpdateTree();
        }

        /// <summary>
        /// Grows the lights from zero scale to full with a bounce over half a second, spawns the
        /// completion particles, waits for the tween, then holds for 2 more seconds.
        /// </summary>
        private IEnumerator DecorateTreeEnumerator()
        {
            treeLights.transform.localScale = Vector3.zero;
            treeLights.SetActive(true);
            Tweener scaleTween = treeLights.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);

            Instantiate(treeCompleteParticles, transform);
            AudioLibrary.treeComplete.PlaySound();

            yield return scaleTween.WaitForCompletion();

            yield return new WaitForSeconds(2f);
        }

        /// <summary>
        /// Runs the full reload and time check behind a loading overlay whenever the tree window
        /// opens.
        /// </summary>
        private void OnWindowShow(Window window)
        {
            LoadingOverlay.Instance.ShowLoadHide(LoadingOverlay.LoadVisual.Overlay, LoadEnumerator(), null);
        }

        /// <summary>
        /// Undoes the window state: it stops error feedback, destroys the current sequence,
        /// disables every box button and highlight, and restores the town particles and button that
        /// LoadEnumerator hid.
        /// </summary>
        private void OnWindowHide(Window window)
        {
            if (playErrorRoutine != null && playErrorRoutine.Running)
            {
                playErrorRoutine.Stop();
            }

            if (currentSequenceController != null)
            {
                currentSequenceController.ClearAndDestroy();
                currentSequenceController = null;
            }

            for (int i = 0; i < gifts.Count; i++)
            {
                gifts[i].DisableGiftButton();
                gifts[i].EnableOpenableEffect(false);
            }

            treeGiftEnvironmentButton.SetActive(false);
            tamatownParticles.SetActive(true); //it was already disabled in Load();

            environmentButton.SetActive(true);
        }

        /// <summary>
        /// Ignored while a gift is opening, and a new error routine starts only when none is
        /// running, so repeated taps do not stack wiggles.
        /// </summary>
        private void StartErrorRoutine(ChristmasGift2018 christmasGift)
        {
            if (IsOpeningGift)
            {
                return;
            }

            if (playErrorRoutine == null || playErrorRoutine.Ended)
            {
                playErrorRoutine = Routine.Start(PlayErrorEnumerator(christmasGift));
            }
        }

        /// <summary>
        /// The wiggle plays on the box and the current sequence is destroyed so the reject
        /// animation can play. After one second the idle sequence is recreated.
        /// </summary>
        private IEnumerator PlayErrorEnumerator(ChristmasGift2018 christmasGift)
        {
            christmasGift.PlayErrorWiggleTween();

            if (currentSequenceController != null)
            {
                currentSequenceController.ClearAndDestroy();
            }

            ActiveTamagotchiPosition.CurrentActive.Visual.TamagotchiBehaviour.Animator.Play(
                TamagotchiAnimatorStates.InteractionReject.StateName);

            yield return new WaitForSeconds(1f);
            SetupAndPlaySequenceController(idleSequence, null);
        }

        #endregion

        #region User Data Save

        /// <summary>
        /// The persisted shape: the tree progress count and one last-open timestamp per gift flow,
        /// stored under a single key.
        /// </summary>
        private struct Christmas2018SaveData
        {
            public const string SAVE_DATA_KEY = "Event/Christmas2018Data";

            public int openedGiftCount;
            public DateTime lastOpenedTime;
            public DateTime lastOpenedTimeSubscriber;
        }

        /// <summary>
        /// Reads the stored copy first and refuses the write, unless forced, when the stored copy
        /// is ahead in any field or time is invalid. For example, a stored count of 6 against an
        /// in-memory 5 blocks the save.
        /// </summary>
        private void SaveData(bool force = false)
        {
            Christmas2018SaveData localData = new Christmas2018SaveData();
            
            Services.SaveFileService.GetObject(Christmas2018SaveData.SAVE_DATA_KEY, ref localData);

            bool localDataIsMoreUpToDate = localData.lastOpenedTime > christmas2018SaveData.lastOpenedTime
                                           || localData.openedGiftCount > christmas2018SaveData.openedGiftCount
                                           || localData.lastOpenedTimeSubscriber >
                                           christmas2018SaveData.lastOpenedTimeSubscriber;
            
            if (force == false && (localDataIsMoreUpToDate || timeValid == false))
            {
                Debug.LogError("Local Data Invalid, not saving data");
                return;
            }

            Debug.Log("ChristmasTree2018 data saved");
            
            Services.SaveFileService.SetObject(Christmas2018SaveData.SAVE_DATA_KEY, christmas2018SaveData);
            Services.SaveFileService.SetDirty();
        }

        /// <summary>
        /// Loads into the field through ref, so what it holds afterwards is whatever GetObject
        /// writes for that key.
        /// </summary>
        private void LoadData()
        {
            Debug.Log("ChristmasTree2018 data loaded");
            Services.SaveFileService.GetObject(Christmas2018SaveData.SAVE_DATA_KEY, ref christmas2018SaveData);
        }

        /// <summary>
        /// Returns the time state and the save struct to their defaults. timeValid is false
        /// afterwards, so all time queries return null until the next CheckTime.
        /// </summary>
        private void UnloadData()
        {
            Debug.Log("ChristmasTree2018 data unloaded");

            timeChecked = false;
            timeValid = false;

            receivedNetTime = new DateTime();
            localTimeAtLastCheckTime = new DateTime();

            christmas2018SaveData = new Christmas2018SaveData();
        }

        #endregion

        #region Tweaks
        /// <summary>
        /// Read-only tweak-panel views of the save fields, for inspection at runtime.
        /// </summary>
        [TweakableField(TweakFlag.ReadOnly)]
        private string LastOpenedTime => christmas2018SaveData.lastOpenedTime.ToString();
        [TweakableField(TweakFlag.ReadOnly)]
        private int OpenedGiftCount => christmas2018SaveData.openedGiftCount;
        [TweakableField(TweakFlag.ReadOnly)]
        private string SubscriberLastOpened => christmas2018SaveData.lastOpenedTimeSubscriber.ToString();

        public DateTime GetLastOpenedTime()
        {
            return christmas2018SaveData.lastOpenedTime;
        }

        /// <summary>
        /// Writes the chosen timestamp and force-saves, so the stored-copy guard in SaveData does
        /// not apply.
        /// </summary>
        public void SetLastOpenedTime(DateTime newLastOpenedTime, GiftTypes giftType)
        {
            if (giftType == GiftTypes.Subscriber)
            {
                christmas2018SaveData.lastOpenedTimeSubscriber = newLastOpenedTime;
            }
            else
            {
                christmas2018SaveData.lastOpenedTime = newLastOpenedTime;
            }

            SaveData(true);
        }

        public int GetOpenedGiftCount()
        {
            return christmas2018SaveData.openedGiftCount;
        }

        /// <summary>
        /// Overwrites the progress count and force-saves. Tree states only change on the next
        /// UpdateTree or reload.
        /// </summary>
        public void SetOpenedGiftCount(int count)
        {
            christmas2018SaveData.openedGiftCount = count;
            SaveData(true);
        }
        #endregion
    }
}
