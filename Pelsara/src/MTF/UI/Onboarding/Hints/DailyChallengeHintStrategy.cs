/*
 * Decides whether the daily challenge hint applies and what it shows and does. The pet's own needs
 * are checked before the challenge itself, and the hint then shows the current objective's texture
 * and opens the arcade when clicked.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.UserInterface;
using Pelsara.Framework.Services;
using Pelsara.MTF.Player;

namespace Pelsara.MTF.UI.Onboarding.Hints
{
    /// <summary>
    /// Hints at the daily challenge only while the pet has no pressing need of its own.
    /// </summary>
    public class DailyChallengeHintStrategy : HintStrategy
    {
        ServiceReference<IDailyChallengeService> dailyChallengeServiceReference = new ServiceReference<IDailyChallengeService>();

        public override int GetPriority()
        {
            return 4;
        }

        public override bool IsApplicable()
        {
            if(IsHungry())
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

            // The null check has to come before the IsComplete read below, or a missing objective
            // would throw.
            if(dailyChallengeServiceReference.Reference.CurrentObjective == null)
            {
                return false;
            }

            if(dailyChallengeServiceReference.Reference.CurrentObjective.IsComplete)
            {
                return false;
            }

            return true;
        }

        public override ILoadableTexture GetHintTexture()
        {
            // CurrentObjective is read again here without a null check, so this relies on
            // IsApplicable having just returned true for the same objective.
            MTF.Objectives.MinigameObjective currentObjective =
                    dailyChallengeServiceReference.Reference.CurrentObjective;
            return currentObjective.GUITexture;
        }

        public override System.Action GetOnClickAction()
        {
            // Only the arcade is opened, not the challenge minigame itself.
            return () => Services.WindowService.Open(WindowID.Arcade);
        }
    }
}
