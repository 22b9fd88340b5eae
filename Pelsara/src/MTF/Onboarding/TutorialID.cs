/*
 * Defines one tutorial entry as an enum item asset, with its window, its behaviour flags and a
 * completion flag kept in the save file under a key built from the item's GUID. The static Values
 * registry and the per-item accessors are looked up lazily and cached in static fields that every
 * instance shares. Completion is read through IsComplete, which caches a true result, and written
 * through its private setter, which persists only once the save service is ready. OnEnable must
 * run first, because it builds the save key that every later read and write uses. SetComplete
 * persists completion, then reports to the onboarding service, which may start the next tutorial,
 * and only then raises the complete event. CheckIfCanStart decides whether the item may start,
 * using its position in Values.
 */
using JetBrains.Annotations;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Tools;
using UnityEngine;
using UnityEngine.Serialization;

namespace Pelsara.MTF.Onboarding
{
    /// <summary>
    /// One tutorial asset. It holds its window, its behaviour flags and a completion flag stored in
    /// the save file under a key built from its GUID.
    /// </summary>
    [TweakableClass("Tutorials", TitleProperty = nameof(TweakTitle))]
    public sealed class TutorialID : EnumItem
    {
        /// <summary>
        /// The window this tutorial belongs to. StartManually opens it, the onboarding service
        /// compares it with each shown window's ID, and GetWindowToOpen returns it.
        /// </summary>
        [SerializeField]
        [WindowIDEditorOptions(CanShowAsReference = false)]
        private WindowID windowID;
        /// <summary>
        /// FormerlySerializedAs makes assets saved under the old field name load into this field. A
        /// disabled non-sequential tutorial reads as complete without touching the save, and any
        /// disabled tutorial completes at once inside OnStart.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("disabled")]
        private bool isDisabled = false;
        [SerializeField]
        private bool allowInteractionAtStart = false;
        [SerializeField]
        private bool allowBackButton = false;
        /// <summary>
        /// When set, OnEnable resets completion on every enable, OnValidate clears
        /// tweakPanelUncompletable, and the service's SkipTutorials action leaves the tutorial
        /// incomplete.
        /// </summary>
        [SerializeField, Tooltip("Some tutorials should always show (ar setup for example) and are never completed")]
        private bool alwaysShow = false;
        /// <summary>
        /// HideIf hides this option in the inspector while alwaysShow is set. When true, OnEnable
        /// registers a tweak panel action that writes completion back to false.
        /// </summary>
        [SerializeField, Tooltip("Whether the tweak panel has an option to uncomplete this tutorial"), HideIf(nameof(alwaysShow), true)]
        private bool tweakPanelUncompletable = false;
        /// <summary>
        /// Chooses GetLocalBool and SetLocalBool instead of GetBool and SetBool. Both stores use
        /// the same key, so flipping this flag on an asset means progress written to the other
        /// store is no longer read.
        /// </summary>
        [SerializeField]
        private bool storedLocally = false;

        /// <summary>
        /// Cached completion. It is not serialized, so the asset itself never carries progress.
        /// </summary>
        [System.NonSerialized]
        private bool isComplete = false;

        /// <summary>
        /// The save key is this prefix plus EnumItemGuid, assigned in OnEnable. Changing the prefix
        /// orphans all existing saved progress.
        /// </summary>
        private const string SAVE_KEY_PREFIX = "TutorialID/Played/";

        /// <summary>
        /// Static, so it is shared by every TutorialID and filled only through the Values getter.
        /// </summary>
        private static TutorialIDs values;
        /// <summary>
        /// One static cache per accessor below. Each stays null until its first lookup succeeds.
        /// </summary>
        private static TutorialID termsOfServiceGDPR;
        private static TutorialID selectGender;
        private static TutorialID selectAge;
        private static TutorialID welcomeToTamatown;
        private static TutorialID petting;
        private static TutorialID buyFood;
        private static TutorialID eating;
        private static TutorialID cleanUpPoo;
        private static TutorialID pooping;
        private static TutorialID bathing;
        private static TutorialID sleepingIntro;
        private static TutorialID sleeping;
        private static TutorialID levelUp;
        private static TutorialID goOutside;
        private static TutorialID buyTownItem;
        private static TutorialID takePhoto;
        private static TutorialID photoCollection;
        private static TutorialID goBackToHome;
        private static TutorialID eggOpening;
        private static TutorialID arcade;
        private static TutorialID career;
        private static TutorialID planetHop;
        private static TutorialID bandPractice;
        private static TutorialID matchThree;
        private static TutorialID setupAR;
        private static TutorialID hideAndSeek;
        private static TutorialID basketball;
        private static TutorialID evolution;
        private static TutorialID houseItem;
        private static TutorialID doodlePop;
        private static TutorialID stack;
        private static TutorialID goToChristmasTree2018;

        /// <summary>
        /// Assigned in OnEnable. Every read and write in IsComplete uses this key.
        /// </summary>
        private string saveFileKey = "";

        /// <summary>
        /// Tutorials up to and including this one count as the mandatory part of onboarding.
        /// </summary>
        public static TutorialID LastMandatoryTutorial { get { return EggOpening; } }

        /// <summary>
        /// Loaded from the enum registry on first access and cached afterwards.
        /// </summary>
        public static TutorialIDs Values
        {
            get
            {
                if (values == null)
                {
                    // The explicit cast throws if the registered enum is not a TutorialIDs. A null
                    // result is stored as null, so the lookup runs again on the next call.
                    values = (TutorialIDs)EnumRegistry.GetEnum("c34c4aeace830bd4e9579ef391ff4f46");
                }
                return values;
            }
        }

        /// <summary>
        /// Each accessor below looks up its item by GUID once and caches it. It returns null while
        /// Values is unavailable, and retries on later calls.
        /// </summary>
        public static TutorialID TermsOfServiceGDPR
        {
            get
            {
                if (termsOfServiceGDPR == null && Values != null)
                {
                    // Uses the TutorialIDs overload of GetEnumItem, which casts the base result to
                    // TutorialID.
                    termsOfServiceGDPR = Values.GetEnumItem("140712e10f9c53b43adfa4ea42fbf915");
                }
                return termsOfServiceGDPR;
            }
        }
        public static TutorialID SelectGender
        {
            get
            {
                if (selectGender == null && Values != null)
                {
                    selectGender = Values.GetEnumItem("8ea9ecc42ab718f4d9c693f5bcc05c24");
                }
                return selectGender;
            }
        }
        public static TutorialID SelectAge
        {
            get
            {
                if (selectAge == null && Values != null)
                {
                    selectAge = Values.GetEnumItem("4d120f4276bacc24a98286084b24a85a");
                }
                return selectAge;
            }
        }
        public static TutorialID WelcomeToTamatown
        {
            get
            {
                if (welcomeToTamatown == null && Values != null)
                {
                    welcomeToTamatown = Values.GetEnumItem("363972fd3ebae87459754bb8e0b5de98");
                }
                return welcomeToTamatown;
            }
        }
        public static TutorialID Petting
        {
            get
            {
                if (petting == null && Values != null)
                {
                    petting = Values.GetEnumItem("49998a02ec87bae4bbaeb854f8ceba31");
                }
                return petting;
            }
        }
        public static TutorialID BuyFood
        {
            get
            {
                if (buyFood == null && Values != null)
                {
                    buyFood = Values.GetEnumItem("2f5544148ba6e7b48a78d87b74ab97b5");
                }
                return buyFood;
            }
        }
        public static TutorialID Eating
        {
            get
            {
                if (eating == null && Values != null)
                {
                    eating = Values.GetEnumItem("60ef2ab8a0a14394c9fedf281d77b57c");
                }
                return eating;
            }
        }
        public static TutorialID CleanUpPoo
        {
            get
            {
                if (cleanUpPoo == null && Values != null)
                {
                    cleanUpPoo = Values.GetEnumItem("e5d3f257025f8af4ca3133b0ee96b427");
                }
                return cleanUpPoo;
            }
        }
        public static TutorialID Pooping
        {
            get
            {
                if (pooping == null && Values != null)
                {
                    pooping = Values.GetEnumItem("c5148340288711a4e9f1670f636ea4ab");
                }
                return pooping;
            }
        }
        public static TutorialID Bathing
        {
            get
            {
                if (bathing == null && Values != null)
                {
                    bathing = Values.GetEnumItem("ee3f838117a0fb24fabc2162a598e21d");
                }
                return bathing;
            }
        }
        public static TutorialID SleepingIntro
        {
            get
            {
                if (sleepingIntro == null && Values != null)
                {
                    sleepingIntro = Values.GetEnumItem("ddabeed790886c140b395e4ec5136572");
                }
                return sleepingIntro;
            }
        }
        public static TutorialID Sleeping
        {
            get
            {
                if (sleeping == null && Values != null)
                {
                    sleeping = Values.GetEnumItem("eef6edfe458c2e94eb3b7eb2b61fc110");
                }
                return sleeping;
            }
        }
        public static TutorialID LevelUp
        {
            get
            {
                if (levelUp == null && Values != null)
                {
                    levelUp = Values.GetEnumItem("bed88749e221afd4cb746c0afc9b8edb");
                }
                return levelUp;
            }
        }
        public static TutorialID GoOutside
        {
            get
            {
                if (goOutside == null && Values != null)
                {
                    goOutside = Values.GetEnumItem("0ebd9ea2b29518a41a061519b83cbd38");
                }
                return goOutside;
            }
        }
        public static TutorialID BuyTownItem
        {
            get
            {
                if (buyTownItem == null && Values != null)
                {
                    buyTownItem = Values.GetEnumItem("10ed7d01878e1ec4a897285268d7c153");
                }
                return buyTownItem;
            }
        }
        public static TutorialID TakePhoto
        {
            get
            {
                if (takePhoto == null && Values != null)
                {
                    takePhoto = Values.GetEnumItem("884750a85de458645b4dde4854b20d2a");
                }
                return takePhoto;
            }
        }
        public static TutorialID PhotoCollection
        {
            get
            {
                if (photoCollection == null && Values != null)
                {
                    photoCollection = Values.GetEnumItem("03d0c9b808d441f498602ac13d9ef7de");
                }
                return photoCollection;
            }
        }
        public static TutorialID GoBackToHome
        {
            get
            {
                if (goBackToHome == null && Values != null)
                {
                    goBackToHome = Values.GetEnumItem("af306122c1da9c64a9da9d82e25c903d");
                }
                return goBackToHome;
            }
        }
        public static TutorialID EggOpening
        {
            get
            {
                if (eggOpening == null && Values != null)
                {
                    eggOpening = Values.GetEnumItem("0046cb66e1bbe2947bef8177aea0a6d3");
                }
                return eggOpening;
            }
        }
        public static TutorialID Arcade
        {
            get
            {
                if (arcade == null && Values != null)
                {
                    arcade = Values.GetEnumItem("94d0d6207c72c894bb0696e8d2824def");
                }
                return arcade;
            }
        }
        public static TutorialID Career
        {
            get
            {
                if (career == null && Values != null)
                {
                    career = Values.GetEnumItem("66cbd495969804f44897b4970da017dc");
                }
                return career;
            }
        }
        public static TutorialID PlanetHop
        {
            get
            {
                if (planetHop == null && Values != null)
                {
                    planetHop = Values.GetEnumItem("a5f50df7275931e4b9c4d7866bc75cc9");
                }
                return planetHop;
            }
        }
        public static TutorialID BandPractice
        {
            get
            {
                if (bandPractice == null && Values != null)
                {
                    bandPractice = Values.GetEnumItem("1456e8647418c594fb16dda12587212b");
                }
                return bandPractice;
            }
        }
        public static TutorialID MatchThree
        {
            get
            {
                if (matchThree == null && Values != null)
                {
                    matchThree = Values.GetEnumItem("ee57c7ba0c2892b4da2aa3fac135c2f8");
                }
                return matchThree;
            }
        }
        public static TutorialID SetupAR
        {
            get
            {
                if (setupAR == null && Values != null)
                {
                    setupAR = Values.GetEnumItem("efff220d5daa1dc4fb77149a4c983dae");
                }
                return setupAR;
            }
        }
        public static TutorialID HideAndSeek
        {
            get
            {
                if (hideAndSeek == null && Values != null)
                {
                    hideAndSeek = Values.GetEnumItem("cb34bee363a44b842ad7bec2a768dc6d");
                }
                return hideAndSeek;
            }
        }
        public static TutorialID Basketball
        {
            get
            {
                if (basketball == null && Values != null)
                {
                    basketball = Values.GetEnumItem("01a3b89810626c44981d45413a124f2c");
                }
                return basketball;
            }
        }
        public static TutorialID Evolution
        {
            get
            {
                if (evolution == null && Values != null)
                {
                    evolution = Values.GetEnumItem("4632eda928aa38c4c9b3b4ec79f2613d");
                }
                return evolution;
            }
        }
        public static TutorialID HouseItem
        {
            get
            {
                if (houseItem == null && Values != null)
                {
                    houseItem = Values.GetEnumItem("b1d7fb66b5455064eb2a096115690f28");
                }
                return houseItem;
            }
        }
        public static TutorialID DoodlePop
        {
            get
            {
                if (doodlePop == null && Values != null)
                {
                    doodlePop = Values.GetEnumItem("d6064398c45d0d047bbe41d263eaa9dd");
                }
                return doodlePop;
            }
        }
        public static TutorialID Stack
        {
            get
            {
                if (stack == null && Values != null)
                {
                    stack = Values.GetEnumItem("5de4e60b75fb2ab4185e4eaaaeeea4a6");
                }
                return stack;
            }
        }
        public static TutorialID GoToChristmasTree2018
        {
            get
            {
                if (goToChristmasTree2018 == null && Values != null)
                {
                    goToChristmasTree2018 = Values.GetEnumItem("e14072705cc082741a4294e0cc459f1c");
                }
                return goToChristmasTree2018;
            }
        }

        public WindowID WindowID
        {
            get
            {
                return windowID;
            }
        }
        /// <summary>
        /// Defaults to true, so a new asset takes part in the sequence unless this is unticked. It
        /// affects CheckIfCanStart, GetWindowToOpen and FixSequentialTutorials in the service.
        /// </summary>
        [SerializeField]
        private bool isSequential = true;
        public bool IsSequential
        {
            get
            {
                return isSequential;
            }
        }
        /// <summary>
        /// Defaults to true. The service reads it to choose the next window to open and to decide
        /// whether to start interrupting-window routing after a completion.
        /// </summary>
        [SerializeField]
        private bool autoStart = true;
        public bool AutoStart
        {
            get
            {
                return autoStart;
            }
        }
        public bool IsDisabled
        {
            get
            {
                return isDisabled;
            }
        }
        public bool AllowInteractionAtStart
        {
            get
            {
                return allowInteractionAtStart;
            }
        }
        public bool AllowBackButton
        {
            get
            {
                return allowBackButton;
            }
        }
        public bool AlwaysShow
        {
            get
            {
                return alwaysShow;
            }
        }
        public bool StoredLocally
        {
            get
            {
                return storedLocally;
            }
        }

        [UsedImplicitly]
        public bool ForceShowInEditor { get { return false; } set { } }

        /// <summary>
        /// Once true, the cached value is returned without touching the save. While false, the save
        /// is read again on every call.
        /// </summary>
        [TweakableField(TweakFlag.ReadOnly)]
        public bool IsComplete
        {
            get
            {
                // Only a true value is returned from the cache. A false one is worked out again
                // below, so a save value written later can still turn it true.
                if (isComplete)
                {
                    return true;
                }

                if(ForceShowInEditor)
                {
                    return false;
                }

                // Disabled non-sequential tutorials count as complete without reading the save.
                // Disabled sequential ones still read it.
                if (isDisabled && !isSequential)
                {
                    // Sequential can be disabled for further updates
                    isComplete = true;
                }
                else if (storedLocally)
                {
                    // The development skip settings make every save-backed tutorial read as
                    // complete.
                    isComplete = Pelsara.Framework.Services.Services.SaveFileService.GetLocalBool(saveFileKey, false) || DevelopmentSettings.SkipTutorials || SkipInEditor;
                }
                else
                {
                    // GetBool is given false as its default, so a save without this key reads as
                    // incomplete unless a skip setting is on.
                    isComplete = Pelsara.Framework.Services.Services.SaveFileService.GetBool(saveFileKey, false) || DevelopmentSettings.SkipTutorials || SkipInEditor;
                }
                // The result is stored in the cache here. If a skip setting made it true, it stays
                // true for the session after the setting is turned off, and only the setter can
                // reset it.
                return isComplete;
            }
            // Writes through to the save only once the save service is ready. Before that, only
            // the cached value changes.
            private set
            {
                // The cache changes before the readiness check, so within the session the new
                // value holds even when it cannot yet be written.
                isComplete = value;
                // When the save isn't ready, only the cache holds the value. A later SetComplete
                // then sees IsComplete as true and returns early, so that completion is not
                // written again by this class.
                if (Pelsara.Framework.Services.Services.References.SaveFileService.IsReady)
                {
                    if (storedLocally)
                    {
                        // Local and regular storage share the same key, as in the getter.
                        Pelsara.Framework.Services.Services.SaveFileService.SetLocalBool(saveFileKey, value);
                    }
                    else
                    {
                        Pelsara.Framework.Services.Services.SaveFileService.SetBool(saveFileKey, value);
                    }

                    // Runs after every write, including the false writes from OnEnable and from
                    // the tweak panel uncomplete action.
                    Pelsara.Framework.Services.Services.SaveFileService.SetDirty();
                }
            }
        }

        /// <summary>
        /// Add and remove forward to the private Events.Event field, so outside code can subscribe
        /// but cannot dispatch.
        /// </summary>
        public event System.Action OnStartEvent
        {
            add
            {
                onStartEvent += value;
            }
            remove
            {
                onStartEvent -= value;
            }
        }

        /// <summary>
        /// Raised only from SetComplete, after the service has been told, so a listener may see the
        /// next tutorial already active.
        /// </summary>
        public event System.Action OnCompleteEvent
        {
            add
            {
                onCompleteEvent += value;
            }
            remove
            {
                onCompleteEvent -= value;
            }
        }

        [TweakableField(TweakFlag.ReadOnly)]
        public bool IsActive
        {
            get
            {
                // Reference comparison with the service's active tutorial. It is false while no
                // tutorial is active, because ActiveTutorial is then null.
                return Pelsara.Framework.Services.Services.OnboardingService.ActiveTutorial == this;
            }
            
        }

        [UsedImplicitly]
        public bool SkipInEditor { get { return false; } set { } }


        /// <summary>
        /// The save key is built first, because the IsComplete writes below and all later reads
        /// depend on it.
        /// </summary>
        private void OnEnable()
        {
            // The key depends only on EnumItemGuid and not on Name. It must be set before the
            // IsComplete write just below.
            saveFileKey = SAVE_KEY_PREFIX + EnumItemGuid;
            // Reset on every enable so these tutorials show again each session.
            if (DevelopmentSettings.AlwaysShowTutorials || alwaysShow)
            {
                // This goes through the private setter, so once the save is ready the stored value
                // is overwritten with false and the save is marked dirty, rather than only being
                // hidden for this session.
                IsComplete = false;
            }

            if (SkipInEditor && Application.isPlaying)
            {
                Debug.LogWarning("Skipping tutorial: " + Name);
            }

            if (tweakPanelUncompletable)
            {
                // The action writes false through the setter but does not tell the onboarding
                // service, whose uncompleted list is built only once, at initialization.
                Pelsara.Framework.TweakPanel.TweakPanel.AddTweakAction(this, () =>
                {
                    IsComplete = false;
                }, "Uncomplete " + this, DoAfterAction.Refresh);
            }
        }

        /// <summary>
        /// Repeat calls are ignored. Otherwise it persists completion, then reports to the service
        /// (which may start the next tutorial), and only then raises the complete event.
        /// </summary>
        public void SetComplete()
        {
            // The getter may read the save here, so a tutorial already completed in a stored game
            // returns early without reporting or raising events.
            if (IsComplete) { return; }
            IsComplete = true;

            // ReportComplete clears the service's active tutorial and may synchronously start
            // another one on the focused window, or start interrupting-window routing.
            Pelsara.Framework.Services.Services.OnboardingService.ReportComplete(this);

            // Dispatched last, after persistence and after any follow-up tutorial has been
            // started.
            onCompleteEvent.Dispatch();
        }

        /// <summary>
        /// Persists completion without reporting to the service or raising events. It logs as an
        /// error so the repair shows up in logs.
        /// </summary>
        public void SilentlyComplete()
        {
            if (IsComplete) { return; }
            // Logged before the write, and logged only when the tutorial was actually incomplete,
            // because of the early return above.
            UnityEngine.Debug.LogError("Silently completed tutorialID: " + this);
            IsComplete = true;
        }

        public void StartManually()
        {
            // Only opens the window. The tutorial then starts through the service's show handler,
            // and only if no tutorial is active and CheckIfCanStart passes. A null windowID throws
            // here.
            windowID.Window.Open();
        }

        /// <summary>
        /// A sequential tutorial also needs every earlier item in Values complete, in asset order,
        /// whether or not those items are sequential.
        /// </summary>
        public bool CheckIfCanStart()
        {
            // A completed tutorial never starts again. An AlwaysShow one becomes startable again
            // only after OnEnable resets it.
            if (IsComplete) { return false; }

            // Non-sequential tutorials ignore their position in Values.
            if (!IsSequential)
            {
                return true;
            }

            if (!CheckIfSequenceComplete())
            {
                return false;
            }

            return true;
        }

        private bool CheckIfSequenceComplete()
        {
            // IndexOf returns -1 when this item isn't in Values, so the loop body never runs and
            // the method returns true. Example: at index 2, only items 0 and 1 are checked.
            int index = Values.IndexOf(this);
            for (int i = 0; i < index; i++)
            {
                // Earlier disabled items count through IsComplete too. Non-sequential ones read as
                // complete, but sequential ones block until their save value is true.
                if (!Values[i].IsComplete)
                {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Both events are created at field initialization and never reassigned here, so OnStart
        /// and SetComplete dispatch without a null check.
        /// </summary>
        private Events.Event onStartEvent = new Events.Event(null);
        private Events.Event onCompleteEvent = new Events.Event(null);
        /// <summary>
        /// A disabled tutorial completes right after its start event, so a sequence passes through
        /// it.
        /// </summary>
        public void OnStart()
        {
            // The start event fires before the disabled check, so listeners see a start even for a
            // tutorial that completes at once.
            onStartEvent.Dispatch();
            if (isDisabled)
            {
                // For a disabled tutorial, listeners get the start and the complete event in the
                // same call, and ReportComplete clears the active tutorial that the service set
                // just before OnStart.
                SetComplete();
            }
        }

        [UsedImplicitly(ImplicitUseKindFlags.Access)]
        private string TweakTitle
        {
            // ToString("00") pads to at least two digits, so the 12th item shows "12" and the
            // 100th shows "100". An item missing from Values gets index -1 and shows as "00".
            get
            {
                // Example: the third item, named X, shows as "03 - X".
                return (Values.IndexOf(this) + 1).ToString("00") + " - " + Name;
            }
        }

        /// <summary>
        /// AlwaysShow tutorials can never be uncompleted from the tweak panel, so that flag is
        /// forced off.
        /// </summary>
        public override void OnValidate()
        {
            base.OnValidate();
            // Unity calls OnValidate in the editor when serialized values change. Clearing the
            // flag here keeps OnEnable from registering an uncomplete action for a tutorial that
            // is reset on every enable anyway.
            if (alwaysShow)
            {
                if (tweakPanelUncompletable)
                {
                    tweakPanelUncompletable = false;
                }
            }
        }
    }
}
