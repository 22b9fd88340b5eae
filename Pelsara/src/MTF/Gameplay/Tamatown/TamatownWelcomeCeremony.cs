using System.Collections;
using System.Collections.Generic;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.General;
using Pelsara.MTF.Memories;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Rewards;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.EventSystems;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;

namespace Pelsara.MTF.Gameplay.Tamatown
{
	/// <summary>
	/// The welcome sequence: welcomer pets, an intro timeline, a looping timeline with confetti,
	/// one-time rewards, then the career photo. Tapping the screen afterwards retakes the photo.
	/// </summary>
	public class TamatownWelcomeCeremony : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField] GameObject careerCeremonyIntroPrefab;
		[SerializeField] GameObject careerCeremonyLoopingPrefab;
		[SerializeField] GameObject confettiParticlesGO;
		[SerializeField] CameraPositionComponent cameraPosition;
		/// <summary>
		/// The actual number of welcomers is the smaller of this and the eligible unlocked pets,
		/// and can be zero.
		/// </summary>
		[SerializeField] int maxWelcomerCount = 3;
		
		List<GameObject> welcomeTamagotchiGOs = new List<GameObject>();

		TamagotchiWelcomeCeremonySequenceController careerCeremonyIntroController;
		TamagotchiWelcomeCeremonySequenceController careerCeremonyLoopingController;
		
		bool readyForPicture;
		bool pictureTaken;
		
		Routine spawnParticlesRoutine;

		public CameraPositionComponent CameraPosition { get { return cameraPosition; } }
		
		public IEnumerator PlayEnumerator()
		{
			// Fetched before the object is disabled. Passing true also finds the controller if it
			// is already inactive.
			ParticleSystemController confettiParticleController = confettiParticlesGO.GetComponentInChildren<ParticleSystemController>(true);
			
			// disable at start to prevent the whole particle thing to be active at start but not responsive cause we have no camera yet
			confettiParticlesGO.SetActive(false);

			
			// SPAWN TAMAS
			SpawnWelcomeTamas();
			
			// MOVE TO CAMERA
			Services.CameraController.MoveToCameraPosition(CameraPosition, CameraMovementType.Room);
			
			
			// INTRO SEQUENCE
			var introSequenceGO = Instantiate(careerCeremonyIntroPrefab, transform);
			introSequenceGO.transform.ResetLocal();
			
			careerCeremonyIntroController = introSequenceGO.GetComponent<TamagotchiWelcomeCeremonySequenceController>();
			careerCeremonyIntroController.Setup(new TamagotchiWelcomeCeremonySequenceController.SetupData(welcomeTamagotchiGOs));
			
			yield return careerCeremonyIntroController.PlayAndWaitFor(true);
			
			// clear and destroy is done cause fixes ghosting camera issues
			careerCeremonyIntroController.ClearAndDestroy();
			
			
			// ENABLE PARTICLES
			// intentionally here so that the prefab is loaded 
			confettiParticlesGO.SetActive(true);
			
			confettiParticleController.Play();
			
			
			// LOOPING SEQUENCE
			var loopingSequenceGO = Instantiate(careerCeremonyLoopingPrefab, transform);
			loopingSequenceGO.transform.ResetLocal();
			
			careerCeremonyLoopingController = loopingSequenceGO.GetComponent<TamagotchiWelcomeCeremonySequenceController>();
			careerCeremonyLoopingController.Setup(new TamagotchiWelcomeCeremonySequenceController.SetupData(welcomeTamagotchiGOs));
			careerCeremonyLoopingController.Play();
			// if we don't do this, one of the idling spawned tamas will appear in a default pose until the end of the welcome ceremony
			careerCeremonyLoopingController.PlayableDirector.Evaluate();
			
			
			// WAIT
			// the wait needs to happen here and not earlier otherwise there may be collision (performance wise)
			// between the new background being loaded and all its resources a bit later
			yield return new WaitForSeconds(2);


			yield return ShowRewardsEnumerator();
			
			yield return new WaitForSeconds(1);
			
			
			// PICTURE
			pictureTaken = false;
			readyForPicture = true;
			// With no moment the flow ends right after the rewards. An already completed moment
			// gets no automatic photo, but a tap can still retake it.
			var moment = GetCareerMoment();
			if (moment == null)
			{
				Debug.LogError("There are no career moments defined for the active tamagotchi! Skipping photo.");
				pictureTaken = true;
			}
			else if (!moment.IsComplete)
			{
				Services.TakePhotoService.MakePhotoOf(moment, OnTakePhotoFlowClosed);
			}
			
			// The confetti routine keeps running after this enumerator returns, until Clear stops
			// it or this object is destroyed.
			spawnParticlesRoutine = Routine.Start(SpawnParticlesEnumerator(confettiParticleController));
			
			// WAIT
			if (moment != null && !moment.IsComplete)
			{
				// Blocks until the photo flow closes. If the flow never reports back, the ceremony
				// never finishes.
				while (pictureTaken == false)
					yield return null;
			}
		}

		IEnumerator SpawnParticlesEnumerator(ParticleSystemController confettiParticleController)
		{
			float prevTime = -1;
			// if we are destroyed, don't continue
			while (this != null)
			{
				// Time dropping below its previous value means the looping timeline wrapped
				// around, so the confetti burst restarts with each loop.
				if (prevTime > careerCeremonyLoopingController.Time)
				{
					confettiParticleController.Play();
				}

				prevTime = careerCeremonyLoopingController.Time;
				yield return null;
			}
		}

		void OnTakePhotoFlowClosed(MemorableMoment moment)
		{
			pictureTaken = true;
		}

		IEnumerator ShowRewardsEnumerator()
		{
			// Reward
			int coinReward = PlayerLevelSheet.GetSendToTamatownCoinReward(PlayerData.Instance.LevelIndex);
			int diamondReward = PlayerLevelSheet.GetSendToTamatownDiamondReward(PlayerData.Instance.LevelIndex);
			// Each reward is marked as received before it is shown, so it is granted only once per
			// career path even if the ceremony replays.
			if (coinReward > 0 && !Services.CareerPathService.HasReceivedCoinsReward)
			{
				Services.CareerPathService.ReceivedCoinsReward();
				yield return RewardWindow.Instance.ShowAndAddCurrencyEnumerator(CurrencyID.Coins, coinReward);
			}
			
			if (diamondReward > 0 && !Services.CareerPathService.HasReceivedDiamondsReward)
			{
				Services.CareerPathService.ReceivedDiamondsReward();
				yield return RewardWindow.Instance.ShowAndAddCurrencyEnumerator(CurrencyID.Diamonds, diamondReward);
			}
		}

		void SpawnWelcomeTamas()
		{
			// remove all that are not allowed
			List<UnlockedTamagotchi> tamas = new List<UnlockedTamagotchi>(PlayerData.Instance.UnlockedTamagotchis);
			// Iterates backwards so RemoveAt doesn't shift entries that have not been checked yet.
			for (int i = tamas.Count - 1; i >= 0; i--)
			{
				if (tamas[i].TamagotchiID == TamagotchiID.Egg ||
				    tamas[i].TamagotchiID == TamagotchiID.Futabatchi)
				{
					tamas.RemoveAt(i);
				}
			}
			
			// prevent spawning of currently active tama (otherwise it'll be displayed with outlines)
			for (int i = tamas.Count - 1; i >= 0; i--)
			{
				if (tamas[i].TamagotchiID == ActiveTamagotchi.Instance.TamagotchiID)
				{
					tamas.RemoveAt(i);
				}
			}
			
			// spawn a few tamas
			tamas.Shuffle();
			var amountToSpawn = Mathf.Min(tamas.Count, maxWelcomerCount);
			for(int i = 0; i < amountToSpawn; i++)
			{
				// Pooled objects must go back through Despawn, which Clear does via
				// DespawnWelcomeTamas.
				var spawnedGO = Pooling.SimplePool.Spawn(tamas[i].GetPrefab(), transform);
				spawnedGO.transform.ResetLocal();
				// so they don't play random phrases. we deactivate on visual
				spawnedGO.GetComponent<TamagotchiBehaviour>().SetAllowAudio(false);
				welcomeTamagotchiGOs.Add(spawnedGO);
			}
		}
		
		CareerMemorableMoment GetCareerMoment()
		{
			// probably only 1 in 1 request, cause only 1 will be valid
			var careerMoments = MemorableMoments.GetMemorableMomentsFor<CareerMemorableMoment>(ActiveTamagotchi.Instance.TamagotchiID);
			
			CareerMemorableMoment validCareerMoment = null;
			
			for (int i = 0; i < careerMoments.Count; i++)
			{
				if (careerMoments[i].IsValid(Services.CareerPathService.CurrentCareerPath))
				{
					// When several moments are valid, the last valid one wins.
					if (validCareerMoment != null)
					{
						Debug.LogError("More than one career moment available! Taking last.");	
					}
					validCareerMoment = careerMoments[i];
				}
			}
			
			return validCareerMoment;
		}

		public void Clear()
		{
			StopSpawnParticlesRoutine();
			
			DespawnWelcomeTamas();
			
			// Whichever sequence PlayEnumerator has reached; the intro's is already gone once the loop plays.
			if (careerCeremonyIntroController != null)
				careerCeremonyIntroController.ClearAndDestroy();
			if (careerCeremonyLoopingController != null)
				careerCeremonyLoopingController.ClearAndDestroy();
		}

		void StopSpawnParticlesRoutine()
		{
			if(spawnParticlesRoutine != null)
			{
				spawnParticlesRoutine.Stop();
				spawnParticlesRoutine = null;
			}
		}
		
		void DespawnWelcomeTamas()
		{
			for (int i = 0; i < welcomeTamagotchiGOs.Count; i++)
			{
				Pooling.SimplePool.Despawn(welcomeTamagotchiGOs[i]);
			}
			welcomeTamagotchiGOs.Clear();
		}
		
		public void OnPointerClick(PointerEventData eventData)
		{
			// re-take the photo when the user taps on screen while confetti is showing
			if (!readyForPicture)
				return;
			
			CareerMemorableMoment moment = GetCareerMoment();
			if(moment == null)
				return;
			
			Services.TakePhotoService.MakePhotoOf(moment, OnTakePhotoFlowClosed);
		}
	}
}
