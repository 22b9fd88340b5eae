/*
 * Walks the player through buying an apple in the food shop, as a coroutine driven by the tutorial
 * base class. PlayEnumerator sets the shop's food restriction, disables the page scroller and back
 * button, shows a speech dialog, and points the hand at the apple. It waits until at least one
 * apple is owned, then sets the restriction back to Tortilla. It then re-enables the back button
 * and points at it. Closing the shop window sends the exit event and marks the BuyFood tutorial
 * complete.
 */
using System.Collections;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.DefaultWindows;
using Pelsara.MTF.UI.FoodShop;
using Pelsara.MTF.UI.Generic.Pages;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class BuyFoodShopTutorial : TutorialBehaviour
    {
        [SerializeField]
        private FoodItemGUIs foodItemGUIs;

        [SerializeField]
        private PagedScrollRect pagedScrollRect;

        protected override TutorialID TutorialID
        {
            get { return TutorialID.BuyFood; }
        }

        protected override IEnumerator PlayEnumerator()
        {
            // The shop starts on the Tortilla restriction and returns to it after the purchase;
            // only the apple step uses a different restriction.
            foodItemGUIs.SetFoodRestriction(FoodItem.Tortilla);
            BuyFoodShopEvent.Send();

            // Scrolling and the back button stay locked until an apple is bought, so the player
            // cannot move away from the apple or leave early.
            pagedScrollRect.SetInteractible(false);

            DefaultBackButton.Instance.SetInteractible(false);

            yield return new WaitForSeconds( 1 );

            SpeechDialogOverlay.Instance.Show( Localizations.LocalizationKeys.OnboardingBuyFoodLikeApples,
                SpeechDialogLocation.Bottom, SpeechDialogImage.Smile );

            yield return new WaitForSeconds( 1 );

            HandOverlay.Instance.PointAt( foodItemGUIs.GetFoodItemTransform( FoodItem.Apple ), HandAnimation.Click );
            foodItemGUIs.SetFoodRestriction( FoodItem.Apple );

            // Polls once per frame; any source that raises the apple count above zero ends the
            // wait, not only a tap on the pointed item.
            while( FoodItem.Apple.OwnedCount == 0 )
            {
                yield return null;
            }

            BuyFoodBuyAppleEvent.Send();

            foodItemGUIs.SetFoodRestriction( FoodItem.Tortilla );
            BuyFoodShoppingDoneEvent.Send();

            SpeechDialogOverlay.Instance.Show( Localizations.LocalizationKeys.OnboardingBuyFoodDoneShopping,
                SpeechDialogLocation.Bottom, SpeechDialogImage.BigSmile );

            // The back button is re-enabled only after the purchase, so OnWindowHide normally runs
            // once the shopping step is done.
            DefaultBackButton.Instance.SetInteractible( true );

            HandOverlay.Instance.PointAt( DefaultBackButton.Instance.GetButtonTransform(), HandAnimation.Click );
        }

        protected override void OnWindowHide()
        {
            BuyFoodExitShopEvent.Send();

            TutorialID.SetComplete();
        }

        protected override bool CanPerformNavigation( WindowID windowID )
        {
            // Only the dinner room is accepted as a navigation target while this tutorial runs.
            return windowID == WindowID.RoomWindowIDs.DinnerRoom;
        }
    }
}
