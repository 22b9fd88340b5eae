/*
 * Prepares the kitchen for the BuyFood tutorial by emptying the food inventory and then sends the
 * player to the food shop. It shares the BuyFood tutorial ID with the shop step, which marks it
 * complete. PlayEnumerator fixes the four stats, refunds and removes any apples, and removes every
 * other owned food. It refreshes the plates only if something was removed. It then shows two
 * speech bubbles, the first waiting for a tap, and points at the center plate. Navigation is
 * allowed only to the food shop.
 */
using System.Collections;
using Pelsara.Activities.Eating;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.Activities.Eating;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class BuyFoodTableTutorial : TutorialBehaviour
    {
        [SerializeField]
        private PlateGUIs plateGUIs;

        protected override TutorialID TutorialID
        {
            get { return TutorialID.BuyFood; }
        }

        protected override IEnumerator PlayEnumerator()
        {
            // Hunger is set to 0 and the other three stats to 1, so hunger is the only need shown
            // when the kitchen opens.
            StatType.Happiness.SetValue( 1 );
            StatType.Hunger.SetValue( 0 );
            StatType.Sleepiness.SetValue( 1 );
            StatType.Urgency.SetValue( 1 );

            bool updatePlates = false;

            if( FoodItem.Apple.OwnedCount > 0 )
            {
                // Apples are refunded at base price before removal. For example, 3 owned apples at
                // a base amount of 10 add 30 to the price's currency.
                FoodItem.Apple.BasePrice.CurrencyID.Add( FoodItem.Apple.BasePrice.Amount * FoodItem.Apple.OwnedCount );
                FoodItem.Apple.ItemInInventory.Remove( FoodItem.Apple.OwnedCount );

                updatePlates = true;
            }

            // Every other owned food item is removed without any refund, so the plates end up
            // empty.
            for( int i = 0; i < FoodItem.Values.Count; i++ )
            {
                FoodItem foodItem = FoodItem.Values[i];

                if (foodItem.IsOwned)
                {
                    foodItem.ItemInInventory.Remove( foodItem.OwnedCount );

                    updatePlates = true;
                }
            }

            // UpdatePlates runs only when the inventory changed, and only once, after all removals
            // are done.
            if( updatePlates )
            {
                EatingArea.Instance.UpdatePlates();
            }

            BuyFoodGoKitchenEvent.Send();

            yield return new WaitForSeconds( 1 );
            SpeechBubbleOverlay.Instance.Show( Localizations.LocalizationKeys.OnboardingBuyFoodNoMoreFood, true );
            // The second bubble is shown only after the player taps the first.
            yield return SpeechBubbleOverlay.Instance.WaitForTap();

            BuyFoodKitchenEvent.Send();

            SpeechBubbleOverlay.Instance.Show( Localizations.LocalizationKeys.OnboardingBuyFoodLetsBuyMore, true );
            HandOverlay.Instance.PointAt( plateGUIs.GetCenterPlateTransform(), HandAnimation.Click );
        }

        protected override void OnWindowHide()
        {
            BuyFoodClickPlateEvent.Send();
        }

        protected override bool CanPerformNavigation( WindowID windowID )
        {
            return windowID == WindowID.NavigationWindowIDs.FoodShop;
        }
    }
}
