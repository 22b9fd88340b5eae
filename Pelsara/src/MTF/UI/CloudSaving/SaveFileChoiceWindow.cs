/*
 * A blocking window that lets the player keep the local save or restore the cloud save, with each
 * shown in a SaveFileGUI. While it is shown it installs itself as the navigation filter, which
 * allows navigation only to this window, and it ignores back presses, so one of the two choices
 * has to be made. Both choices clear the filter, mark the save file service ready and close the
 * window. The cloud path restores first, may send a new-player event, and closes one frame later
 * before it starts the interrupting window scheduler.
 */
using UnityEngine;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.UI.WindowManager;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Services;
using Pelsara.MTF.Player.Cloud;
using Pelsara.Framework.Routines;
using System.Collections;
using Pelsara.MTF.Player;
using Pelsara.Localizations;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.General;
using Pelsara.MTF.Audio;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.UI.Alert;

namespace Pelsara.MTF.UI.CloudSaving
{
    [RequireComponent(typeof(Window))]
    public class SaveFileChoiceWindow : MonoBehaviour, IOnWindowInitialized, IOnWindowShow, INavigationFilter, IOnWindowBackPressed, IOnWindowShown
    {
        [SerializeField]
        private SaveFileGUI cloudSaveFileGUI = null;

        [SerializeField]
        private SaveFileGUI localSaveFileGUI = null;

        private Window window;

        /// <summary>
        /// Set on the first cloud choice and never reset here, so further clicks cannot restore
        /// twice.
        /// </summary>
        private bool restoreClicked = false;

        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            this.window = window;
            cloudSaveFileGUI.OnSelectedEvent += OnCloudDataSelected;
            localSaveFileGUI.OnSelectedEvent += OnLocalDataSelected;

            // The subscription is deferred until the cloud saving service instance reaches the
            // Ready state.
            Services.References.CloudSavingService.WaitForInstance(instance =>
            {
                instance.OnCloudSaveDataAvailableEvent += CheckForCloudData;
            }, ServiceInstanceState.Ready);
        }

        private void CheckForCloudData()
        {
            // The handler removes its own subscription, so it reacts to the first cloud-data event
            // only.
            Services.CloudSavingService.OnCloudSaveDataAvailableEvent -= CheckForCloudData;
        }

        private void OnDestroy()
        {
            cloudSaveFileGUI.OnSelectedEvent -= OnCloudDataSelected;
            localSaveFileGUI.OnSelectedEvent -= OnLocalDataSelected;
        }

        private void OnLocalDataSelected()
        {
            // The local path marks the save ready, removes the navigation filter, clears the cloud
            // data and closes at once.
            Services.SaveFileService.SetReady();
            ((TamagotchiWindowManager)Services.WindowService).SetNavigationFilter(null);
            Services.CloudSavingService.Clear();
            window.Close();
        }

        private void OnCloudDataSelected()
        {
            if (restoreClicked)
            {
                return;
            }

            var saveData = Services.SaveFileService.GetSaveFileData(); //we need to get some values here before they are overridden by the cloud values

            // InSequence is held from here until CloseWindowAfterCloudRestore releases it one
            // frame later.
            GameState.InSequence.Activate(this);
            restoreClicked = true;

            ((TamagotchiWindowManager)Services.WindowService).SetNavigationFilter(null);
            Services.CloudSavingService.Restore();

            Services.SaveFileService.SetReady();

            // Tested against the data read before Restore; missing data or under one minute of
            // play (for example 0.5 minutes) counts as a new player.
            if (saveData == null || saveData.TotalPlayDuration.TotalMinutes < 1)
            {
                NewPlayerEvent.Send();
            }

            // Closing waits one frame after Restore and SetReady.
            Routine.WaitForNumberOfFrames(1, CloseWindowAfterCloudRestore);
        }

        private void CloseWindowAfterCloudRestore()
        {
            GameState.InSequence.Deactivate(this);
            window.Close();
            // The scheduler is started only on the cloud path; OnLocalDataSelected does not call
            // it.
            InterruptingWindowScheduler.StartRouting();
        }

        private IEnumerator AskNotificationQuestionEnumerator()
        {
            Debug.Log(LocalizationKeys.CloudSavingNotificationQuestion.Localized);

            SingletonBehaviour<AlertWindowIconButtons>.Instance
                .ShowQuestion(string.Empty,
                              LocalizationKeys.CloudSavingNotificationQuestion.Localized,
                              yesAction: () => PlayerData.Settings.SendNotifications.Set(true),
                              noAction: () => PlayerData.Settings.SendNotifications.Set(false)
                );

            yield return SingletonBehaviour<AlertWindowIconButtons>.Instance.WaitForHidden();
            CloseWindowAfterCloudRestore();
        }

        void IOnWindowShow.OnWindowShow()
        {
            ((TamagotchiWindowManager)Services.WindowService).SetNavigationFilter(this);
            Services.AnalyticsService.SendUiInteractionEvent(window.ID.AnalyticsID, true);
            Services.OnboardingService.DeactivateCurrentlyActiveTutorial();
            // Both panels are refilled on every show, the cloud one from the cloud saving service
            // and the local one from the save file service.
            cloudSaveFileGUI.SetSaveFileData(Services.CloudSavingService.CloudSaveFileData);
            localSaveFileGUI.SetSaveFileData(Services.SaveFileService.GetSaveFileData());
        }

        void IOnWindowShown.OnWindowShown()
        {
            // The environment is unloaded only once the window is fully shown.
            Services.EnvironmentService.UnloadEnvironment();
        }

        bool INavigationFilter.CanPerformNavigation(WindowID targetWindowID)
        {
            // While this filter is active, the only navigation allowed is to this window's own ID.
            if (targetWindowID == WindowID.SaveFileChoice)
            {
                return true;
            }
            return false;
        }

        void IOnWindowBackPressed.OnWindowBackPressed()
        {
            //don't allow to close this window. Basically no back action.
        }
    }
}
