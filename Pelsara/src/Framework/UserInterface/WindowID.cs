/*
 * Gives each kind of UI window a serialized identity item that carries per-window settings, and
 * finds that window's live instance on demand. An instance asks the window service for its Window
 * the first time Window is read and keeps the result. The generic GetWindow and the obsolete
 * GetWindow both go through that same cache. Static properties resolve shared identity items from
 * the enum registry: each first fetches a collection by a fixed key and caches it in Values, then
 * fetches one item from it by its own key and caches that too. Three nested static classes repeat
 * this two-step pattern for other collections, each with its own caches.
 */
using Pelsara.Framework.Enums;
using UnityEngine;
using System;
using Pelsara.Framework.Core;
using Pelsara.MTF.Environments;

namespace Pelsara.Framework.UserInterface
{
    /// <summary>
    /// Derives from EnumItem, so an instance is one entry in a registry-held collection. The static
    /// properties below cast entries back to this type with an explicit cast, which throws
    /// InvalidCastException if an item of an incompatible type is stored under a key.
    /// </summary>
    public class WindowID : EnumItem
    {
        #region DATA
        // ##################################################
        [SerializeField]
        private bool canShowBannerInWindow;

        /// <summary>
        /// Unity serializes these private fields with the item, so their values come from stored
        /// data rather than code. Only read-only properties expose them, and nothing in this class
        /// writes them after loading.
        /// </summary>
        [SerializeField]
        private string analyticsID;

        /// <summary>
        /// Null unless set in the stored data. Environment returns it unchanged, so callers must
        /// handle null.
        /// </summary>
        [SerializeField]
        private EnvironmentScene environment = null;
        /// <summary>
        /// No lookup happens here, unlike Window below; the serialized reference is returned as is.
        /// </summary>
        public EnvironmentScene Environment { get { return environment; } }

        /// <summary>
        /// Defaults to false. AutoCloseOnEnvironmentSwitch only reports it; acting on it is left to
        /// whatever reads the property.
        /// </summary>
        [SerializeField]
        private bool autoCloseOnEnvironmentSwitch = false;
        #endregion


        #region PROPERTIES
        // ##################################################
        [NonSerialized]
        Pelsara.Framework.Core.ServiceLocator.ServiceReference<IWindowService> windowService;

        /// <summary>
        /// NonSerialized keeps the service reference above and this cache out of Unity's serialized
        /// data. Each loaded instance therefore starts with the cache empty and fills it on first
        /// use of Window.
        /// </summary>
        [NonSerialized]
        Window window;

        /// <summary>
        /// Plain accessors over the serialized fields; they do no lookup, validation or caching.
        /// </summary>
        public bool CanShowBannerInWindow { get { return canShowBannerInWindow; } }

        /// <summary>
        /// Returned exactly as stored, so it is null or empty if the field was never filled in.
        /// </summary>
        public string AnalyticsID { get { return analyticsID; } }

        public bool AutoCloseOnEnvironmentSwitch { get { return autoCloseOnEnvironmentSwitch; } }

        /// <summary>
        /// Resolves lazily. The first read asks the window service for the window registered under
        /// this id, and later reads return the cached object without calling the service.
        /// </summary>
        public Window Window
        {
            get
            {
                // A null result is not remembered as a miss, so while the service returns null
                // every read asks again. Nothing in this class clears the field, so the first
                // non-null window stays cached for the life of this instance.
                if (window == null)
                {
                    // Passes this id object itself as the lookup key, so the service decides which
                    // window matches. Reference is read only on a cache miss, so the service is
                    // not touched once a window is cached.
                    window = windowService.Reference.GetWindow(this);
                }

                // Can return null when the service has nothing for this id. Callers that
                // dereference the result must check it first.
                return window;
            }
        }
        #endregion

        /// <summary>
        /// The base id supplies no default layer. Subclasses may override this, and callers working
        /// through the base type must handle a null layer.
        /// </summary>
        public virtual WindowLayer DefaultWindowLayer { get { return null; } }

        #region DEPRECATED

        /// <summary>
        /// Kept for older callers. It returns the Window property, so it shares the same lazy
        /// lookup and cache, and calling it never causes a second service request.
        /// </summary>
        [Obsolete("Use property Window")]
        public Window GetWindow()
        {
            return Window;
        }
        #endregion

        #region GETTERS


        // ##################################################
        public WindowType GetWindow<WindowType>() where WindowType : Window
        {
            // Uses as, so a window of another type yields null instead of throwing. For example,
            // if this id's window is a different Window subclass than WindowType, this returns
            // null while Window still returns the object. It also returns null whenever Window
            // itself is null.
            return Window as WindowType;
        }
        #endregion

        #region GLOBAL WINDOW IDS

        /// <summary>
        /// Cache for the collection of shared window ids. It is static, so a single cache serves
        /// every WindowID and every static property below.
        /// </summary>
        static WindowIDs values = null;
        /// <summary>
        /// Fetched from EnumRegistry by a fixed key on first read. A null result is not cached, so
        /// a later read retries. A non-null result is cast to WindowIDs, which throws if the
        /// registry holds an incompatible type under that key.
        /// </summary>
        public static WindowIDs Values
        {
            get
            {
                if (values == null)
                {
                    values = (WindowIDs)EnumRegistry.GetEnum("e3ca43c49d685d1479ffa0aaac867a87");
                }

                // Every static id property reads this first, so the first of them to run may
                // trigger the registry fetch on behalf of all the others.
                return values;
            }
        }

        /// <summary>
        /// Each static id below pairs a private cache field with a property that fills it on first
        /// read. The fields start at null.
        /// </summary>
        static WindowID mainButtons;
        /// <summary>
        /// The Values != null guard means that while the registry cannot supply the collection, the
        /// property returns null without calling GetEnumItem. It tries again on the next read.
        /// </summary>
        public static WindowID MainButtons
        {
            get
            {
                // Short-circuit order matters here: the cache is checked first, so after the first
                // success Values is not read again for this id.
                if (mainButtons == null && Values != null)
                    mainButtons = (WindowID)Values.GetEnumItem("3614684117fc4524a941ebaa1f0176fd");

                // Returns the same shared instance to every caller. Its instance Window cache is
                // therefore also shared, so the window service is asked at most once per id, as
                // long as it returns a window.
                return mainButtons;
            }
        }

        static WindowID currency;
        /// <summary>
        /// GetEnumItem is called with this property's own key. If it returns null, casting null
        /// gives null, the field stays empty, and the lookup repeats on every read.
        /// </summary>
        public static WindowID Currency
        {
            get
            {
                if (currency == null && Values != null)
                    currency = (WindowID)Values.GetEnumItem("5ad606e0dd6fcfd4abd3f6b85c1d4a69");

                // Independent of the other ids: resolving this one neither resolves nor caches any
                // other item.
                return currency;
            }
        }

        static WindowID evolution;
        /// <summary>
        /// The cast is an explicit reference cast, so an item of the wrong type under this key
        /// throws InvalidCastException on first read instead of returning null.
        /// </summary>
        public static WindowID Evolution
        {
            get
            {
                if (evolution == null && Values != null)
                    evolution = (WindowID)Values.GetEnumItem("4b137230742b8f34d95d88758ef45f67");

                // After a successful read, this is a plain field return with no registry or
                // collection access.
                return evolution;
            }
        }

        static WindowID floater;
        /// <summary>
        /// Same lazy pattern; reading it may be the call that first fetches Values if no other id
        /// has been read yet.
        /// </summary>
        public static WindowID Floater
        {
            get
            {
                if (floater == null && Values != null)
                    floater = (WindowID)Values.GetEnumItem("f72c9d9de68d4db48bbb428000012049");

                // Null here means either that the collection is not yet available or that the item
                // lookup returned null. The property does not tell these cases apart.
                return floater;
            }
        }

        static WindowID sendToTamatown;
        /// <summary>
        /// Resolved by key from the shared collection, not by the property name. Renaming this
        /// property does not change which item it returns.
        /// </summary>
        public static WindowID SendToTamatown
        {
            get
            {
                if (sendToTamatown == null && Values != null)
                    sendToTamatown = (WindowID)Values.GetEnumItem("c87f5918f94dac1498fef95f711440f6");

                // The returned item's serialized settings, such as AnalyticsID, come from the
                // stored asset data.
                return sendToTamatown;
            }
        }

        static WindowID thinkingBubbleOverlay;
        /// <summary>
        /// Same two-step lookup: first the collection from the registry, then this item from the
        /// collection by its own key.
        /// </summary>
        public static WindowID ThinkingBubbleOverlay
        {
            get
            {
                if (thinkingBubbleOverlay == null && Values != null)
                    thinkingBubbleOverlay = (WindowID)Values.GetEnumItem("79ee8906edc928c4c9f6f6159403288d");

                return thinkingBubbleOverlay;
            }
        }

        static WindowID eggOpening;
        /// <summary>
        /// Cached in a static field, so the value persists across every WindowID instance.
        /// </summary>
        public static WindowID EggOpening
        {
            get
            {
                if (eggOpening == null && Values != null)
                    eggOpening = (WindowID)Values.GetEnumItem("7e4085e55aa334240a145587ee526a71");

                return eggOpening;
            }
        }

        static WindowID fullScreenFade;
        /// <summary>
        /// Null until both lookups succeed. Callers using its Window should check for null first.
        /// </summary>
        public static WindowID FullScreenFade
        {
            get
            {
                if (fullScreenFade == null && Values != null)
                    fullScreenFade = (WindowID)Values.GetEnumItem("2d400557ba126ee458a19f3060d400b3");

                return fullScreenFade;
            }
        }

        static WindowID takePhoto;
        /// <summary>
        /// Same pattern; the first non-null item returned is kept and never re-fetched.
        /// </summary>
        public static WindowID TakePhoto
        {
            get
            {
                if (takePhoto == null && Values != null)
                    takePhoto = (WindowID)Values.GetEnumItem("0ef9ae436341cd445ba882b2303ec020");

                return takePhoto;
            }
        }

        static WindowID bathing;
        /// <summary>
        /// Another shared id resolved from the same collection as the properties above.
        /// </summary>
        public static WindowID Bathing
        {
            get
            {
                if (bathing == null && Values != null)
                    bathing = (WindowID)Values.GetEnumItem("cd8efd49307f62947a0451b7febae88f");

                return bathing;
            }
        }

        static WindowID toilet;
        /// <summary>
        /// Same lazy lookup. Reading it before the registry is ready returns null harmlessly and
        /// retries later.
        /// </summary>
        public static WindowID Toilet
        {
            get
            {
                if (toilet == null && Values != null)
                    toilet = (WindowID)Values.GetEnumItem("adda7bad38930b44a8f19e91844b0dca");

                return toilet;
            }
        }

        static WindowID newPhoto;
        /// <summary>
        /// Each property owns a separate cache field, so the properties never overwrite one
        /// another's results.
        /// </summary>
        public static WindowID NewPhoto
        {
            get
            {
                if (newPhoto == null && Values != null)
                    newPhoto = (WindowID)Values.GetEnumItem("778ff163f449d2b408f0e1d14b18e2d9");

                return newPhoto;
            }
        }

        static WindowID replacePhoto;
        /// <summary>
        /// Same two-step resolution and caching as the ids above.
        /// </summary>
        public static WindowID ReplacePhoto
        {
            get
            {
                if (replacePhoto == null && Values != null)
                    replacePhoto = (WindowID)Values.GetEnumItem("cc80cfac02b6c704eb12b9ecfec803f3");

                return replacePhoto;
            }
        }

        static WindowID arcade;
        /// <summary>
        /// Lazily resolved item; the explicit cast throws if the stored item is not a WindowID.
        /// </summary>
        public static WindowID Arcade
        {
            get
            {
                if (arcade == null && Values != null)
                    arcade = (WindowID)Values.GetEnumItem("038784bec8b6ab649abf2b6bd473dd65");

                return arcade;
            }
        }

        static WindowID handOverlay;
        /// <summary>
        /// Same pattern. No work is done until the property is first read.
        /// </summary>
        public static WindowID HandOverlay
        {
            get
            {
                if (handOverlay == null && Values != null)
                    handOverlay = (WindowID)Values.GetEnumItem("e1e1fe729fd279440b471834e5acf310");

                return handOverlay;
            }
        }

        static WindowID levelMap;
        /// <summary>
        /// Same lazy, cached lookup from the shared collection.
        /// </summary>
        public static WindowID LevelMap
        {
            get
            {
                if (levelMap == null && Values != null)
                    levelMap = (WindowID)Values.GetEnumItem("e97fe68a6fa161f45ad952394402e85d");

                return levelMap;
            }
        }

        static WindowID aRSetup;
        /// <summary>
        /// The field name keeps the property name with only its first letter lowered, so the cache
        /// field here is aRSetup.
        /// </summary>
        public static WindowID ARSetup
        {
            get
            {
                if (aRSetup == null && Values != null)
                    aRSetup = (WindowID)Values.GetEnumItem("9a2d211c92ecbe843ad15ef24609babd");

                return aRSetup;
            }
        }

        static WindowID experienceMeter;
        /// <summary>
        /// Resolved once, then served from the static field.
        /// </summary>
        public static WindowID ExperienceMeter
        {
            get
            {
                if (experienceMeter == null && Values != null)
                    experienceMeter = (WindowID)Values.GetEnumItem("d19e14b86e0f8d147b17f12aa9571b71");

                return experienceMeter;
            }
        }

        static WindowID photoAlbumButton;
        /// <summary>
        /// Same pattern as the ids above.
        /// </summary>
        public static WindowID PhotoAlbumButton
        {
            get
            {
                if (photoAlbumButton == null && Values != null)
                    photoAlbumButton = (WindowID)Values.GetEnumItem("63ce5341e88e07347a253ddc3901828a");

                return photoAlbumButton;
            }
        }

        static WindowID defaultBackButton;
        /// <summary>
        /// Same lazy lookup by this property's own key.
        /// </summary>
        public static WindowID DefaultBackButton
        {
            get
            {
                if (defaultBackButton == null && Values != null)
                    defaultBackButton = (WindowID)Values.GetEnumItem("53331734e7e21fc4eb56ccbff56233c4");

                return defaultBackButton;
            }
        }

        static WindowID minigameScore;
        /// <summary>
        /// Cached after the first non-null result.
        /// </summary>
        public static WindowID MinigameScore
        {
            get
            {
                if (minigameScore == null && Values != null)
                    minigameScore = (WindowID)Values.GetEnumItem("ddd037b0b30972d4b94b9b4fad239503");

                return minigameScore;
            }
        }

        static WindowID careers;
        /// <summary>
        /// Same two-step lookup; a null collection short-circuits before any item lookup.
        /// </summary>
        public static WindowID Careers
        {
            get
            {
                if (careers == null && Values != null)
                    careers = (WindowID)Values.GetEnumItem("a9c1e916b26bb1b4696ec89f742e1d15");

                return careers;
            }
        }

        static WindowID alertIconButtons;
        /// <summary>
        /// Same pattern; a null item result is retried on every read.
        /// </summary>
        public static WindowID AlertIconButtons
        {
            get
            {
                if (alertIconButtons == null && Values != null)
                    alertIconButtons = (WindowID)Values.GetEnumItem("8e298b91dbd927b4ba64db57bea08433");

                return alertIconButtons;
            }
        }

        static WindowID evolutionTree;
        /// <summary>
        /// Shares the collection with the other ids but keeps its own cache.
        /// </summary>
        public static WindowID EvolutionTree
        {
            get
            {
                if (evolutionTree == null && Values != null)
                    evolutionTree = (WindowID)Values.GetEnumItem("eea7d44b7ef8ec64ba2bd398dc3c3e6a");

                return evolutionTree;
            }
        }

        static WindowID photoAlbumPages;
        /// <summary>
        /// Same lazy, cached resolution.
        /// </summary>
        public static WindowID PhotoAlbumPages
        {
            get
            {
                if (photoAlbumPages == null && Values != null)
                    photoAlbumPages = (WindowID)Values.GetEnumItem("c50d59d00b014b549ad0d3117fbb9ed5");

                return photoAlbumPages;
            }
        }

        static WindowID albumMoment;
        public static WindowID AlbumMoment
        {
            get
            {
                if (albumMoment == null && Values != null)
                    albumMoment = (WindowID)Values.GetEnumItem("f84d7efeb141b874daf606ebbf13e913");

                return albumMoment;
            }
        }

        static WindowID watchAdDialog;
        /// <summary>
        /// Same pattern as the ids above.
        /// </summary>
        public static WindowID WatchAdDialog
        {
            get
            {
                if (watchAdDialog == null && Values != null)
                    watchAdDialog = (WindowID)Values.GetEnumItem("8c03cacc10743b6479691b371390a8d1");

                return watchAdDialog;
            }
        }

        static WindowID adGiftBox;
        /// <summary>
        /// Same lazy lookup; other ad gift box ids further down resolve separately under their own
        /// keys.
        /// </summary>
        public static WindowID AdGiftBox
        {
            get
            {
                if (adGiftBox == null && Values != null)
                    adGiftBox = (WindowID)Values.GetEnumItem("f246fd3c82f012e47956c8366d479226");

                return adGiftBox;
            }
        }

        static WindowID reward;
        /// <summary>
        /// Cached per property after the first non-null result.
        /// </summary>
        public static WindowID Reward
        {
            get
            {
                if (reward == null && Values != null)
                    reward = (WindowID)Values.GetEnumItem("465df6027b19b494b86bd8b4bed22802");

                return reward;
            }
        }

        static WindowID evolutionButton;
        public static WindowID EvolutionButton
        {
            get
            {
                if (evolutionButton == null && Values != null)
                    evolutionButton = (WindowID)Values.GetEnumItem("a668f5380c99b144889f56a51942c9fb");

                return evolutionButton;
            }
        }

        static WindowID tamagotchiSelection;
        /// <summary>
        /// Same two-step resolution from the shared collection.
        /// </summary>
        public static WindowID TamagotchiSelection
        {
            get
            {
                if (tamagotchiSelection == null && Values != null)
                    tamagotchiSelection = (WindowID)Values.GetEnumItem("707c003e57150bb4a8d0e235096ab876");

                return tamagotchiSelection;
            }
        }

        static WindowID townItemShop;
        /// <summary>
        /// Same pattern; the cache field is private and read only through this property.
        /// </summary>
        public static WindowID TownItemShop
        {
            get
            {
                if (townItemShop == null && Values != null)
                    townItemShop = (WindowID)Values.GetEnumItem("f06d61eedec6bcc459e11a949d64573c");

                return townItemShop;
            }
        }

        static WindowID selectGender;
        /// <summary>
        /// Same lazy lookup by key.
        /// </summary>
        public static WindowID SelectGender
        {
            get
            {
                if (selectGender == null && Values != null)
                    selectGender = (WindowID)Values.GetEnumItem("eae5e8224b52ff74780b0d8c9c4a5534");

                return selectGender;
            }
        }

        static WindowID welcomeToTamatown;
        public static WindowID WelcomeToTamatown
        {
            get
            {
                if (welcomeToTamatown == null && Values != null)
                    welcomeToTamatown = (WindowID)Values.GetEnumItem("44fe251a8a2a8e74d9e9a46126cd291c");

                return welcomeToTamatown;
            }
        }

        static WindowID speechBubbleOverlay;
        /// <summary>
        /// Same pattern; the next property is a separate id with its own key and cache.
        /// </summary>
        public static WindowID SpeechBubbleOverlay
        {
            get
            {
                if (speechBubbleOverlay == null && Values != null)
                    speechBubbleOverlay = (WindowID)Values.GetEnumItem("e21e179a4fd3e934dba13eee3ed8dbf4");

                return speechBubbleOverlay;
            }
        }

        static WindowID speechDialogOverlay;
        public static WindowID SpeechDialogOverlay
        {
            get
            {
                if (speechDialogOverlay == null && Values != null)
                    speechDialogOverlay = (WindowID)Values.GetEnumItem("ac56226be3deac148a94cb841cd1f87a");

                return speechDialogOverlay;
            }
        }

        static WindowID settings;
        /// <summary>
        /// Same lazy, cached lookup.
        /// </summary>
        public static WindowID Settings
        {
            get
            {
                if (settings == null && Values != null)
                    settings = (WindowID)Values.GetEnumItem("ef1e4671ebeb4c34293e4e592322c77a");

                return settings;
            }
        }

        static WindowID manualItemUnlock;
        public static WindowID ManualItemUnlock
        {
            get
            {
                if (manualItemUnlock == null && Values != null)
                    manualItemUnlock = (WindowID)Values.GetEnumItem("6257b585c638e034b850608be7e5844b");

                return manualItemUnlock;
            }
        }

        static WindowID convertCoins;
        /// <summary>
        /// Same pattern as above.
        /// </summary>
        public static WindowID ConvertCoins
        {
            get
            {
                if (convertCoins == null && Values != null)
                    convertCoins = (WindowID)Values.GetEnumItem("9614027aa576f4e438cbdff794dc0128");

                return convertCoins;
            }
        }

        static WindowID tamatownCareerCeremony;
        public static WindowID TamatownCareerCeremony
        {
            get
            {
                if (tamatownCareerCeremony == null && Values != null)
                    tamatownCareerCeremony = (WindowID)Values.GetEnumItem("0725f4733398f66419e05f8559464998");

                return tamatownCareerCeremony;
            }
        }

        static WindowID matchThreeHelp;
        /// <summary>
        /// Same two-step lookup; null is returned until both steps succeed.
        /// </summary>
        public static WindowID MatchThreeHelp
        {
            get
            {
                if (matchThreeHelp == null && Values != null)
                    matchThreeHelp = (WindowID)Values.GetEnumItem("d51543bfafb17124889ff5fe92567653");

                return matchThreeHelp;
            }
        }

        static WindowID levelNodePopup;
        public static WindowID LevelNodePopup
        {
            get
            {
                if (levelNodePopup == null && Values != null)
                    levelNodePopup = (WindowID)Values.GetEnumItem("7cf02a03dea83794b8c3f51186489e78");

                return levelNodePopup;
            }
        }

        static WindowID tamagotchiInfo;
        /// <summary>
        /// Same lazy lookup by this property's key.
        /// </summary>
        public static WindowID TamagotchiInfo
        {
            get
            {
                if (tamagotchiInfo == null && Values != null)
                    tamagotchiInfo = (WindowID)Values.GetEnumItem("f630d17050ddef54fb960ceed81683a6");

                return tamagotchiInfo;
            }
        }

        static WindowID leaderboard;
        public static WindowID Leaderboard
        {
            get
            {
                if (leaderboard == null && Values != null)
                    leaderboard = (WindowID)Values.GetEnumItem("4966c83d90bc4234ead3cfb65c9c92ed");

                return leaderboard;
            }
        }

        static WindowID termsOfService;
        /// <summary>
        /// Same pattern as the ids above.
        /// </summary>
        public static WindowID TermsOfService
        {
            get
            {
                if (termsOfService == null && Values != null)
                    termsOfService = (WindowID)Values.GetEnumItem("ec5fe91d0384f5946a96fae16461f279");

                return termsOfService;
            }
        }

        static WindowID credits;
        public static WindowID Credits
        {
            get
            {
                if (credits == null && Values != null)
                    credits = (WindowID)Values.GetEnumItem("a2368259b19e93643ac9e7295e9eb6c3");

                return credits;
            }
        }

        static WindowID waitForTap;
        /// <summary>
        /// Same lazy, cached resolution.
        /// </summary>
        public static WindowID WaitForTap
        {
            get
            {
                if (waitForTap == null && Values != null)
                    waitForTap = (WindowID)Values.GetEnumItem("d84219285721e9e4289e6c49a41abef2");

                return waitForTap;
            }
        }

        static WindowID notEnoughDiamonds;
        public static WindowID NotEnoughDiamonds
        {
            get
            {
                if (notEnoughDiamonds == null && Values != null)
                    notEnoughDiamonds = (WindowID)Values.GetEnumItem("7908e95bdbd7229499ce6dae9d4d34cc");

                return notEnoughDiamonds;
            }
        }

        static WindowID startupCareerProgressOverlay;
        /// <summary>
        /// Same pattern; the two overlay ids that follow resolve under their own separate keys.
        /// </summary>
        public static WindowID StartupCareerProgressOverlay
        {
            get
            {
                if (startupCareerProgressOverlay == null && Values != null)
                    startupCareerProgressOverlay = (WindowID)Values.GetEnumItem("e0050924ca1595f449e19d456cdd0d17");

                return startupCareerProgressOverlay;
            }
        }

        static WindowID careerObjectiveProgressOverlay;
        public static WindowID CareerObjectiveProgressOverlay
        {
            get
            {
                if (careerObjectiveProgressOverlay == null && Values != null)
                    careerObjectiveProgressOverlay = (WindowID)Values.GetEnumItem("d7b49132482a3ee48a39cde8ad6f9102");

                return careerObjectiveProgressOverlay;
            }
        }

        static WindowID startupDailyChallengeProgressOverlay;
        public static WindowID StartupDailyChallengeProgressOverlay
        {
            get
            {
                if (startupDailyChallengeProgressOverlay == null && Values != null)
                    startupDailyChallengeProgressOverlay = (WindowID)Values.GetEnumItem("b3dd66ff34a679349aea01d30a38ec03");

                return startupDailyChallengeProgressOverlay;
            }
        }

        static WindowID objectiveProgress;
        public static WindowID ObjectiveProgress
        {
            get
            {
                if (objectiveProgress == null && Values != null)
                    objectiveProgress = (WindowID)Values.GetEnumItem("410f9a63b997c3c49926bac3acddd319");

                return objectiveProgress;
            }
        }

        static WindowID saveFileChoice;
        /// <summary>
        /// Same lazy lookup by key.
        /// </summary>
        public static WindowID SaveFileChoice
        {
            get
            {
                if (saveFileChoice == null && Values != null)
                    saveFileChoice = (WindowID)Values.GetEnumItem("f05a9e9f4edc05e4db07dea01cb07105");

                return saveFileChoice;
            }
        }

        static WindowID selectLanguage;
        public static WindowID SelectLanguage
        {
            get
            {
                if (selectLanguage == null && Values != null)
                    selectLanguage = (WindowID)Values.GetEnumItem("a9281aa81c6eae147a0afeb3a0754ee1");

                return selectLanguage;
            }
        }

        static WindowID photoFlowHeader;
        public static WindowID PhotoFlowHeader
        {
            get
            {
                if (photoFlowHeader == null && Values != null)
                    photoFlowHeader = (WindowID)Values.GetEnumItem("f2b2f144d16aa494b9398b514b3035bf");

                return photoFlowHeader;
            }
        }

        static WindowID rateGame;
        /// <summary>
        /// Same pattern as above.
        /// </summary>
        public static WindowID RateGame
        {
            get
            {
                if (rateGame == null && Values != null)
                    rateGame = (WindowID)Values.GetEnumItem("00d3c878c7c89f349bf9cfd427ae3a43");

                return rateGame;
            }
        }

        static WindowID dailyGift;
        public static WindowID DailyGift
        {
            get
            {
                if (dailyGift == null && Values != null)
                    dailyGift = (WindowID)Values.GetEnumItem("22de44e792befee4aa304d78d8289fc2");

                return dailyGift;
            }
        }

        static WindowID selectAge;
        public static WindowID SelectAge
        {
            get
            {
                if (selectAge == null && Values != null)
                    selectAge = (WindowID)Values.GetEnumItem("81692e7cd5d09734e95b44eb4547c353");

                return selectAge;
            }
        }

        static WindowID aRIntro;
        /// <summary>
        /// Same pattern; its cache field is named aRIntro, following the same lowering rule as
        /// aRSetup.
        /// </summary>
        public static WindowID ARIntro
        {
            get
            {
                if (aRIntro == null && Values != null)
                    aRIntro = (WindowID)Values.GetEnumItem("9031ce4b2d3141244b3c1bb560a175e8");

                return aRIntro;
            }
        }

        static WindowID notEnoughEnergyDialog;
        public static WindowID NotEnoughEnergyDialog
        {
            get
            {
                if (notEnoughEnergyDialog == null && Values != null)
                    notEnoughEnergyDialog = (WindowID)Values.GetEnumItem("762b8029b06bef04ab255fee7a971268");

                return notEnoughEnergyDialog;
            }
        }

        static WindowID aREndSequence;
        public static WindowID AREndSequence
        {
            get
            {
                if (aREndSequence == null && Values != null)
                    aREndSequence = (WindowID)Values.GetEnumItem("7e571043841393945ae82f426e7ae32d");

                return aREndSequence;
            }
        }

        static WindowID starterPack;
        public static WindowID StarterPack
        {
            get
            {
                if (starterPack == null && Values != null)
                    starterPack = (WindowID)Values.GetEnumItem("83365367d143c804e9890a0eb7e01643");

                return starterPack;
            }
        }

        static WindowID basketball;
        /// <summary>
        /// Outer id, distinct from MinigameWindowIDs.Basketball further down, which uses its own
        /// field, key and collection.
        /// </summary>
        public static WindowID Basketball
        {
            get
            {
                if (basketball == null && Values != null)
                    basketball = (WindowID)Values.GetEnumItem("8f34c9a99d72cfb4b83a1d6c0d65abb8");

                return basketball;
            }
        }

        static WindowID needsUpdate;
        /// <summary>
        /// Same lazy, cached lookup.
        /// </summary>
        public static WindowID NeedsUpdate
        {
            get
            {
                if (needsUpdate == null && Values != null)
                    needsUpdate = (WindowID)Values.GetEnumItem("5e64ea0beff7c2f46885ddf3ba60783a");

                return needsUpdate;
            }
        }

		/// <summary>
		/// Here each property comes before its backing field. C# allows static fields to be
		/// declared anywhere in the class, and the field still starts at null.
		/// </summary>
		public static WindowID SubscriptionUpsell {
			get {
				if (subscriptionUpsell == null && Values != null)
					subscriptionUpsell = (WindowID)Values.GetEnumItem ("34528127c6beae14eb2de03650d05558");

				return subscriptionUpsell;
			}
		}

		/// <summary>
		/// Backing cache for SubscriptionUpsell above.
		/// </summary>
		static WindowID subscriptionUpsell;

		/// <summary>
		/// Same lazy pattern as SubscriptionUpsell, with its own key and cache.
		/// </summary>
		public static WindowID SubscriptionExpired {
			get {
				if (subscriptionExpired == null && Values != null)
					subscriptionExpired = (WindowID)Values.GetEnumItem ("e2bb4a0c2fd619449b99d2b6249e1cf9");

				return subscriptionExpired;
			}
		}

		/// <summary>
		/// Backing cache for SubscriptionExpired above.
		/// </summary>
		static WindowID subscriptionExpired;

		public static WindowID SubscriptionRenewed {
			get {
				if (subscriptionRenewed == null && Values != null)
					subscriptionRenewed = (WindowID)Values.GetEnumItem ("c5d2950981dc3e841b5e6919463008bb");

				return subscriptionRenewed;
			}
		}

		/// <summary>
		/// Backing cache for SubscriptionRenewed above.
		/// </summary>
		static WindowID subscriptionRenewed;

		public static WindowID SubscriptionInfo {
			get {
				if (subscriptionInfo == null && Values != null)
					subscriptionInfo = (WindowID)Values.GetEnumItem ("db654d9735fa7d5498e6757fde29568d");

				return subscriptionInfo;
			}
		}

		/// <summary>
		/// Backing cache for SubscriptionInfo above. The declarations after this one return to the
		/// field-before-property order.
		/// </summary>
		static WindowID subscriptionInfo;

        static WindowID evolutionHelpPopup;
        /// <summary>
        /// Same lazy lookup by key.
        /// </summary>
        public static WindowID EvolutionHelpPopup
        {
            get
            {
                if (evolutionHelpPopup == null && Values != null)
                    evolutionHelpPopup = (WindowID)Values.GetEnumItem("bc041830ee5e1104fa866e62dcf377db");

                return evolutionHelpPopup;
            }
        }

        static WindowID houseItemShop;
        public static WindowID HouseItemShop
        {
            get
            {
                if (houseItemShop == null && Values != null)
                    houseItemShop = (WindowID)Values.GetEnumItem("f619b2b47f1d3db4c91574abcb41c724");

                return houseItemShop;
            }
        }

        static WindowID alertTextButtons;
        /// <summary>
        /// Same pattern; separate from AlertIconButtons, with its own key and cache.
        /// </summary>
        public static WindowID AlertTextButtons
        {
            get
            {
                if (alertTextButtons == null && Values != null)
                    alertTextButtons = (WindowID)Values.GetEnumItem("1a578db95c0793046a5bb63814936c65");

                return alertTextButtons;
            }
        }

        static WindowID maxLevelPopup;
        public static WindowID MaxLevelPopup
        {
            get
            {
                if (maxLevelPopup == null && Values != null)
                    maxLevelPopup = (WindowID)Values.GetEnumItem("d7cd50fb548ac3346ae0c491e55b7860");

                return maxLevelPopup;
            }
        }

        static WindowID videoGift;
        public static WindowID VideoGift
        {
            get
            {
                if (videoGift == null && Values != null)
                    videoGift = (WindowID)Values.GetEnumItem("cd53796ea44997542b9cff1217eb5511");

                return videoGift;
            }
        }

        static WindowID adGiftBoxConfirmation;
        /// <summary>
        /// Same lazy, cached lookup, resolved independently of AdGiftBox.
        /// </summary>
        public static WindowID AdGiftBoxConfirmation
        {
            get
            {
                if (adGiftBoxConfirmation == null && Values != null)
                    adGiftBoxConfirmation = (WindowID)Values.GetEnumItem("11128a53549b6c94680f0f91df597815");

                return adGiftBoxConfirmation;
            }
        }

        static WindowID adGiftBoxRespin;
        public static WindowID AdGiftBoxRespin
        {
            get
            {
                if (adGiftBoxRespin == null && Values != null)
                    adGiftBoxRespin = (WindowID)Values.GetEnumItem("f716e0a1c38f9624f8aadf3be3fc8e43");

                return adGiftBoxRespin;
            }
        }

		static WindowID christmas2018StartUp;
		/// <summary>
		/// Same pattern, written in the property-after-field order with compact braces.
		/// </summary>
		public static WindowID Christmas2018StartUp {
			get {
				if (christmas2018StartUp == null && Values != null)
					christmas2018StartUp = (WindowID)Values.GetEnumItem ("db7318f9a6777094d910f5c56dc8fb5e");

				return christmas2018StartUp;
			}
		}

		static WindowID christmasTree2018;
		public static WindowID ChristmasTree2018 {
			get {
				if (christmasTree2018 == null && Values != null)
					christmasTree2018 = (WindowID)Values.GetEnumItem ("2953f0996e1e1e14291ca06354f0201a");

				return christmasTree2018;
			}
		}

		static WindowID christmas2018SubscriberGift;
		/// <summary>
		/// Last outer id; it resolves from the same outer Values collection as the others.
		/// </summary>
		public static WindowID Christmas2018SubscriberGift {
			get {
				if (christmas2018SubscriberGift == null && Values != null)
					christmas2018SubscriberGift = (WindowID)Values.GetEnumItem ("75691d2e664f5034394b812381dd2e86");

				return christmas2018SubscriberGift;
			}
		}
        #endregion

        /// <summary>
        /// Nested static class with its own Values and item caches, separate from the outer
        /// WindowID.Values. Inside it, an unqualified Values resolves to the nested property by C#
        /// name lookup, so its items come from the collection fetched with this class's own key.
        /// </summary>
        public static class RoomWindowIDs
        {
            /// <summary>
            /// Hides the outer values field within this class, so the two caches never share a
            /// value.
            /// </summary>
            static Pelsara.MTF.UI.Windows.RoomWindowIDs values = null;
            public static Pelsara.MTF.UI.Windows.RoomWindowIDs Values
            {
                get
                {
                    if (values == null)
                    {
                        // Cast to the RoomWindowIDs collection type, which throws if the registry
                        // holds an incompatible type under this key. A null result is retried on
                        // the next read.
                        values = (Pelsara.MTF.UI.Windows.RoomWindowIDs)EnumRegistry.GetEnum("6dcc02febd941424a9c81c675b0a0ec2");
                    }

                    return values;
                }
            }

            static Pelsara.MTF.UI.Windows.RoomWindowID mainRoom;
            /// <summary>
            /// Items here are cast to RoomWindowID rather than WindowID. The cast throws if the
            /// stored item is not of that type.
            /// </summary>
            public static Pelsara.MTF.UI.Windows.RoomWindowID MainRoom
            {
                get
                {
                    // Checks the nested Values, not the outer one, so outer ids being available
                    // does not make these resolvable.
                    if (mainRoom == null && Values != null)
                        mainRoom = (Pelsara.MTF.UI.Windows.RoomWindowID)Values.GetEnumItem("123d42be059dfcd4bb4802c79f7942ba");

                    return mainRoom;
                }
            }

            static Pelsara.MTF.UI.Windows.RoomWindowID dinnerRoom;
            /// <summary>
            /// Same nested pattern, using this item's own key and cache.
            /// </summary>
            public static Pelsara.MTF.UI.Windows.RoomWindowID DinnerRoom
            {
                get
                {
                    if (dinnerRoom == null && Values != null)
                        dinnerRoom = (Pelsara.MTF.UI.Windows.RoomWindowID)Values.GetEnumItem("88871abc19afc384bb269c80855f4d79");

                    return dinnerRoom;
                }
            }

            static Pelsara.MTF.UI.Windows.RoomWindowID bathRoom;
            /// <summary>
            /// Same nested lazy lookup.
            /// </summary>
            public static Pelsara.MTF.UI.Windows.RoomWindowID BathRoom
            {
                get
                {
                    if (bathRoom == null && Values != null)
                        bathRoom = (Pelsara.MTF.UI.Windows.RoomWindowID)Values.GetEnumItem("80a29839b47f95b43938f582d2669b3d");

                    return bathRoom;
                }
            }

            static Pelsara.MTF.UI.Windows.RoomWindowID bedRoom;
            /// <summary>
            /// Last item of this nested class; it is cached in a static field like the others.
            /// </summary>
            public static Pelsara.MTF.UI.Windows.RoomWindowID BedRoom
            {
                get
                {
                    if (bedRoom == null && Values != null)
                        bedRoom = (Pelsara.MTF.UI.Windows.RoomWindowID)Values.GetEnumItem("d5597447707f0d04d88e34abdae8abe7");

                    return bedRoom;
                }
            }
        }

        /// <summary>
        /// Same pattern as RoomWindowIDs, and declared with the same collection and item types. Its
        /// collection is fetched under its own key and cached in its own field.
        /// </summary>
        public static class MinigameWindowIDs
        {
            static Pelsara.MTF.UI.Windows.RoomWindowIDs values = null;
            public static Pelsara.MTF.UI.Windows.RoomWindowIDs Values
            {
                get
                {
                    if (values == null)
                    {
                        // The cast is to the same RoomWindowIDs type used above, so the registry
                        // entry for this key must be of that type or the cast throws.
                        values = (Pelsara.MTF.UI.Windows.RoomWindowIDs)EnumRegistry.GetEnum("ac166196ed685f54a8ba2c3427bf4256");
                    }

                    return values;
                }
            }

            static Pelsara.MTF.UI.Windows.RoomWindowID pianoTiles;
            /// <summary>
            /// Each item is cast to RoomWindowID, matching the type this class declares.
            /// </summary>
            public static Pelsara.MTF.UI.Windows.RoomWindowID PianoTiles
            {
                get
                {
                    if (pianoTiles == null && Values != null)
                        pianoTiles = (Pelsara.MTF.UI.Windows.RoomWindowID)Values.GetEnumItem("b53251d3761c01a47a490a80905937dd");

                    return pianoTiles;
                }
            }

            static Pelsara.MTF.UI.Windows.RoomWindowID planetHop;
            public static Pelsara.MTF.UI.Windows.RoomWindowID PlanetHop
            {
                get
                {
                    if (planetHop == null && Values != null)
                        planetHop = (Pelsara.MTF.UI.Windows.RoomWindowID)Values.GetEnumItem("9d1144741586be442825e2ef4bfa3228");

                    return planetHop;
                }
            }

            static Pelsara.MTF.UI.Windows.RoomWindowID matchThree;
            public static Pelsara.MTF.UI.Windows.RoomWindowID MatchThree
            {
                get
                {
                    if (matchThree == null && Values != null)
                        matchThree = (Pelsara.MTF.UI.Windows.RoomWindowID)Values.GetEnumItem("5a660e3b7efb65141a3b3ed17f79de20");

                    return matchThree;
                }
            }

            static Pelsara.MTF.UI.Windows.RoomWindowID hideAndSeek;
            public static Pelsara.MTF.UI.Windows.RoomWindowID HideAndSeek
            {
                get
                {
                    if (hideAndSeek == null && Values != null)
                        hideAndSeek = (Pelsara.MTF.UI.Windows.RoomWindowID)Values.GetEnumItem("7b862275986d37e4eafaf59ba6871c8a");

                    return hideAndSeek;
                }
            }

            static Pelsara.MTF.UI.Windows.RoomWindowID basketball;
            /// <summary>
            /// Inside this class, basketball resolves to this class's own field, not to the outer
            /// WindowID.basketball, so the two Basketball properties are cached separately and use
            /// different keys.
            /// </summary>
            public static Pelsara.MTF.UI.Windows.RoomWindowID Basketball
            {
                get
                {
                    if (basketball == null && Values != null)
                        basketball = (Pelsara.MTF.UI.Windows.RoomWindowID)Values.GetEnumItem("3502340b126f3c242b79828b79a4b06d");

                    return basketball;
                }
            }

            static Pelsara.MTF.UI.Windows.RoomWindowID doodlePop;
            public static Pelsara.MTF.UI.Windows.RoomWindowID DoodlePop
            {
                get
                {
                    if (doodlePop == null && Values != null)
                        doodlePop = (Pelsara.MTF.UI.Windows.RoomWindowID)Values.GetEnumItem("d5624f27e3709c54aa1e98b89e249bb2");

                    return doodlePop;
                }
            }

            static Pelsara.MTF.UI.Windows.RoomWindowID stack;
            /// <summary>
            /// Last item of this nested class; the same guard and caching rules apply.
            /// </summary>
            public static Pelsara.MTF.UI.Windows.RoomWindowID Stack
            {
                get
                {
                    if (stack == null && Values != null)
                        stack = (Pelsara.MTF.UI.Windows.RoomWindowID)Values.GetEnumItem("b93f6a49af310574ea9712489b1f178d");

                    return stack;
                }
            }
        }

        /// <summary>
        /// Nested class for a third collection, typed as NavigationWindowIDs with items cast to
        /// NavigationWindowID. It keeps its own Values cache and item caches.
        /// </summary>
        public static class NavigationWindowIDs
        {
            static Pelsara.MTF.UI.Windows.NavigationWindowIDs values = null;
            public static Pelsara.MTF.UI.Windows.NavigationWindowIDs Values
            {
                get
                {
                    if (values == null)
                    {
                        // Fetched by this class's own key. A null result is left uncached so that
                        // the next read retries.
                        values = (Pelsara.MTF.UI.Windows.NavigationWindowIDs)EnumRegistry.GetEnum("6ab12725825e81547af5acbe83946dcd");
                    }

                    return values;
                }
            }

            static Pelsara.MTF.UI.Windows.NavigationWindowID store;
            /// <summary>
            /// Resolved from the nested navigation collection, not from the outer WindowID.Values.
            /// </summary>
            public static Pelsara.MTF.UI.Windows.NavigationWindowID Store
            {
                get
                {
                    if (store == null && Values != null)
                        store = (Pelsara.MTF.UI.Windows.NavigationWindowID)Values.GetEnumItem("87d200b3d982d664096ed5194321626b");

                    return store;
                }
            }

            static Pelsara.MTF.UI.Windows.NavigationWindowID foodShop;
            public static Pelsara.MTF.UI.Windows.NavigationWindowID FoodShop
            {
                get
                {
                    if (foodShop == null && Values != null)
                        foodShop = (Pelsara.MTF.UI.Windows.NavigationWindowID)Values.GetEnumItem("4c0066dbf62658540a64a56145bbb98c");

                    return foodShop;
                }
            }

            static Pelsara.MTF.UI.Windows.NavigationWindowID clothingShop;
            public static Pelsara.MTF.UI.Windows.NavigationWindowID ClothingShop
            {
                get
                {
                    if (clothingShop == null && Values != null)
                        clothingShop = (Pelsara.MTF.UI.Windows.NavigationWindowID)Values.GetEnumItem("b84850d68fabddd4cb4573840bf64a27");

                    return clothingShop;
                }
            }

            static Pelsara.MTF.UI.Windows.NavigationWindowID tamatown;
            /// <summary>
            /// Last navigation item; like every lazy getter here, it returns null until both its
            /// collection and item lookups succeed.
            /// </summary>
            public static Pelsara.MTF.UI.Windows.NavigationWindowID Tamatown
            {
                get
                {
                    if (tamatown == null && Values != null)
                        tamatown = (Pelsara.MTF.UI.Windows.NavigationWindowID)Values.GetEnumItem("8103f22d8ea97e041b547533bcbe16db");

                    return tamatown;
                }
            }
        }
    }
}
