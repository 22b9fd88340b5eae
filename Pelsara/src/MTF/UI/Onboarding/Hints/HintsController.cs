/*
 * Drives the thinking-bubble hints for a window. On initialization it fills the static strategy
 * container with four strategies, only if that container is still null, and caches two wait
 * objects. When the window is shown and the last mandatory tutorial is complete, it starts a loop.
 * Each second the loop asks the container for an applicable strategy; when one is found, it shows
 * that strategy's texture and click action in the bubble, then waits for the show duration plus
 * the interval. Hiding the window hides the bubble and stops the loop.
 */
using System.Collections;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.General;
using Pelsara.MTF.Sheets;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding.Hints
{
    public class HintsController : MonoBehaviour, IOnWindowInitialized, IOnWindowShow, IOnWindowHide
    {
        [SerializeField]
        private Sprite minigameHintIcon;

        /// <summary>
        /// Static, so every HintsController shares the strategies built by the first one
        /// initialized, including that instance's minigame icon.
        /// </summary>
        private static Strategy.StrategyContainer<HintStrategy> hintStrategyContainer;

        private Routine showHintsRoutine;

        private WaitForSeconds waitForNextHint;

        private WaitForSeconds waitOneSecond;

        public void OnWindowInitialized(Window window)
        {
            // A new loadable is made on every initialization but is only used when the container
            // is still null.
            ILoadableTexture minigameHintIconLoadable = new PreloadedTexture(minigameHintIcon);

            if(hintStrategyContainer == null)
            {
                hintStrategyContainer = new Strategy.StrategyContainer<HintStrategy>();
                hintStrategyContainer.AddStrategy(new DailyChallengeHintStrategy());
                hintStrategyContainer.AddStrategy(new MinigameHintStrategy(minigameHintIconLoadable));
                hintStrategyContainer.AddStrategy(new CareerHintStrategy());
                hintStrategyContainer.AddStrategy(new EvolutionFoodHintStrategy());
            }

            // For example, a show duration of 3 and an interval of 2 give a 5-second wait after
            // each shown hint, before the next one-second poll.
            waitForNextHint = new WaitForSeconds(GeneralSheet.Hints.ShowDuration + GeneralSheet.Hints.ShowInterval);
            waitOneSecond = new WaitForSeconds(1f);
        }

        public void OnWindowShow()
        {
            // Until the last mandatory tutorial is complete, the loop is not started at all.
            if (!Pelsara.MTF.Onboarding.TutorialID.LastMandatoryTutorial.IsComplete)
            {
                return;
            }

            showHintsRoutine = Routine.Start(ShowHintsEnumerator());
        }

        public void OnWindowHide()
        {
            SingletonBehaviour<ThinkingBubbleOverlay>.Instance.Hide();
            if(showHintsRoutine != null)
            {
                // Stopping and clearing the routine lets the next OnWindowShow start a fresh loop.
                showHintsRoutine.Stop();
                showHintsRoutine = null;
            }
        }

        private IEnumerator ShowHintsEnumerator()
        {
            while(true)
            {
                // The one-second wait comes first, so even the first hint appears at least a
                // second after the window is shown.
                yield return waitOneSecond;

                HintStrategy hintStrategy = hintStrategyContainer.GetApplicableStrategy();
                if(hintStrategy == null)
                {
                    continue;
                }

                // GetHintTexture runs before GetOnClickAction because CareerHintStrategy sets its
                // click action inside GetHintTexture.
                ILoadableTexture hintTexture = hintStrategy.GetHintTexture();

                SingletonBehaviour<ThinkingBubbleOverlay>.Instance.Show(
                    hintTexture.GetTextureInstantly(),
                    GeneralSheet.Hints.ShowDuration,
                    true,
                    hintStrategy.GetOnClickAction()
                    );

                yield return waitForNextHint;
            }
        }

    }
}
