/*
 * Base for the hint strategies. Each subclass supplies a priority, an applicability test, a
 * texture and a click action. It can reuse the helpers here, which read stat telegraph flags and
 * test the shared food conditions.
 */
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Activities;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Sheets;

namespace Pelsara.MTF.UI.Onboarding.Hints
{
    public abstract class HintStrategy : Strategy.IStrategy
    {
        public abstract int GetPriority();

        public abstract bool IsApplicable();

        public abstract ILoadableTexture GetHintTexture();

        public abstract System.Action GetOnClickAction();

        /// <summary>
        /// These three helpers each report the stat's CanTelegraph flag, not its raw value.
        /// </summary>
        protected bool IsHungry()
        {
            return StatType.Hunger.CanTelegraph;
        }

        protected bool IsSleepy()
        {
            return StatType.Sleepiness.CanTelegraph;
        }

        protected bool HasUrgency()
        {
            return StatType.Urgency.CanTelegraph;
        }

        /// <summary>
        /// Requires all three: Eating can be performed, its stat is not above the sheet maximum,
        /// and the dinner room is shown.
        /// </summary>
        protected bool HasRequiredFoodConditions()
        {
            // Eating Activity conditions
            ActivityID activityID = ActivityID.Eating;
            if (!activityID.CheckIfCanPerform())
            {
                return false;
            }

            // Is not to full
            if (activityID.StatType.Value > GeneralSheet.Hints.MaximumHungerValue)
            {
                return false;
            }

            // DInner room is focussed
            if (WindowID.RoomWindowIDs.DinnerRoom.Window.State != WindowState.Shown)
            {
                return false;
            }

            return true;
        }
    }
}
