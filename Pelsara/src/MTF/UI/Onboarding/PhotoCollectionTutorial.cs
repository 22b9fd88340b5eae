/*
 * Guides the player through the photo album. It locks paging and the back button, waits until the
 * new-moment display is done, and shows two bottom dialogs, the second after a tap. It then
 * unlocks the back button and points the hand at it. While subscribed, photo reward events are
 * forwarded to analytics. OnWindowHide sends the exit event, unsubscribes and marks completion.
 * Navigation is limited to Tamatown and the reward window.
 */
using System.Collections;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.Activities;
using Pelsara.MTF.UI.DefaultWindows;
using Pelsara.MTF.UI.Generic.Pages;
using Pelsara.MTF.UI.PhotoAlbum;
using Pelsara.MTF.UI.Windows;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class PhotoCollectionTutorial : TutorialBehaviour
    {
        [SerializeField] private PhotoAlbumPagesWindow photoAlbumPagesWindow;
        [SerializeField] private PagedScrollRect pagedScrollRect;

        protected override TutorialID TutorialID { get { return TutorialID.PhotoCollection; } }

        protected override IEnumerator PlayEnumerator()
        {
            Events.Game.PhotoCollection.OnReward += OnReward;
            Events.Game.PhotoCollection.OnRewardTapToContinue += OnRewardTapToContinue;

            // Paging is never re-enabled in this class. Only the back button is turned back on
            // after the second dialog.
            pagedScrollRect.SetInteractible(false);
            SingletonBehaviour<DefaultBackButton>.Instance.SetInteractible(false);

            // Polls once per frame until the album stops showing the new moment, then waits
            // another half second.
            while (photoAlbumPagesWindow.IsShowingNewMoment)
                yield return null;
            
            yield return new WaitForSeconds(0.5f);

            SingletonBehaviour<SpeechDialogOverlay>
                .Instance
                .Show(
                    LocalizationKeys.OnboardingPhotoCollectionCollectAll,
                    SpeechDialogLocation.Bottom,
                    SpeechDialogImage.Smile);

            // The first dialog blocks on a tap before the analytics event and the second dialog.
            yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();
            PhotoCollectionMametchiMomentsEvent.Send();

            SingletonBehaviour<SpeechDialogOverlay>
                .Instance
                .Show(
                    LocalizationKeys.OnboardingPhotoCollectionGoBack,
                    SpeechDialogLocation.Bottom,
                    SpeechDialogImage.Smile);

            // The back button is made interactible before the hand points at it half a second
            // later.
            SingletonBehaviour<DefaultBackButton>.Instance.SetInteractible(true);
            
            yield return new WaitForSeconds(0.5f);
            
            SingletonBehaviour<HandOverlay>
                .Instance
                .PointAt(
                    SingletonBehaviour<DefaultBackButton>
                        .Instance
                        .GetButtonTransform(),
                    HandAnimation.Click);
        }

        /// <summary>
        /// The currency ID is ignored, so every currency sends the same event.
        /// </summary>
        private void OnRewardTapToContinue(CurrencyID currencyID) 
        { PhotoCollectionPhotoRewardContinueEvent.Send(); }

        private void OnReward(CurrencyID currencyID)
        { PhotoCollectionPhotoRewardEvent.Send(); }

        /// <summary>
        /// The exit event is sent before the handlers are removed and the tutorial is marked
        /// complete.
        /// </summary>
        protected override void OnWindowHide()
        {
            PhotoCollectionExitMomentsEvent.Send();
            Events.Game.PhotoCollection.OnReward -= OnReward;
            Events.Game.PhotoCollection.OnRewardTapToContinue -= OnRewardTapToContinue;

            TutorialID.SetComplete();
        }

        protected override bool CanPerformNavigation(Framework.UserInterface.WindowID windowID)
        {
            return windowID == Framework.UserInterface.WindowID.NavigationWindowIDs.Tamatown
                   || windowID == Framework.UserInterface.WindowID.Reward;
        }
    }
}
