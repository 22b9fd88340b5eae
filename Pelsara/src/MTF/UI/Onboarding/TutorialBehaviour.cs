/*
 * Runs a scripted tutorial tied to a window. When the window shows and the tutorial isn't
 * complete, it starts the tutorial at once if it is active. Otherwise it polls each frame until
 * the tutorial becomes active or the object is deactivated. Starting applies the tutorial's
 * interaction and back-button settings, installs this behaviour as the window manager's navigation
 * filter and runs PlayEnumerator. StopTutorial, reached on completion or when the window hides,
 * undoes all of that and hides the overlays.
 */
using System.Collections;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.WindowManager;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
	public abstract class TutorialBehaviour : MonoBehaviour, IOnWindowShow, IOnWindowHide, INavigationFilter
	{
		private bool isStarted;

		private Routine playRoutine;

		protected abstract TutorialID TutorialID { get; }

		protected abstract IEnumerator PlayEnumerator();

		void IOnWindowShow.OnWindowShow()
		{
			if (!TutorialID.IsComplete)
			{
				if (TutorialID.IsActive)
				{
					StartTutorial();
				}
				else
				{
					Routine.Start(WaitForTutorialEnumerator());
				}
			}
		}

		private IEnumerator WaitForTutorialEnumerator()
		{
			while (!TutorialID.IsActive && base.gameObject.activeSelf)
			{
				yield return null;
			}
			if (TutorialID.IsActive)
			{
				StartTutorial();
			}
		}

		private void StartTutorial()
		{
			if (ActiveTamagotchiVisual.HasInstance())
			{
				ActiveTamagotchiVisual.Instance.SetAllowInteracting(TutorialID.AllowInteractionAtStart);
			}
			Services.WindowService.SetAllowBackButton(TutorialID.AllowBackButton);
			isStarted = true;
			TutorialID.OnCompleteEvent += StopTutorial;
			((TamagotchiWindowManager)Services.WindowService).SetNavigationFilter(this);
			playRoutine = Routine.Start(PlayEnumerator());
		}

		protected void StopTutorial()
		{
			if (isStarted)
			{
				// The back button is restored only when no other tutorial has become active
				// meanwhile, so a following tutorial keeps its own setting.
				if (Services.OnboardingService.ActiveTutorial == null || Services.OnboardingService.ActiveTutorial == TutorialID)
				{
					Services.WindowService.SetAllowBackButton(true);
				}
				TutorialID.OnCompleteEvent -= StopTutorial;
				((TamagotchiWindowManager)Services.WindowService).SetNavigationFilter(null);
				playRoutine.Stop();
				HideTutorialOverlays();
				isStarted = false;
				if (ActiveTamagotchiVisual.HasInstance())
				{
					ActiveTamagotchiVisual.Instance.SetAllowInteracting(true);
				}
			}
		}

		protected virtual void OnWindowHide()
		{
		}

		void IOnWindowHide.OnWindowHide()
		{
			if (isStarted)
			{
				// Tutorials marked AlwaysShow are deactivated in the onboarding service before the
				// stop.
				if (TutorialID.AlwaysShow)
				{
					Services.OnboardingService.DeactivateCurrentlyActiveTutorial();
				}
				StopTutorial();
				OnWindowHide();
			}
		}

		private static void HideTutorialOverlays()
		{
			SingletonBehaviour<SpeechBubbleOverlay>.Instance.Hide();
			SingletonBehaviour<HandOverlay>.Instance.Hide();
			SingletonBehaviour<SpeechDialogOverlay>.Instance.Hide();
		}

		/// <summary>
		/// Subclasses override this to restrict which windows can be navigated to while the
		/// tutorial runs; by default every navigation is allowed.
		/// </summary>
		protected virtual bool CanPerformNavigation(WindowID windowID)
		{
			return true;
		}

		bool INavigationFilter.CanPerformNavigation(WindowID windowID)
		{
			return CanPerformNavigation(windowID);
		}
	}
}
