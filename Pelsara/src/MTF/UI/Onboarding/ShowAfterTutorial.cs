/*
 * Visible once the tutorial is complete; it re-checks when the tutorial completes and unsubscribes
 * when destroyed.
 */
namespace Pelsara.MTF.UI.Onboarding
{
	public class ShowAfterTutorial : VisibleBasedOnTutorial
	{
		protected override bool GetCanShowInternal()
		{
			return tutorialID.IsComplete;
		}

		protected override void InitializeInternal()
		{
			tutorialID.OnCompleteEvent += UpdateVisibility;
		}

		private void OnDestroy()
		{
			tutorialID.OnCompleteEvent -= UpdateVisibility;
		}
	}
}
