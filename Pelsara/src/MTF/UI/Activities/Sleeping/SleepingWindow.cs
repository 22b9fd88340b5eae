/*
 * Bedroom sleep screen where tapping the nightstand puts the pet to sleep by day or wakes it at
 * night. While the window is visible and focused, Update drives the nightstand lamp from the
 * day/night state and, in daytime when sleeping is allowed, shows a pointing hand plus a
 * nightstand highlight. Show and hide callbacks set the bed animation, pet pose, costume and
 * visual effects, and attach or detach the nightstand click handler, so clicks only act between
 * OnWindowShow and OnWindowHide. Bed and nightstand animators are fetched lazily from the items
 * spawned in bedroom slots and fetched again when the shop reports a new item used there.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Activities;
using Pelsara.MTF.Activities.Sleeping;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Gameplay.DayNightSwitching;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.General;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Items.House;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.Alert;
using Pelsara.MTF.UI.DefaultWindows;
using Pelsara.MTF.UI.HouseItemShop;
using Pelsara.MTF.UI.Locations;
using Pelsara.MTF.UI.Onboarding;
using Pelsara.MTF.UI.Windows;
using Pelsara.MTF.Visuals;
using UnityEngine;

namespace Pelsara.MTF.UI.Activities.Sleeping
{
    public class SleepingWindow : AnimatedWidget, IOnWindowShow, IOnWindowHidden, IOnWindowHide, IOnWindowUnfocus, IOnWindowFocus, IOnWindowBackPressed, IOnWindowInitialized
    {
        /// <summary>
        /// Names of parameters on the bed and nightstand Animators; BedSequence takes a BedState
        /// cast to int, the other two are bools.
        /// </summary>
        private const string BED_SEQUENCE_PARAMETER_NAME = "BedSequence";
        private const string HIGHLIGHT_PARAMETER_NAME = "Highlight";
        private const string TURN_ON_PARAMETER_NAME = "On";

        /// <summary>
        /// Tag looked up on the pet's current base-layer state; only a state carrying it counts as
        /// idle for the hint and for GoToSleep.
        /// </summary>
        private const string IDLE_STATE_TAG = "idle";

        /// <summary>
        /// Bedroom slot indices used both to find the spawned bed and nightstand and to filter shop
        /// item-used events.
        /// </summary>
        private const int BED_SLOT = 2;
        private const int NIGHTSTAND_SLOT = 3;

        [SerializeField]
        private DreamBubble dreamBubble;
        /// <summary>
        /// Seconds the hint stays suppressed after a sleep or wake click.
        /// </summary>
        [SerializeField]
        private float cannotShowHightlightDuration = 0.5f;

        /// <summary>
        /// Last value applied by SetPointing, compared so the hand overlay and highlight change
        /// only on a transition.
        /// </summary>
        private bool isPointing;
        /// <summary>
        /// True while the window is hidden, unfocused or a popup is about to open; Update does
        /// nothing while it is set.
        /// </summary>
        private bool isHidden;
        /// <summary>
        /// Mirrors the locations menu overlay; while it is open, the hint is kept off.
        /// </summary>
        private bool overlayIsOpen;

        /// <summary>
        /// Counts down in Update, and the hint may appear only once it reaches zero or below.
        /// OnWindowShow resets it to 1 second and each click to cannotShowHightlightDuration, so
        /// with the default 0.5 the hint returns half a second after a click.
        /// </summary>
        private float cannotShowHighlightTimer = 1f;

        private Animator bedAnimator;
        private Animator nightstandAnimator;

        private ShowDefaultWindowsOnShow showDefaultWindowsOnShow;

        /// <summary>
        /// Lazy accessor: while the cached value is null, each read repeats the slot lookup.
        /// </summary>
        private Animator BedAnimator
        {
            get
            {
                if (bedAnimator == null)
                {
                    GetBedAnimator();
                }

                return bedAnimator;
            }
        }

        private Animator NightstandAnimator
        {
            get
            {
                if (nightstandAnimator == null)
                {
                    GetNightStandAnimator();
                }

                return nightstandAnimator;
            }
        }

        /// <summary>
        /// Takes manual control of the default windows' visibility; this class then calls
        /// SetWindowVisibilities on show and wake-up and HideAll when the pet falls asleep.
        /// </summary>
        private void Awake()
        {
            showDefaultWindowsOnShow = GetComponent<ShowDefaultWindowsOnShow>();
            showDefaultWindowsOnShow.SetVisibilitiesManually();
        }

        private void Update()
        {
            // Returns early until the sleeping area singleton exists, since the hint and the click
            // target use its nightstand.
            if (SingletonBehaviour<SleepingArea>.Instance == null)
            {
                return;
            }

            if (isHidden)
            {
                return;
            }
            
            // The timer keeps decreasing below zero; only its sign is checked.
            cannotShowHighlightTimer -= Time.deltaTime;
            // Lamp on at night, off by day, reapplied every frame.
            TurnNightstandOnOff(!SingletonBehaviour<DayNightSwitcher>.Instance.IsDay);
            // The hint needs daytime, an idle pet, an expired timer and this window holding focus;
            // if any of these fails, pointing is switched off.
            if (SingletonBehaviour<DayNightSwitcher>.Instance.IsDay && IsAnimatorIdle() && cannotShowHighlightTimer <= 0f && window == Pelsara.Framework.Services.Services.WindowService.FocussedWindow)
            {
                // Even then, pointing also requires that sleeping can currently be performed and
                // that the locations overlay is closed.
                SetPointing(ActivityID.Sleeping.CheckIfCanPerform(false) && !overlayIsOpen);
            }
            else
            {
                SetPointing(false);
            }
        }

        /// <summary>
        /// Ignores repeated values so PointAt and Hide are not called every frame; the highlight
        /// follows the pointing state.
        /// </summary>
        private void SetPointing(bool pointing)
        {
            if (isPointing == pointing)
            {
                return;
            }

            isPointing = pointing;

            if (isPointing)
            {
			    // Hand points at the nightstand with a click animation, offset by 0 and -200.
			    SingletonBehaviour<HandOverlay>.Instance.PointAt(SingletonBehaviour<SleepingArea>.Instance.NightStand, HandAnimation.Click, 0f, -200f);
            }
			else
			{
			    SingletonBehaviour<HandOverlay>.Instance.Hide();
            }

			SetHighlight(isPointing);
        }
        
        private void SetHighlight(bool highlight)
        {
            // Does nothing when no nightstand animator was found.
            if (NightstandAnimator != null)
            {
                NightstandAnimator.SetBool(HIGHLIGHT_PARAMETER_NAME, highlight);
            }
        }

        private void TurnNightstandOnOff(bool turnOn)
        {
            if (NightstandAnimator != null)
            {
                NightstandAnimator.SetBool(TURN_ON_PARAMETER_NAME, turnOn);
            }
        }
        
        /// <summary>
        /// Public hook called before a popup opens: stops Update and clears the hint. OnWindowShow
        /// or OnWindowFocus clears isHidden again.
        /// </summary>
        public void OnBeforeOpenPopup()
        {
            isHidden = true;
			
            SetPointing(false);
        }

        /// <summary>
        /// Refreshes the cached animator when the shop uses an item in the bedroom: slot 2 fetches
        /// the bed again, slot 3 the nightstand, and other slots or rooms are ignored.
        /// </summary>
        private void OnHouseItemUsed(HouseItem houseItem)
        {
            if (houseItem.RoomWindowID != RoomWindowID.BedRoom)
            {
                return;
            }

            if (houseItem.Slot == BED_SLOT)
            {
                GetBedAnimator();
            }

            if (houseItem.Slot == NIGHTSTAND_SLOT)
            {
                GetNightStandAnimator();
            }
        }

        /// <summary>
        /// Expects an item spawned in the nightstand slot carrying an AnimatorProvider, whose
        /// Animator is cached.
        /// </summary>
        private void GetNightStandAnimator()
        {
            var spawnedItemAtLocation = SingletonBehaviour<HouseItemEnvironmentLocations>.Instance.GetSpawnedItemAtLocation(RoomWindowID.BedRoom, NIGHTSTAND_SLOT); 
            nightstandAnimator = spawnedItemAtLocation.GetComponent<AnimatorProvider>().Animator;
        }

        private void GetBedAnimator()
        {
            var spawnedItemAtLocation = SingletonBehaviour<HouseItemEnvironmentLocations>.Instance.GetSpawnedItemAtLocation(RoomWindowID.BedRoom, BED_SLOT);           
            bedAnimator = spawnedItemAtLocation.GetComponent<AnimatorProvider>().Animator;
        }
        
        /// <summary>
        /// Resets per-visit state: the timer restarts at 1 second, and isPointing is cleared
        /// together with the hand so SetPointing stays in step with the overlay.
        /// </summary>
        void IOnWindowShow.OnWindowShow()
        {
            isHidden = false;

            cannotShowHighlightTimer = 1f;
            isPointing = false;
            SingletonBehaviour<HandOverlay>.Instance.Hide();
            CostumeOverrideInWindow.OverrideCostumeIfAvailable(window.ID);
            ActiveTamagotchiVisual.Instance.Animator.SetValue(TamagotchiAnimatorParameters.Sleeping, !SingletonBehaviour<DayNightSwitcher>.Instance.IsDay);
            showDefaultWindowsOnShow.SetWindowVisibilities();

            // Day shows the pet sitting awake with effects on; night shows it asleep with effects
            // off, matching the state GoToSleep or WakeUp leave behind.
            if (SingletonBehaviour<DayNightSwitcher>.Instance.IsDay)
            {
                SetBedState(BedState.OpenSitting);
                ActiveTamagotchiVisual.Instance.PlayAnimation(TamagotchiAnimatorStates.SleepingIdleAwake, 0f);
                VisualEffectsSpawner.EnableVisualEffects();
            }
            else
            {
                SetBedState(BedState.OpenSleeping);
                ActiveTamagotchiVisual.Instance.PlayAnimation(TamagotchiAnimatorStates.SleepingSleep, 0f);
                VisualEffectsSpawner.DisableVisualEffects();
            }
            
            // Removed again in OnWindowHide.
            SingletonBehaviour<SleepingArea>.Instance.NightStand.OnClickEvent += OnNightStandClick;
        }

        /// <summary>
        /// Toggles sleep: by day it tries GoToSleep; at night it wakes the pet unless the sleeping
        /// tutorial is active, which keeps the pet asleep. Unless it returned for the tutorial, it
        /// then restarts the hint timer and resyncs the pet's Sleeping parameter to the possibly
        /// changed day state.
        /// </summary>
        public void OnNightStandClick()
        {
            if (SingletonBehaviour<DayNightSwitcher>.Instance.IsDay)
            {
                GoToSleep();
            }
            else
            {
                if (TutorialID.Sleeping.IsActive)
                {
                    return;
                }
                WakeUp();
            }

            cannotShowHighlightTimer = cannotShowHightlightDuration;
            ActiveTamagotchiVisual.Instance.Animator.SetValue(TamagotchiAnimatorParameters.Sleeping, !SingletonBehaviour<DayNightSwitcher>.Instance.IsDay);
        }

        /// <summary>
        /// Refuses unless the pet is idle and it is day; if sleeping is not allowed right now, the
        /// pet plays its reject animation instead.
        /// </summary>
        private void GoToSleep()
        {
            if (!IsAnimatorIdle())
            {
                return;
            }

            if (!SingletonBehaviour<DayNightSwitcher>.Instance.IsDay)
            {
                return;
			}
				
            if (!ActivityID.Sleeping.CheckIfCanPerform(true))
            {
                TamagotchiAnimatorParameters.SleepingReject.Set();
                return;
            }

            // Bed, day/night state, hand and effects switch to night before the parameter is
            // synced, since the sync reads IsDay after SwitchToNight.
            SetBedState(BedState.OpenSleeping);
            SingletonBehaviour<DayNightSwitcher>.Instance.SwitchToNight();
            SingletonBehaviour<HandOverlay>.Instance.Hide();
            VisualEffectsSpawner.DisableVisualEffects();

            cannotShowHighlightTimer = cannotShowHightlightDuration;
            ActiveTamagotchiVisual.Instance.Animator.SetValue(TamagotchiAnimatorParameters.Sleeping, !SingletonBehaviour<DayNightSwitcher>.Instance.IsDay);
           
            // During the sleeping tutorial the default windows stay visible and no dream bubble
            // appears.
            if (TutorialID.Sleeping.IsActive)
            {
                return;
            }
            showDefaultWindowsOnShow.HideAll();
            dreamBubble.Show();
        }

        /// <summary>
        /// Public reverse of GoToSleep and a no-op by day; it brings back the default windows that
        /// GoToSleep hid.
        /// </summary>
        public void WakeUp()
        {
            if (SingletonBehaviour<DayNightSwitcher>.Instance.IsDay)
            {
                return;
            }

            SetBedState(BedState.OpenSitting);
            SingletonBehaviour<DayNightSwitcher>.Instance.SwitchToDay();
            VisualEffectsSpawner.EnableVisualEffects();

            cannotShowHighlightTimer = cannotShowHightlightDuration;
            ActiveTamagotchiVisual.Instance.Animator.SetValue(TamagotchiAnimatorParameters.Sleeping, !SingletonBehaviour<DayNightSwitcher>.Instance.IsDay);
            dreamBubble.Hide();
            showDefaultWindowsOnShow.SetWindowVisibilities();
        }
        
        /// <summary>
        /// Treats a missing pet visual or animator as idle, so their absence never blocks the hint
        /// or sleeping.
        /// </summary>
        private bool IsAnimatorIdle()
        {
            if (ActiveTamagotchiVisual.Instance == null || ActiveTamagotchiVisual.Instance.Animator == null)
            { 
                return true;
            }

            return ActiveTamagotchiVisual.Instance.Animator.GetCurrentAnimatorStateInfo(0).IsTag(IDLE_STATE_TAG);
        }

        /// <summary>
        /// Closes the bed and turns effects back on, since going to sleep turned them off.
        /// </summary>
        void IOnWindowHidden.OnWindowHidden()
        {
            SetBedState(BedState.Closed);
            VisualEffectsSpawner.EnableVisualEffects();
        }

        /// <summary>
        /// No show animation: the callback completes at once.
        /// </summary>
        public override void Show(System.Action onCompleteCallback)
        {
            onCompleteCallback.Invoke();
        }

        /// <summary>
        /// An instant hide leaves day/night untouched; an animated hide at night first forces day
        /// instantly, then reports completion.
        /// </summary>
        public override void Hide(bool instantly, System.Action onCompleteCallback)
        {
            if (instantly)
            {
                onCompleteCallback?.Invoke();
                return;
            }

            if (!SingletonBehaviour<DayNightSwitcher>.Instance.IsDay)
            {
                SingletonBehaviour<DayNightSwitcher>.Instance.SetToDayInstantly();
            }
            
            onCompleteCallback?.Invoke();
        }

        /// <summary>
        /// Stops Update, detaches the click handler if the sleeping area still exists and restores
        /// the costume swapped in on show. SetPointing(false) also clears the nightstand highlight
        /// when the hint was on.
        /// </summary>
        void IOnWindowHide.OnWindowHide()
        {
            isHidden = true;
            SingletonBehaviour<HandOverlay>.Instance.Hide();
            
            if (SingletonBehaviour<SleepingArea>.Instance != null)
            {
                SingletonBehaviour<SleepingArea>.Instance.NightStand.OnClickEvent -= OnNightStandClick;
            }

            CostumeOverrideInWindow.RestoreCostumeOverride();
            SetPointing(false);
        }

        /// <summary>
        /// Losing focus pauses Update the same way hiding does.
        /// </summary>
        void IOnWindowUnfocus.OnWindowUnfocus()
        {
            isHidden = true;
        }

        void IOnWindowFocus.OnWindowFocus()
        {
            isHidden = false;
        }

        /// <summary>
        /// By day, back navigates normally; at night it never leaves the room but asks whether to
        /// quit the app, unless the game state machine is busy.
        /// </summary>
        void IOnWindowBackPressed.OnWindowBackPressed()
        {
            if (SingletonBehaviour<DayNightSwitcher>.Instance.IsDay)
            {
                Pelsara.Framework.Services.Services.WindowService.NavigateBack();
            }
            else
            {
                if (Singleton<GameStateMachines.GameStateMachine>.Instance.IsBusy)
                {
                    return;
                }
                
                SingletonBehaviour<AlertWindowIconButtons>.Instance.ShowQuestion(Localizations.LocalizationKeys.ApplicationQuitTitle.Localized,Localizations.LocalizationKeys.ApplicationQuitMessage.Localized, Generic.QuitUtility.QuitApplication);
            }
        }

        /// <summary>
        /// Writes the enum's integer value to the bed's BedSequence parameter.
        /// </summary>
        private void SetBedState(BedState bedState)
        {
            BedAnimator.SetInteger(BED_SEQUENCE_PARAMETER_NAME, (int) bedState);
        }

        private void OnToggleOverlay(bool isOpen)
        {
            overlayIsOpen = isOpen;
        }

        /// <summary>
        /// Subscribes to the static overlay and shop events once at initialization, not on each
        /// show.
        /// </summary>
        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            LocationsMenuGUI.OnToggleOverlayEvent += OnToggleOverlay;
            HouseItemShopWindow.OnHouseItemUsedEvent += OnHouseItemUsed;
        }
    }
}
