using System.Collections;

namespace Pelsara.MTF.UI.Evolution
{
    /// <summary>
    /// The step the evolution tutorial plays in: displayed only when the tutorial asks for it, and
    /// held open until the tutorial reports it has been shown.
    /// </summary>
    public class EvolutionTutorialAnimationStepGUI : EvolutionAnimationStepGUIBase
    {
        private bool display;
        private bool showedTutorial;

        public override bool ShouldBeDisplayed
        {
            get { return display; }
        }

        protected override bool ShouldWaitForTap
        {
            get { return false; }
        }

        public void SetDisplay(bool display)
        {
            this.display = display;
        }

        public void ShowedTutorial()
        {
            showedTutorial = true;
        }

        protected override IEnumerator ShowAnimatedEnumerator()
        {
            while (!showedTutorial)
            {
                yield return null;
            }
        }

        protected override void ResetToDefault()
        {
            display = false;
            showedTutorial = false;
        }
    }
}
