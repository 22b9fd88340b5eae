/*
 * Builds a hint from the current career path's requirements. IsApplicable picks one objective: the
 * first food objective in the dinner room, a random requirement anywhere else. It rejects the hint
 * when there is no career, when the career is complete, or when the chosen objective fails its
 * type-specific checks. The chosen objective is stored in a field, so GetHintTexture and
 * GetOnClickAction rely on IsApplicable having run first and returned true.
 */
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Activities;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.General;
using Pelsara.MTF.Objectives;

namespace Pelsara.MTF.UI.Onboarding.Hints
{
    public class CareerHintStrategy : HintStrategy
    {
        /// <summary>
        /// Cleared and set again on every IsApplicable call, then read by GetHintTexture.
        /// </summary>
        private Objective objective;
        /// <summary>
        /// Assigned only in GetHintTexture, when the objective is IOnThoughtClickable;
        /// GetOnClickAction returns it as it stands.
        /// </summary>
        private System.Action onClickAction;

        /// <summary>
        /// Returns 2, compared with 1 for EvolutionFoodHintStrategy and 3 for MinigameHintStrategy;
        /// the strategy container decides how priorities are used.
        /// </summary>
        public override int GetPriority()
        {
            return 2;
        }

        public override bool IsApplicable()
        {
            // Check if has career
            if(Services.CareerPathService.CurrentCareerPath == null)
            {
                return false;
            }

            // Career is complete
            if(Services.CareerPathService.IsComplete)
            {
                return false;
            }

            // When the dinner room is focused, the choice is limited to food objectives.
            bool isFocusedOnDinnerRoom = Services.WindowService.FocussedWindow == WindowID.RoomWindowIDs.DinnerRoom;

            // Get random objective
            var objectives = Services.CareerPathService.Requirements;
            objective = null;
            if (isFocusedOnDinnerRoom)
            {
                // The scan stops at the first FoodItemObjective; if there is none, objective stays
                // null and the check below rejects the hint.
                for (int i = 0; i < objectives.Count; ++i)
                {
                    if (objectives[i] is FoodItemObjective)
                    {
                        objective = objectives[i];
                        break;
                    }
                }
                
            }
            else
            {
                // Outside the dinner room any requirement type can be picked; a type with no
                // branch below falls through and returns true.
                objective = objectives.Random();
            }

            if (objective == null)
            {
                return false;
            }

            // Career food food hint 
            if (objective is FoodItemObjective)
            {
                // A completed food objective is not rejected: a new requested food item is
                // generated and the remaining checks decide.
                if (objective.IsComplete)
                {
                    Singleton<ActiveTamagotchi>.Instance.RequestFoodData.GenerateRequestFoodItem();
                }

                // This helper also needs the dinner room to be shown, so a food objective picked
                // outside the dinner room is rejected here.
                if (!HasRequiredFoodConditions())
                {
                    return false;
                }

                if (!IsHungry())
                {
                    return false;
                }
            }

            // Career minigame hint 
            if (objective is MinigameObjective)
            {
                if (objective.IsComplete)
                {
                    return false;
                }

                // A minigame hint needs the Playing activity to be performable and the dinner room
                // to be hidden.
                if(!ActivityID.Playing.CheckIfCanPerform())
                {
                    return false;
                }

                if(WindowID.RoomWindowIDs.DinnerRoom.Window.State == WindowState.Shown)
                {
                    return false;
                }
            }

            // Career costume item hint
            if (objective is CostumeItemObjective costumeItemObjective)
            {
                // No hint when the tamagotchi already wears the costume item the objective asks
                // for.
                if (Singleton<ActiveTamagotchi>.Instance.CostumeItem == costumeItemObjective.CostumeItem)
                {
                    return false;
                }
                if (WindowID.RoomWindowIDs.DinnerRoom.Window.State == WindowState.Shown)
                {
                    return false;
                }
            }

            return true;
        }

        public override ILoadableTexture GetHintTexture()
        {
            // The click action is captured here, so GetOnClickAction has to be called after this
            // method, as HintsController does.
            if (objective is IOnThoughtClickable onThoughtClickable)
            {
                onClickAction = onThoughtClickable.OnThoughtClicked;
            }

            return objective.GUITexture;
        }

        public override System.Action GetOnClickAction()
        {
            return onClickAction;
        }
    }
}
