/*
 * Tracks the active tamagotchi's career path: its generated list of objective requirements, two
 * reward flags, and whether the completed career has been acknowledged. It is serialized as a
 * field of ActiveTamagotchi. Initialize runs after loading or first-time setup. It picks a career
 * for an adult that has none, subscribes to requirement progress and to evolution and tamagotchi
 * events, and registers itself as ICareerPathService. Evolving, sending to town and starting a new
 * tamagotchi all reset it. Requirement progress is turned into career progress events, completion
 * events and analytics.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Pelsara.MTF.CareerPaths;
using Pelsara.Framework.Routines;
using Pelsara.MTF.Objectives;
using UnityEngine;
using Pelsara.MTF.UI.AlertIcons;
using Pelsara.Framework.UserInterface;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.General;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.Snapshots;
using Pelsara.MTF.UI.Generic;

namespace Pelsara.MTF.Player
{
	[DependsOn(typeof(SnapshotSystem))]
	[DependsOn(typeof(Gameplay.Locations.LocatorService))]
	[TweakableClass("Objectives")]
	public class CareerPathData : ICareerPathService, IAlertSource
	{
		public event System.Action<ShowAlertInfo> ShowAlertEvent;

		bool ICareerPathService.HasReceivedCoinsReward => hasReceivedCoinsReward;

		bool ICareerPathService.HasReceivedDiamondsReward => hasReceivedDiamondsReward;

		/// <summary>
		/// True while a completed career has not been acknowledged, or while any single requirement
		/// reports its own alert.
		/// </summary>
		bool IAlertSource.HasAlert
		{
			get
			{
				if (!isSeenCompleted && IsComplete)
					return true;

				for (int i = 0; i < requirements.Count; i++)
				{
					IAlertSource objective = requirements[i];
					if (objective.HasAlert)
						return true;
				}

				return false;
			}
		}

		[SerializeField] private CareerPath currentCareerPath;
		[SerializeField] private bool hasReceivedCoinsReward;
		[SerializeField] private bool hasReceivedDiamondsReward;
		[SerializeField] private bool isSeenCompleted = false;
		[SerializeField] private List<Objective> requirements = new List<Objective>();

		CareerPath ICareerPathService.CurrentCareerPath => currentCareerPath;
		
		List<Objective> ICareerPathService.Requirements => requirements;

		public float Progress
		{
			get
			{
				// An empty list counts as fully done. Otherwise the result is the mean progress:
				// requirements at 1, 0.5 and 0 give 0.5.
				if (requirements.Count == 0)
					return 1;

				float progress = 0;
				
				for (int i = 0; i < requirements.Count; i++)
				{
					progress += requirements[i].Progress;	
				}
				return progress / requirements.Count;
			}
		}

		/// <summary>
		/// Returns the first requirement assignable to T, or null when there is no career or no
		/// match.
		/// </summary>
		T ICareerPathService.GetRequirementOfType<T>()
		{
			if (currentCareerPath == null || requirements == null)
				return null;
				
			for (int i = 0; i < requirements.Count; i++)
			{
				var objective = requirements[i] as T;
				if (objective != null)
					return objective;
			}

			return null;
		}

		public bool IsComplete
		{
			get
			{
				// With no requirements, for example right after Reset, the loop never runs and
				// this returns true.
				for (int i = 0; i < requirements.Count; i++)
				{
					if (!requirements[i].IsComplete)
						return false;
				}

				return true;
			}
		}

		public bool HasCareer => currentCareerPath != null;

		public void Initialize()
		{
			// An adult without a career gets the first unlocked path, and its requirements are
			// generated into the existing list.
			if (Singleton<ActiveTamagotchi>.Instance.TamagotchiID.EvolutionPhaseID == EvolutionPhaseID.Adult && currentCareerPath == null)
			{
				currentCareerPath = GetAnUnlockedCareerPathForTamagotchi(Singleton<ActiveTamagotchi>.Instance.TamagotchiID);
				currentCareerPath.GenerateRequirements(requirements);
			}
			
			// A loaded career has its requirements in the list already, so only the progress
			// handlers need attaching.
			if (currentCareerPath != null)
			{
				ListenToRequirementsProgress();
			}

			Events.Game.Evolution.OnEvolved += OnEvolved;
			Events.Game.Tamagotchi.OnSentToTown += OnSentToTown;
			Events.Game.Tamagotchi.OnNewStarted += OnNewStarted;
			Loader.OnCanUnloadCheckEvent += CanUnloadCheck;
			if (TweakPanel.BuildHasTweakPanel)
			{
				TweakPanel.UnregisterTweakableObject(this);
				TweakPanel.RegisterTweakableObject(this);
			}

			ServiceLocator.Instance.RegisterInstance<ICareerPathService>(this);
		}

		private CareerPath GetAnUnlockedCareerPathForTamagotchi(Gameplay.TamagotchiID tamagotchiID)
		{
			// Scans in list order for an unlocked path and falls back to the first path when every
			// path is locked.
			IList<CareerPath> careerPaths = CareerPaths.CareerPaths.GetCareerPaths(Singleton<ActiveTamagotchi>.Instance.TamagotchiID);
			for (int i = 0; i < careerPaths.Count; i++)
			{
				if (!careerPaths[i].IsLocked)
					return careerPaths[i];
			}

			Debug.LogWarning("There are no unlocked careers for this tama, using a locked career");
			return careerPaths[0];
		}

		private void OnNewStarted(Gameplay.TamagotchiID tamagotchiID)
		{
			Reset();
		}

		private void OnSentToTown(Gameplay.TamagotchiID tamagotchiID)
		{
			Reset();
		}

		[TweakAction]
		public void CheatCompletion()
		{
			if (currentCareerPath == null)
			{
				Debug.LogWarning("No career active");
				return;
			}

			for (int i = 0; i < requirements.Count; i++)
			{
				requirements[i].CheatCompletion();
			}
		}

		/// <summary>
		/// Each requirement is released before the list is cleared. Both reward flags and the seen
		/// flag go back to false, and HasCareer becomes false.
		/// </summary>
		public void Reset()
		{
			for (int i = 0; i < requirements.Count; i++)
			{
				requirements[i].Release();
			}
			hasReceivedCoinsReward = false;
			hasReceivedDiamondsReward = false;
			isSeenCompleted = false;
			currentCareerPath = null;
			requirements.Clear();
		}

		private bool CanUnloadCheck(ILoadable loadable)
		{
			// Keeps the current career's GUI texture from being unloaded; with no career, this
			// check allows any unload.
			if (currentCareerPath == null)
				return true;

			return loadable != currentCareerPath.GUITexture;
		}

		/// <summary>
		/// Disables the career when evolving
		/// </summary>
		private void OnEvolved(Gameplay.TamagotchiID from, Gameplay.TamagotchiID to)
		{
			// Every evolution resets the career. Only an evolution into the adult phase queues the
			// careers window through the game state machine.
			Reset();

			if (to.EvolutionPhaseID != EvolutionPhaseID.Adult)
				return;
			Singleton<GameStateMachine>.Instance.EnqueueSequence(
				() => Routine.Start(OpenCareerWindow()),
				WindowID.Careers);
		}

		private IEnumerator OpenCareerWindow()
		{
			// Waits for the 1.5 second fade-in to finish before opening the window, then starts a
			// 0.5 second fade-out without waiting for it.
			yield return SingletonBehaviour<FullScreenFade>.Instance.FadeIn(1.5f).WaitForCompletionEnumerator();
			WindowID.Careers.Window.Open();
			SingletonBehaviour<FullScreenFade>.Instance.FadeOut(0.5f);
		}

		public void StartCareerPath(CareerPath careerPath)
		{
			// Starting the path that is already active returns early, so its progress is not
			// wiped.
			if(currentCareerPath == careerPath)
				return;
			
			Reset();

			currentCareerPath = careerPath;
			currentCareerPath.GenerateRequirements(requirements);
			ListenToRequirementsProgress();
			
			TryToEquipCostume();
		}
		
		private void TryToEquipCostume()
		{
			// The career's costume is put on only if it is unlocked and owned.
			if (currentCareerPath.CostumeItem.IsLocked || !currentCareerPath.CostumeItem.IsOwned)
				return;
			
			Singleton<ActiveTamagotchi>.Instance.SetCostume(currentCareerPath.CostumeItem);
		}

		void ICareerPathService.ReportProgress(Objective careerPathRequirement)
		{
		}

		void ICareerPathService.ReceivedCoinsReward()
		{
			hasReceivedCoinsReward = true;
		}

		void ICareerPathService.ReceivedDiamondsReward()
		{
			hasReceivedDiamondsReward = true;
		}
		
		private void ListenToRequirementsProgress()
		{
			for (int i = 0; i < requirements.Count; i++)
			{
				requirements[i].OnProgressEvent += OnRequirementProgress;
			}
		}

		private void OnRequirementProgress(Objective requirement)
		{
			// Dispatch event
			Events.Game.Careers.OnProgress.Dispatch(currentCareerPath, requirement);

			// Send analytics
			if (requirement.IsComplete)
			{
				// Per-objective analytics are sent each time a progress event arrives from a
				// requirement that is complete.
				AchievementEvent.Send(AchievementEvent.AchievmentType.career_objective, requirement.AnalyticsName);
			}

			// On the first completion of this path, PlayerData records it and OnNewCompleted
			// fires. OnCompleted and the analytics fire on every progress event received while all
			// requirements are complete.
			if (IsComplete)
			{
				if (!currentCareerPath.HasEverCompletedCareer)
				{
					Singleton<PlayerData>.Instance.SetHasCareerCompleted(currentCareerPath);
					Events.Game.Careers.OnNewCompleted.Dispatch(currentCareerPath);
				}
				Events.Game.Careers.OnCompleted.Dispatch(currentCareerPath);
				
				// Send analytics
				AchievementEvent.Send(AchievementEvent.AchievmentType.career_completed, requirement.AnalyticsName);
			}
		}

		void IAlertSource.ReportAlertSeen()
		{
			// Acknowledging has no effect until the career is complete. It then also clears the
			// alert of each requirement that still has one.
			if (!IsComplete)
				return;

			isSeenCompleted = true;

			for (int i = 0; i < requirements.Count; i++)
			{
				IAlertSource objective = requirements[i];
				if (objective.HasAlert)
					objective.ReportAlertSeen();
			}
		}
	}
}
