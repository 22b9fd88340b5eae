/*
 * Visible only while the tutorial is active; it re-checks visibility whenever the tutorial starts
 * or completes and unsubscribes on destroy.
 */
namespace Pelsara.MTF.UI.Onboarding
{
	public class ShowInTutorial : VisibleBasedOnTutorial
	{
		protected override bool GetCanShowInternal()
		{
			return tutorialID.IsActive;
		}

		protected override void InitializeInternal()
		{
			tutorialID.OnCompleteEvent += UpdateVisibility;
			tutorialID.OnStartEvent += UpdateVisibility;
		}

		private void OnDestroy()
		{
			tutorialID.OnCompleteEvent -= UpdateVisibility;
			tutorialID.OnStartEvent -= UpdateVisibility;
		}
	}
}
