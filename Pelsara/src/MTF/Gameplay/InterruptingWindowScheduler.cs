/*
 * Chooses which window should interrupt play and opens it. GetWindowToOpen ranks the candidates:
 * save-file choice, onboarding, egg opening or evolution, then level map; null means none.
 * StartRouting opens that window, or falls back to the main room by day and the bedroom by night,
 * after initialization and on session start. Update polls every frame and opens a newly chosen
 * window. It opens directly when no window has focus and otherwise queues the open on the game
 * state machine. enqueuedSequence pauses polling while an open is pending, and lastWindowToOpen
 * keeps the same choice from being acted on twice.
 */
using System.Collections;
using DG.Tweening;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.General;
using UnityEngine;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Initialization;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.Framework.Enums;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.Tools;
using Pelsara.MTF.Sessions;

namespace Pelsara.MTF.Gameplay
{
    using Services = Pelsara.Framework.Services;

    [DependsOn(typeof(IWindowService))]
    [DependsOn(typeof(Initializer))]
    [ServiceInterface]
    public class InterruptingWindowScheduler : AutoRegisterService<InterruptingWindowScheduler>
    {
        /// <summary>
        /// Static because the static StartRouting sets it. Update does nothing until it is true.
        /// </summary>
        static bool isStarted;

        bool initialized;
        bool enqueuedSequence = false;
        WindowID lastWindowToOpen;

        protected override void Awake()
        {
            base.Awake();
            DependenciesExtensions.WaitForDependencies<InterruptingWindowScheduler>(this, Initialize);
        }

        private void Initialize()
        {
            initialized = true;
            isStarted = true;

            StartRouting();

            // The session-start handler is registered only when the cloud-save-in-editor
            // development setting is off.
            if (!(bool)DevelopmentSettings.UseCloudSaveInEditor)
                Session.OnStartEvent += OnSessionStart;
        }

        private void OnSessionStart()
        {
            // A new session reroutes unless the state machine is busy. Being busy in the
            // Initialization state does not block it.
            if(Singleton<GameStateMachine>.Instance.IsBusy && !GameState.Initialization.IsInState)
                return;

            StartRouting();
        }

        private void Update()
        {
            if(!isStarted)
                return;

            if(!initialized)
                return;

            if(enqueuedSequence)
                return;

            WindowID windowToOpen = GetWindowToOpen();

            // Only a change of choice is acted on. If the chosen window is closed while it stays
            // the choice, Update does not reopen it.
            if(lastWindowToOpen == windowToOpen)
                return;

            // Null choices are recorded too, so a window that drops out and later returns is
            // opened again.
            lastWindowToOpen = windowToOpen;

            if(windowToOpen != null && windowToOpen.Window.State != WindowState.Shown)
                EnqueueWindowOpenSequence(windowToOpen);
        }

        private void EnqueueWindowOpenSequence(WindowID windowToOpen)
        {
            enqueuedSequence = true;
            if(Services.Services.WindowService.FocussedWindow == null)
            {
                Debug.LogFormat("EnqueueWindowOpenSequence will open window {0}", windowToOpen);
                windowToOpen.Window.Open();
                // The pending flag clears only once the window is shown, so polling stays paused
                // until then.
                windowToOpen.Window.WaitForShown(() => {enqueuedSequence = false;});
            }
            else
            {
                // When another window has focus, the open waits in the state machine's queue. When
                // the queued step runs, onboarding windows open at once and all others fade to
                // white first.
                Singleton<GameStateMachine>.Instance.EnqueueSequence(() => 
                { 
                    bool isOnboardingWindow = windowToOpen == Services.Services.OnboardingService.GetWindowToOpen();

                    enqueuedSequence = false;
                    if(!isOnboardingWindow)
                    {
                        Routine.Start(OpenWindowWithFadeToWhiteEnumerator(windowToOpen.Window));
                    }
                    else
                    {
                        Debug.LogFormat("EnqueueWindowOpenSequence will open window {0}", windowToOpen);
                        windowToOpen.Window.Open();
                    }
                }, windowToOpen);
            }
        }

        private IEnumerator OpenWindowWithFadeToWhiteEnumerator(Window windowToOpen)
        {
            enqueuedSequence = false;

            // The screen fades to white over 1.5 s before the window opens. The fade back is held
            // until the loading overlay stops showing and is not awaited.
            yield return SingletonBehaviour<FullScreenFade>.Instance.FadeIn(1.5f).WaitForCompletionEnumerator();

            Debug.LogFormat("OpenWindowWithFadeToWhiteEnumerator will open window {0}", windowToOpen);
            windowToOpen.Open();

            while(SingletonBehaviour<UI.WindowManager.LoadingOverlay>.Instance != null && SingletonBehaviour<UI.WindowManager.LoadingOverlay>.Instance.IsShowing)
                yield return null;

            SingletonBehaviour<FullScreenFade>.Instance.FadeOut(0.5f);
        }

        public static WindowID GetWindowToOpen()
        {
            // No window interrupts environment loading or a tutorial.
            if(GameState.LoadingEnvironment.IsInState || GameState.Tutorial.IsInState)
                return null;

            // No CloudSavingService
            if(!Services.Services.References.CloudSavingService.Exists)
                return null;

            // A restorable cloud save takes priority over every later choice, including
            // onboarding.
            if(Services.Services.CloudSavingService.IsCloudSaveRestorable)
                return WindowID.SaveFileChoice;

            // PlayerData is not ready
            if(!Services.Services.References.PlayerData.IsReady)
                return null;

            // Onboarding
            WindowID onboardingWindowID = Services.Services.OnboardingService.GetWindowToOpen();
            if(onboardingWindowID != null)
                return onboardingWindowID;

            // Evolving or Leveling
            EvolutionData evolutionData = Singleton<ActiveTamagotchi>.Instance.Evolution;
            // Evolution is checked before level-up, so a pet ready for both gets the evolution or
            // egg window first.
            if(evolutionData.CanEvolve())
            {
                // Always open evolution, never open level up before evolve window.
                if(Singleton<ActiveTamagotchi>.Instance.TamagotchiID.EvolutionPhaseID.IsEgg)
                    return WindowID.EggOpening;
                else
                    return WindowID.Evolution;
            }
            else if(Singleton<PlayerData>.Instance != null && Singleton<PlayerData>.Instance.IsReadyToLevel)
                return WindowID.LevelMap;

            return null;
        }

        public static void StartRouting()
        {
            // In these states it returns without setting isStarted, so Update stays idle until a
            // later call succeeds.
            if(GameState.LoadingWindow.IsInState || GameState.Initialization.IsInState || GameState.LoadingEnvironment.IsInState || GameState.Tutorial.IsInState)
                return;

            isStarted = true;

            WindowID windowIDToOpen = GetWindowToOpen();
            if(windowIDToOpen == null)
            {
                if(Singleton<PlayerData>.Instance.IsDay)
                    windowIDToOpen = WindowID.RoomWindowIDs.MainRoom;
                else
                    windowIDToOpen = WindowID.RoomWindowIDs.BedRoom;
            }

            // An already shown window is left alone, so rerouting on session start does not reopen
            // the current room.
            if(windowIDToOpen.Window.State == WindowState.Shown)
                return;

            // This check keeps the same window from being queued twice.
            if(Singleton<GameStateMachine>.Instance.HasWindowQueued(windowIDToOpen))
            {
                Debug.LogFormat("StartRouting wanted to open '{0}', but was already in queue", windowIDToOpen);
                return;
            }

            Debug.LogFormat("StartRouting will open window {0}", windowIDToOpen);
            Services.Services.WindowService.Open(windowIDToOpen, true);
        }
    }
}
