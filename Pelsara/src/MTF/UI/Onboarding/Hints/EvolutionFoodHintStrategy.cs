/*
 * Offers a food hint whenever the shared food conditions in HintStrategy hold. GetHintTexture
 * generates a requested food item, stores it and returns its texture. The click action opens the
 * food shop with that item selected when the dinner room is open, and opens the dinner room
 * otherwise.
 */
using System.Linq;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Activities;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.General;
using Pelsara.MTF.Objectives;
using Pelsara.MTF.UI.FoodShop;

namespace Pelsara.MTF.UI.Onboarding.Hints
{
    public class EvolutionFoodHintStrategy : HintStrategy
    {
        /// <summary>
        /// Assigned in GetHintTexture; the food-shop lambda reads this field when it runs, not when
        /// it is created.
        /// </summary>
        private FoodItem foodItem;

        public override int GetPriority()
        {
            return 1;
        }

        public override bool IsApplicable()
        {
            if(!HasRequiredFoodConditions())
            {
                return false;
            }

            return true;
        }

        public override ILoadableTexture GetHintTexture()
        {
            // Each call asks RequestFoodData for a newly generated item, so the item shown can
            // differ between hints.
            foodItem = Singleton<ActiveTamagotchi>.Instance.RequestFoodData.GenerateRequestFoodItem();
            return foodItem.GUITexture;          
        }

        public override System.Action GetOnClickAction()
        {
            // Dinner room is open
            if (Services.WindowService.OpenWindows.Contains(WindowID.RoomWindowIDs.DinnerRoom.Window))
            {
                return () => SingletonBehaviour<FoodShopWindow>.Instance.OpenWindowWithSelectedFoodItem(foodItem);
            }
            else
            {
                return () => Services.WindowService.Open(WindowID.RoomWindowIDs.DinnerRoom);
            }
        }
    }
}
