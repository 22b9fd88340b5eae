/*
 * Leads the player to buy the football field in the town item shop. PlayEnumerator first makes
 * sure the level index is at least 1, locks the back button and shows the football field. It shows
 * a dialog, then points at the buy button and polls each frame until the field is owned. It then
 * hides the overlays, unlocks the back button and points at it. Leaving the shop marks the
 * BuyTownItem tutorial complete.
 */
using System.Collections;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.DefaultWindows;
using Pelsara.MTF.UI.TownItemShop;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class BuyTownItemTutorial : TutorialBehaviour
    {
        [SerializeField]
        private TownItemShopWindow townItemShopWindow;

        [SerializeField]
        private LevelUnlockableItemActionButton buyButton;

        protected override TutorialID TutorialID
        {
            get { return TutorialID.BuyTownItem; }
        }

        protected override IEnumerator PlayEnumerator()
        {
            // If the level index is below 1, LevelUp is called once.
            if( PlayerData.Instance.LevelIndex < 1 )
            {
                PlayerData.Instance.LevelUp();
            }

            // The back button stays locked until the field is owned, so the player cannot leave
            // before buying.
            DefaultBackButton.Instance.SetInteractible( false );

            townItemShopWindow.ShowTownItem( TownItem.FootballField );

            yield return new WaitForSeconds( 1 );
            SpeechDialogOverlay.Instance.Show( Localizations.LocalizationKeys.OnboardingBuyTownItemBuyFootballField,
                SpeechDialogLocation.Top, SpeechDialogImage.BigSmile );
            yield return new WaitForSeconds( 1 );

            BuyTownItemItemShopEvent.Send();

            HandOverlay.Instance.PointAt( buyButton, HandAnimation.Click, 180 );

            // Ownership is checked each frame, so any way the field becomes owned ends the wait.
            while( !TownItem.FootballField.IsOwned )
            {
                yield return null;
            }

            BuyTownItemBuyFootbalFieldEvent.Send();

            HandOverlay.Instance.Hide();
            SpeechDialogOverlay.Instance.Hide();

            DefaultBackButton.Instance.SetInteractible( true );

            BuyTownItemItemBoughtEvent.Send();

            HandOverlay.Instance.PointAt( DefaultBackButton.Instance.GetButtonTransform(), HandAnimation.Click );
        }

        protected override void OnWindowHide()
        {
            BuyTownItemExitItemShopEvent.Send();

            // The back button is unlocked here as well, so it is interactable after the window
            // hides even if the coroutine never reached its own unlock.
            DefaultBackButton.Instance.SetInteractible( true );

            TutorialID.SetComplete();
        }

        protected override bool CanPerformNavigation( WindowID windowID )
        {
            // Only navigation to the town is accepted.
            return windowID == WindowID.NavigationWindowIDs.Tamatown;
        }
    }
}
