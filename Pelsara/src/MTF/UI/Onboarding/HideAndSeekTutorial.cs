/*
 * Drives the hide-and-seek tutorial on the same object as a HideAndSeekWindow.
 * ShowIntroTextEnumerator and ShowTextAfterCountDownEnumerator are public coroutines. Once the
 * tutorial is complete they do nothing; otherwise they run tap-through dialogs with analytics
 * events. The second pauses the manager's timer and keeps the close button hidden until its
 * dialogs finish. PlayEnumerator listens to the manager for a found findable or a shown
 * exclamation mark. If the mark comes first, it pauses time, asks for help and waits for the find.
 * Either way it marks completion; hiding the window before that deactivates the tutorial instead.
 */
using System.Collections;
using Pelsara.Framework.Services;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.General;
using UnityEngine;
using Pelsara.Localizations;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Minigames.AR.HideAndSeek;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.AR;


namespace Pelsara.MTF.UI.Onboarding
{
    [RequireComponent(typeof (HideAndSeekWindow))]
    public class HideAndSeekTutorial : TutorialBehaviour
    {
        /// <summary>
        /// Cached lazily by the HideAndSeekWindow property; RequireComponent keeps that component
        /// present on this object.
        /// </summary>
        private HideAndSeekWindow hideAndSeekWindow;
        /// <summary>
        /// Both flags are reset at the start of PlayEnumerator and set only by the manager event
        /// handlers.
        /// </summary>
        private bool userFoundTamagotchi;
        private bool isExclamationMarkShown;

        protected override TutorialID TutorialID
        {
            get { return TutorialID.HideAndSeek; }
        }

        private HideAndSeekWindow HideAndSeekWindow
        {
            get
            {
                // Looks the component up only while the cache is null, so later accesses reuse the
                // same reference.
                if (hideAndSeekWindow == null)
                {
                    hideAndSeekWindow = GetComponent<HideAndSeekWindow>();
                }
                return hideAndSeekWindow;
            }
        }

        public IEnumerator ShowIntroTextEnumerator()
        {
            if (!TutorialID.IsComplete)
            {
                // The close button is hidden here and shown again only at the end of
                // ShowTextAfterCountDownEnumerator.
                HideAndSeekWindow.SetCloseButtonVisibility(false);

                HideAndSeekMissionStartEvent.Send();
                SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(LocalizationKeys.OnboardingHideAndSeekFriendWantToPlay.Localized,
                    SpeechDialogLocation.Bottom, SpeechDialogImage.Smile);
                yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();

                HideAndSeekDialogFriendsEvent.Send();
                SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(LocalizationKeys.OnboardingHideAndSeekReady.Localized,
                    SpeechDialogLocation.Bottom, SpeechDialogImage.Smile);
                yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();

                HideAndSeekDialogReadyEvent.Send();
                SingletonBehaviour<SpeechDialogOverlay>.Instance.Hide();
            }
        }

        public IEnumerator ShowTextAfterCountDownEnumerator()
        {
            if (!TutorialID.IsComplete)
            {
                HideAndSeekMissionStartedEvent.Send();
                // Time is paused for the three dialogs and resumed after the last tap.
                SingletonBehaviour<HideAndSeekManager>.Instance.PauseTime = true;
                SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(
                    LocalizationKeys.OnboardingHideAndSeekWalkAround.Localized, 
                    SpeechDialogLocation.Bottom, SpeechDialogImage.Smile);
                yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();

                HideAndSeekDialogWalkEvent.Send();
                // The help line is formatted with the active character's display name.
                SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(
                    LocalizationKeys.OnboardingHideAndSeekHelpSearch.FormatLocalized(
                        Singleton<ActiveTamagotchi>.Instance.TamagotchiID.DisplayName),
                    SpeechDialogLocation.Bottom, SpeechDialogImage.Smile);
                yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();

                HideAndSeekDialogHelpEvent.Send();
                SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(
                    LocalizationKeys.OnboardingHideAndSeekTapFriend.Localized, 
                    SpeechDialogLocation.Bottom, SpeechDialogImage.Smile);
                yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();

                HideAndSeekDialogTapEvent.Send();
                SingletonBehaviour<SpeechDialogOverlay>.Instance.Hide();
            
                SingletonBehaviour<HideAndSeekManager>.Instance.PauseTime = false;
                HideAndSeekWindow.SetCloseButtonVisibility(true);
            }
        }

        protected override IEnumerator PlayEnumerator()
        {
            userFoundTamagotchi = false;
            isExclamationMarkShown = false;
            SingletonBehaviour<HideAndSeekManager>.Instance.OnFindableFoundEvent += OnFindableFound;
            SingletonBehaviour<HideAndSeekManager>.Instance.OnMarkExclamationShowEvent += OnMarkExclamationShow;
            // Polls each frame until either handler sets its flag.
            while (!userFoundTamagotchi && !isExclamationMarkShown)
            {
                yield return null;
            }

            // If the find came first, the help dialogs are skipped and the tutorial completes
            // directly.
            if (!userFoundTamagotchi)
            {
                // Time is paused while the help prompt waits for the player to find the character.
                SingletonBehaviour<HideAndSeekManager>.Instance.PauseTime = true;
                SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(
                    LocalizationKeys.OnboardingHideAndSeekHelpMe.FormatLocalized(
                        Singleton<ActiveTamagotchi>.Instance.TamagotchiID.DisplayName),
                    SpeechDialogLocation.Bottom, SpeechDialogImage.Smile);
                HideAndSeekFlagCharacterFoundEvent.Send();

                while (!userFoundTamagotchi)
                {
                    yield return null;
                }

                HideAndSeekCharacterFoundEvent.Send();
                SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(
                    LocalizationKeys.OnboardingHideAndSeekGood.Localized,
                    SpeechDialogLocation.Bottom, SpeechDialogImage.Smile);
                yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();
            
                HideAndSeekDialogFoundEvent.Send();
                SingletonBehaviour<SpeechDialogOverlay>.Instance.Hide();
            }

            TutorialID.SetComplete();
            HideAndSeekTutorialCompleteEvent.Send();
        }

        private void OnFindableFound(Findable findable)
        {
            // Only a HidingTamagotchiBehaviour counts; other findables leave the flag false. The
            // first match unsubscribes this handler.
            if (findable is HidingTamagotchiBehaviour)
            {
                userFoundTamagotchi = true;
                SingletonBehaviour<HideAndSeekManager>.Instance.OnFindableFoundEvent -= OnFindableFound;
            }
        }

        private void OnMarkExclamationShow()
        {
            isExclamationMarkShown = true;
        }

        protected override void OnWindowHide()
        {
            base.OnWindowHide();
            // Leaving before SetComplete, for example before the character is found, deactivates
            // the tutorial rather than completing it.
            if (!TutorialID.IsComplete)
            {
                Services.OnboardingService.DeactivateCurrentlyActiveTutorial();
            }
        }
    }
}
