/*
 * Suggests the arcade when there is no career path, none of Hunger, Sleepiness or Urgency can
 * telegraph, and the main room window is shown. It returns the icon passed to its constructor and,
 * on click, opens the Arcade window.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Activities;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Objectives;
using Pelsara.MTF.Player;

namespace Pelsara.MTF.UI.Onboarding.Hints
{
    public class MinigameHintStrategy : HintStrategy
    {
        private ILoadableTexture hintTexture;

        public MinigameHintStrategy(ILoadableTexture hintTexture)
        {
            this.hintTexture = hintTexture;
        }

        /// <summary>
        /// Returns 3, compared with 2 for CareerHintStrategy and 1 for EvolutionFoodHintStrategy.
        /// </summary>
        public override int GetPriority()
        {
            return 3;
        }

        public override bool IsApplicable()
        {
            // Any career path turns this hint off, while CareerHintStrategy requires one, so for
            // these two strategies the career path decides which can apply.
            if(Services.CareerPathService.CurrentCareerPath != null)
            {
                return false;
            }

            // Any need that can telegraph blocks this hint.
            if (IsHungry())
            {
                return false;
            }

            if (IsSleepy())
            {
                return false;
            }

            if (HasUrgency())
            {
                return false;
            }

            if (WindowID.RoomWindowIDs.MainRoom.Window.State != WindowState.Shown)
            {
                return false;
            }

            return true;
        }

        public override ILoadableTexture GetHintTexture()
        {
            return hintTexture;
        }

        public override Action GetOnClickAction()
        {
            // Returns a new lambda on each call; it opens Arcade through the window service when
            // the bubble is clicked.
            return () => Services.WindowService.Open(WindowID.Arcade);
        }
    }
}
