/*
 * Counts house-item progress from two player events, and AchievementObjectiveParameter decides
 * which event counts. With no parameter, every purchase adds one; with FillAllSlots, each
 * first-time item change adds one; with any other parameter, neither event counts. Counting and
 * completion come from IncrementalObjective, and this class supplies the event wiring plus the
 * item's text, icon and analytics name.
 */
using Pelsara.MTF.Tools.TypesToEnums;
using UnityEngine;
using Pelsara.MTF.Items.House;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets;
using Pelsara.MTF.Achievements;
using Pelsara.MTF.Gameplay.Food;
using EnumItem = Pelsara.Framework.Enums.EnumItem;

namespace Pelsara.MTF.Objectives
{
    [EnumItem("HouseItem")]
    public class HouseItemObjective : IncrementalObjective
    {
        [SerializeField] private HouseItem houseItem;
        [SerializeField] private AchievementObjectiveParameter achievementObjectiveParameter;

        public HouseItemObjective(ObjectiveRecord record)
            : base(record)
        {
            houseItem = record.HouseItem;
            achievementObjectiveParameter = record.AchievementObjectiveParameter;
        }

        public override string Description
        {
            get
            {
                // With no item set, the text is empty, the icon is null and the analytics name is
                // just the class name.
                if (houseItem == null)
                {
                    return string.Empty;
                }

                return houseItem.DisplayName;
            }
        }

        public override ILoadableTexture GUITexture
        {
            get
            {
                if (houseItem == null)
                {
                    return null;
                }

                return houseItem.GUITexture;
            }
        }

        public override string AnalyticsName
        {
            get
            {
                if (houseItem == null)
                {
                    return nameof(HouseItemObjective);
                }

                return $"{nameof(HouseItemObjective)}-{houseItem.Name}";
            }
        }

        protected override void SubscribeToEvents()
        {
            Events.Game.Player.OnHouseItemBought += OnHouseItemBought;
            Events.Game.Player.OnHouseItemChanged += OnHouseItemChanged;
        }

        /// <summary>
        /// Changes reported with isChangedForFirstTime false add nothing.
        /// </summary>
        private void OnHouseItemChanged(bool isChangedForFirstTime)
        {
            if (achievementObjectiveParameter != AchievementObjectiveParameter.FillAllSlots)
            {
                return;
            }

            if (isChangedForFirstTime)
            {
                IncreaseProgress();
            }
        }

        /// <summary>
        /// The bought item is not compared with houseItem, so any purchase counts; houseItem only
        /// affects display and analytics.
        /// </summary>
        private void OnHouseItemBought(HouseItem item)
        {
            if (achievementObjectiveParameter != null)
            {
                return;
            }

            IncreaseProgress();
        }

        protected override void UnsubscribeFromEvents()
        {
            // Detaches the same two handlers that SubscribeToEvents attaches, so the two methods
            // must be kept in step.
            Events.Game.Player.OnHouseItemBought -= OnHouseItemBought;
            Events.Game.Player.OnHouseItemChanged -= OnHouseItemChanged;
        }
    }
}
