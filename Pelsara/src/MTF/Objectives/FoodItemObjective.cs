/*
 * Tracks a goal of eating a number of foods, optionally limited to one food item, a food category
 * or a food quality. SubscribeToEvents and UnsubscribeFromEvents attach and detach OnEaten, and
 * each matching meal adds one and reports progress until the required count is reached. The same
 * target fields drive the objective's text, icon and analytics name. OnThoughtClicked opens the
 * dinner room, or opens the food shop on the target item when the dinner room is already open.
 */
using Pelsara.Framework.Services;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.UI.Onboarding;
using Pelsara.MTF.General;
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.ResourceAssets;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Tools.TypesToEnums;
using System;
using System.Linq;
using Pelsara.MTF.Items.House;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
    [EnumItem("FoodItem")]
    public class FoodItemObjective : Objective, IOnThoughtClickable
    {
        [SerializeField] private FoodCategory foodCategory;
        [SerializeField] private FoodItem foodItem;
        [SerializeField] private FoodQuality foodQuality;

        [SerializeField] private int requiredEatenCount = default;

        /// <summary>
        /// Progress so far; OnEaten stops raising it once it reaches requiredEatenCount.
        /// </summary>
        [SerializeField] private int currentEatenCount = default;

        /// <summary>
        /// Copies the targets and count from the record itself and passes null to the base
        /// constructor, so the base never sees the record.
        /// </summary>
        public FoodItemObjective(ObjectiveRecord record) : base(null)
        {
            foodCategory = record.FoodCategory;
            foodItem = record.FoodItem;
            foodQuality = record.FoodQuality;
            requiredEatenCount = record.Count;
        }

        public override int CurrentCount => currentEatenCount;
        public override int RequiredCount => requiredEatenCount;

        public override string Description
        {
            get
            {
                // A specific item takes priority over a category for the text; with neither set, a
                // fixed string is returned even if a quality is set.
                if (foodItem != null)
                {
                    return Localizations.LocalizationKeys.CareerPathsFoodItemEaten.FormatLocalized(foodItem.DisplayName);
                }

                if (foodCategory != null)
                {
                    return Localizations.LocalizationKeys.CareerPathsFoodCategoryEaten.FormatLocalized(foodCategory.DisplayName);
                }

                return "TODO: ADD LOCALIZATION";
            }
        }

        public override string AnalyticsName
        {
            get
            {
                // Tries item, then category, then quality, and uses the first one that is set;
                // e.g. a category named Fruit with RequiredCount 3 gives the category's runtime
                // type name followed by "-Fruit-3".
                if (GetAnalyticsName(foodItem, out string result))
                {
                    return result;
                }

                if (GetAnalyticsName(foodCategory, out result))
                {
                    return result;
                }

                if (GetAnalyticsName(foodQuality, out result))
                {
                    return result;
                }

                return $"{nameof(FoodItemObjective)}-{RequiredCount}";
            }
        }

        private bool GetAnalyticsName(EnumItem enumItem, out string result)
        {
            if (enumItem != null)
            {
                result = $"{enumItem.GetType().Name}-{enumItem.Name}-{RequiredCount}";
                return true;
            }

            result = null;
            return false;
        }
        public override ILoadableTexture GUITexture
        {
            get
            {
                // Unlike Description, the category wins over the item here, so an objective with
                // both set shows the category icon but the item's text.
                if (foodCategory != null)
                {
                    return foodCategory.GUITexture;
                }

                if (foodItem != null)
                {
                    return foodItem.GUITexture;
                }
                
                return null;
            }
        }

        protected override void SubscribeToEvents()
        {
            Events.Game.Activities.Eating.OnEaten += OnEaten;
        }

        protected override void UnsubscribeFromEvents()
        {
            Events.Game.Activities.Eating.OnEaten -= OnEaten;
        }

        /// <summary>
        /// The parameter shadows the field, so this.foodItem is the target and foodItem is what was
        /// eaten. Only the most specific target that is set is checked: with an item target, eating
        /// another item of the same category adds nothing; with no target at all, every eaten food
        /// counts.
        /// </summary>
        private void OnEaten(FoodItem foodItem)
        {
            // Once the goal is met, the count stops rising and progress is not reported again.
            if (currentEatenCount >= RequiredCount)
            {
                return;
            }

            if (this.foodItem != null)
            {
                if (foodItem == this.foodItem)
                {
                    currentEatenCount++;
                    ReportProgress();
                }
            }

            else if (foodCategory != null)
            {
                if (foodItem.FoodCategory == foodCategory)
                {
                    currentEatenCount++;
                    ReportProgress();
                }
            }

            else if (foodQuality != null)
            {
                if (foodItem.FoodCategory.FoodQuality == foodQuality)
                {
                    currentEatenCount++;
                    ReportProgress();
                }
            }

            else
            {
                currentEatenCount++;
                ReportProgress();
            }
        }

        /// <summary>
        /// Unlike OnEaten, this accepts a food if any one of the three checks matches, not just the
        /// most specific set target; it reads foodItem.FoodCategory, so both must be non-null.
        /// </summary>
        public bool MatchesFoodItem(FoodItem foodItem)
        {
            if (this.foodItem == foodItem)
            {
                return true;
            }

            if (foodItem.FoodCategory == foodCategory)
            {
                return true;
            }

            if(foodItem.FoodCategory.FoodQuality == foodQuality)
            {
                return true;
            }

            if (this.foodItem == null && foodCategory == null && foodQuality == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the count to the target directly, without calling ReportProgress.
        /// </summary>
        protected override void CheatComplete()
        {
            currentEatenCount = requiredEatenCount;
        }

        public void OnThoughtClicked()
        {
            // When the dinner room window is already open, the food shop opens with the target
            // item preselected, which is null for category or quality targets; otherwise only the
            // dinner room opens.
            if (Services.WindowService.OpenWindows.Contains(WindowID.RoomWindowIDs.DinnerRoom.Window))
            {
                SingletonBehaviour<UI.FoodShop.FoodShopWindow>.Instance.OpenWindowWithSelectedFoodItem(foodItem);
            }
            else
            {
                Services.WindowService.Open(WindowID.RoomWindowIDs.DinnerRoom, false);
            }
        }
    }
}
