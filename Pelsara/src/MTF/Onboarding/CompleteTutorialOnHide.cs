/*
 * Marks the configured tutorial as complete when the window it sits on starts hiding.
 */
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.MTF.Onboarding
{
	public class CompleteTutorialOnHide : MonoBehaviour, IOnWindowHide
	{
		[SerializeField]
		private TutorialID tutorialID;

		void IOnWindowHide.OnWindowHide()
		{
			tutorialID.SetComplete();
		}
	}
}
