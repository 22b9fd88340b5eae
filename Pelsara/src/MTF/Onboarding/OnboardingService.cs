/*
 * Tracks which tutorials are done and starts them when windows are shown. Once its service
 * dependencies are ready, Initialize subscribes to window-show events, fills in earlier sequential
 * tutorials behind later completed ones, and caches the enabled tutorials that are still
 * incomplete. At most one tutorial is active at a time. CheckForTutorialStart sets it and enters
 * the tutorial game state, and ReportComplete or DeactivateCurrentlyActiveTutorial clears it and
 * leaves that state. After a completion, ReportComplete tries the focused window for the next
 * tutorial or falls back to routing interrupting windows, while GetWindowToOpen uses the cache to
 * pick the window for the next auto-starting tutorial.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.General;
using DG.Tweening;

namespace Pelsara.MTF.Onboarding
{
    [ServiceInterface]
    [DependsOn(typeof(IWindowService))]
    [DependsOn(typeof(SaveFileService))]
    [TweakableClass("Tutorials")]
    public class OnboardingService : AutoRegisterService<OnboardingService>
    {
        /// <summary>
        /// Null while no tutorial runs; OnWindowShow ignores every window event while this is set.
        /// </summary>
        private TutorialID currentlyActiveTutorial;
        /// <summary>
        /// Filled once in Initialize in TutorialID.Values order and shrunk by ReportComplete;
        /// GetWindowToOpen relies on that order for its sequential check.
        /// </summary>
        private List<TutorialID> uncompletedTutorials = new List<TutorialID>();

        public TutorialID ActiveTutorial
        {
            get
            {
                return currentlyActiveTutorial;
            }
        }

        /// <summary>
        /// Tweak panel action that completes every tutorial not flagged AlwaysShow, clears the
        /// navigation filter, hides the three onboarding overlays, opens the main room and flags
        /// the save file dirty.
        /// </summary>
        [TweakAction(DoAfterAction = DoAfterAction.Close)]
        private void SkipTutorials()
        {
            for (var i = 0; i < TutorialID.Values.Count; i++)
            {
                TutorialID tutorialID = TutorialID.Values[i];
                if (!tutorialID.AlwaysShow)
                {
                    tutorialID.SetComplete();
                }
            }
            // The cast requires the window service to be this window manager type; any other
            // implementation throws InvalidCastException here.
            UI.WindowManager.TamagotchiWindowManager windowManager = (UI.WindowManager.TamagotchiWindowManager)Pelsara.Framework.Services.Services.WindowService;
            windowManager.SetNavigationFilter(null);

            UI.Onboarding.HandOverlay.Instance.Hide();
            UI.Onboarding.SpeechDialogOverlay.Instance.Hide();
            UI.Onboarding.SpeechBubbleOverlay.Instance.Hide();

            WindowID.RoomWindowIDs.MainRoom.Window.Open();
            Pelsara.Framework.Services.Services.SaveFileService.SetDirty();
        }

        protected override void Awake()
        {
            base.Awake();

            // Initialize subscribes to the window service, so it is handed to WaitForDependencies
            // rather than called directly.
            this.WaitForDependencies(Initialize);
        }

        private void Initialize()
        {
            Pelsara.Framework.Services.Services.WindowService.OnShowWindowEvent += OnWindowShow;

            // Runs before the loop so tutorials it silently completes are already complete and
            // stay out of uncompletedTutorials.
            FixSequentialTutorials();

            for (var i = 0; i < TutorialIDs.Values.Count; i++)
            {
                TutorialID tutorialID = TutorialID.Values[i];
                // Registration happens before the disabled and complete checks, so in builds with
                // a tweak panel every tutorial is registered.
                if (Pelsara.Framework.TweakPanel.TweakPanel.BuildHasTweakPanel)
                {
                    Pelsara.Framework.TweakPanel.TweakPanel.RegisterTweakableObject(tutorialID);
                }

                if (tutorialID.IsDisabled)
                {
                    continue;
                }
                if (tutorialID.IsComplete)
                {
                    continue;
                }

                uncompletedTutorials.Add(tutorialID);
            }
        }

        private void OnWindowShow(Window window)
        {
            if (currentlyActiveTutorial != null)
            {
                return;
            }

            CheckForTutorialStart(window);
        }

        /// <summary>
        /// Starts the first tutorial in declaration order that passes the filter and
        /// CheckIfCanStart; returns true if one started, so callers know a tutorial took over.
        /// </summary>
        private bool CheckForTutorialStart(Window window)
        {
            for (var i = 0; i < TutorialID.Values.Count; i++)
            {
                TutorialID tutorialID = TutorialID.Values[i];
                if (tutorialID.IsDisabled || tutorialID.WindowID == window.ID)
                {
                    if (!tutorialID.CheckIfCanStart()) { continue; }
                    // The game state is entered before OnStart; ReportComplete and
                    // DeactivateCurrentlyActiveTutorial leave it again.
                    GameStateMachines.GameState.Tutorial.Activate(this);
                    currentlyActiveTutorial = tutorialID;

                    tutorialID.OnStart();

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True while any tutorial, disabled ones included, is still incomplete.
        /// </summary>
        public bool IsOnboarding
        {
            get
            {
                for (var i = 0; i < TutorialID.Values.Count; i++)
                {
                    TutorialID tutorialID = TutorialID.Values[i];
                    if (!tutorialID.IsComplete)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Example: cached A (sequential, complete) then B (sequential, auto-start, incomplete)
        /// returns B's window; if A were incomplete, B would be skipped. Non-sequential auto-start
        /// tutorials ignore earlier ones. Returns null when nothing qualifies or when the chosen
        /// tutorial has no window, which is logged.
        /// </summary>
        public WindowID GetWindowToOpen()
        {
            bool prevIsComplted = true;
            for (int i = 0; i < uncompletedTutorials.Count; i++)
            {
                TutorialID tutorial = uncompletedTutorials[i];
                if (tutorial.IsDisabled)
                {
                    continue;
                }
                bool isComplete = tutorial.IsComplete;
                if (tutorial.AutoStart && !isComplete)
                {
                    if (!tutorial.IsSequential || prevIsComplted)
                    {
                        if (tutorial.WindowID == null)
                        {
                            UnityEngine.Debug.LogError("No window ID assigned for tutorial " + tutorial, tutorial);
                            return null;
                        }
                        return tutorial.WindowID;
                    }
                }
                // Incomplete entries that don't auto-start also count, so one of them blocks every
                // later sequential tutorial.
                prevIsComplted = prevIsComplted && isComplete;
            }

            return null;
        }

        public void ReportComplete(TutorialID tutorialID)
        {
            GameStateMachines.GameState.Tutorial.Deactivate(this);
            currentlyActiveTutorial = null;
            // Cleared before the checks below, so GetWindowToOpen no longer sees this tutorial.
            uncompletedTutorials.Remove(tutorialID);

            Window focussedWindow = Pelsara.Framework.Services.Services.WindowService.FocussedWindow;
            if (focussedWindow == null)
            {
                if (tutorialID.AutoStart && tutorialID.IsSequential && GetWindowToOpen() == null)
                {
                    // When showing a final tutorial window and there is no window to open the tutorials will no longer auto start from the window service, 
                    // so we will have to start this manually from here by way of the InterruptingWindowScheduler
                    Gameplay.InterruptingWindowScheduler.StartRouting();
                }
                return;
            }
            // If the focused window starts another tutorial, routing is skipped.
            if (CheckForTutorialStart(focussedWindow))
            {
                return;
            }
            if (tutorialID.AutoStart)
            {
                // attempt to route interrupting windows here aswell, since it would normally not route if a tutorial completes without when having no visible window
                Gameplay.InterruptingWindowScheduler.StartRouting();
            }
        }

        /// <summary>
        /// Does nothing when no tutorial is active, so the game state is left at most once per
        /// activation.
        /// </summary>
        public void DeactivateCurrentlyActiveTutorial()
        {
            if (currentlyActiveTutorial != null)
            {
                GameStateMachines.GameState.Tutorial.Deactivate(this);
                currentlyActiveTutorial = null;
            }

        }

        /// <summary>
        /// Example: sequential S0 to S3 with only S2 complete makes S1 and S0 silently complete and
        /// leaves S3 alone. The backward scan stops at index 1, so S0 alone being complete changes
        /// nothing.
        /// </summary>
        private void FixSequentialTutorials()
        {
            List<TutorialID> sequentialTutorials = new List<TutorialID>();
            for (int i = 0; i < TutorialID.Values.Count; i++)
            {
                TutorialID tutorial = TutorialID.Values[i];
                if (tutorial.IsSequential)
                {
                    sequentialTutorials.Add(tutorial);
                }
            }

            for (int i = sequentialTutorials.Count - 1; i > 0; i--)
            {
                TutorialID tutorial = sequentialTutorials[i];
                if (tutorial.IsComplete)
                {
                    // The first completed tutorial from the back means we are already further then this
                    // so all tutorials before that need to be completed
                    for (int j = i - 1; j >= 0; j--)
                    {
                        TutorialID tutorialComplete = sequentialTutorials[j];
                        tutorialComplete.SilentlyComplete();
                    }
                    return;
                }
            }
        }
    }
}
