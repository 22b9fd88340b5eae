/*
 * Shows a town tamagotchi that plays a spawned walk or idle sequence and reports back when a
 * walking sequence ends. Show runs base.Show, creates the sequence controller on first use and
 * binds it to the new instance. Idle visuals loop from a random start time. Walking visuals start
 * a routine that waits for the director to finish, then clears the visual and invokes the
 * callback. Clear uses the controller, so it expects a Show with the prefab assigned to have run
 * first, and it stops any pending wait. OnValidate checks scene placement and the wrap mode of the
 * sequence prefab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelsara.MTF.Player;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Timelines;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;

namespace Pelsara.MTF.Gameplay.Tamatown
{
	public class TamatownTamagotchiVisual : TamagotchiVisuals.TamagotchiVisual, IPointerClickHandler
	{
		[SerializeField] GameObject townSequencePrefab;
		[SerializeField][Tooltip("if left empty, all are allowed")] List<TamagotchiID> allowedTamagotchis;
		[SerializeField] bool isIdle;
		public bool IsIdle { get { return isIdle; } }
		
		TamaWalkInTownSequenceController tamaWalkInTownSequenceController;
		Routine waitForCompleteRoutine;
		
		/// <summary>
		/// A null or empty list lets every tamagotchi through; otherwise membership in the list
		/// decides.
		/// </summary>
		public bool IsTamagotchiAllowed(TamagotchiID tamagotchiID)
		{
			if(allowedTamagotchis == null || allowedTamagotchis.Count == 0)
				return true;
			
			return allowedTamagotchis.Contains(tamagotchiID);
		}
		
		
		/// <summary>
		/// If the prefab is missing, it logs an error and returns after base.Show, so no sequence
		/// plays and sequenceCompleteCallback is never called.
		/// </summary>
		public void Show(ITamagotchiWithCostume tamagotchiWithCostume, Action<TamatownTamagotchiVisual> sequenceCompleteCallback)
		{
			base.Show(tamagotchiWithCostume, true);
			
			if (townSequencePrefab != null) 
			{
				// The controller is created once and reused by later Show calls, because Clear
				// only clears it and never destroys it.
				if(tamaWalkInTownSequenceController == null)
				{
					GameObject spawnedTownSequence = Instantiate(townSequencePrefab, transform);
					tamaWalkInTownSequenceController = spawnedTownSequence.GetComponent<TamaWalkInTownSequenceController>();	
				}
			} 
			else
			{
				Debug.LogError("Missing townSequencePrefab", gameObject);
				return;
			}
			
			// Setup runs on every Show so the reused controller binds to the instance that
			// base.Show just created.
			tamaWalkInTownSequenceController.Setup(CurrentInstance);
			
			Debug.Log("Starting new TamatownTamagotchiVisual sequence controller", this);
			
			if(isIdle)
				tamaWalkInTownSequenceController.PlayAtRandomStartTime();
			else
				tamaWalkInTownSequenceController.Play();
			
			if(CurrentTamagotchiID.IsHoldingGift)
				Services.GiftsService.SpawnVisual(CurrentInstance.transform);
			
			// Only walking visuals get a completion routine, so idle visuals never invoke
			// sequenceCompleteCallback.
			if(!isIdle)
			{
				// This only logs a warning, and the new routine's reference replaces the old one.
				if(waitForCompleteRoutine != null)
					Debug.LogWarning("waitForCompleteRoutine was not yet completed");
				
				waitForCompleteRoutine = Routine.Start(WaitForCompletionEnumerator(sequenceCompleteCallback), this);
			}
		}
		
		
		/// <summary>
		/// The pending wait is stopped here, so clearing a walking visual by hand stops the wait
		/// before it can invoke the completion callback.
		/// </summary>
		public override void Clear()
		{
			tamaWalkInTownSequenceController.Clear();
			
			if(waitForCompleteRoutine != null)
			{
				waitForCompleteRoutine.Stop();
				waitForCompleteRoutine = null;
			}
			
			base.Clear();
		}
		
		IEnumerator WaitForCompletionEnumerator(Action<TamatownTamagotchiVisual> sequenceCompletCallback)
		{
			// This skips one frame so the wait on the director starts on the frame after Play.
			yield return null;
			yield return tamaWalkInTownSequenceController.PlayableDirector.WaitFor(true);
			// Clear runs before the callback, so the callback receives a visual that is already
			// cleared.
			Clear();
			sequenceCompletCallback(this);
		}
		
		public void OnPointerClick(PointerEventData eventData)
		{
			// A tap does something only while the shown tamagotchi holds a gift.
			if(CurrentTamagotchiID.IsHoldingGift)
				Services.GiftsService.GiveGift();
		}
		
		void OnValidate()
		{
			if (townSequencePrefab == null)
			{
				Debug.LogWarning("townSequencePrefab is not assigned!", gameObject);
				return;
			}

			if (gameObject.IsPrefab())
				return; // can't validate if it's not under a TamatownTamagotchiService
			
			
			// validate whether the visual's sequence prefab has the correct wrap mode
			
			TamaWalkInTownSequenceController tamaWalkInTownSequenceController = townSequencePrefab.GetComponent<TamaWalkInTownSequenceController>();
			
			// Idle visuals must be among the children of IdleVisualsTransform and must loop, while
			// walking visuals must be among the children of WalkingVisualsTransform and use no
			// wrap mode.
			var tamatownService = transform.GetComponentInParent<TamatownTamagotchiService>();
			if (isIdle)
			{
				// check whether in correct list
				Transform[] idleVisualsParents = tamatownService.IdleVisualsTransform.GetChildren();
				Transform foundTransform = Array.Find(idleVisualsParents, t => t == transform);
				if (foundTransform == null)
					Debug.LogWarning("Visual is marked as idle but is not in idle sequences!", gameObject);
				
				// check prefab
				if (tamaWalkInTownSequenceController.PlayableDirector.extrapolationMode != DirectorWrapMode.Loop)
					Debug.LogWarning("townSequencePrefab should have looping wrap mode cause this is an idle sequence", gameObject);
			}
			else
			{
				// check whether in correct list
				Transform[] walkingVisualsTransforms = tamatownService.WalkingVisualsTransform.GetChildren();
				Transform foundTransform = Array.Find(walkingVisualsTransforms, t => t == transform);

				if (foundTransform == null)
					Debug.LogWarning("Visual is marked as non-idle but is not in walking sequences!", gameObject);
				
				// check prefab
				if (tamaWalkInTownSequenceController.PlayableDirector.extrapolationMode != DirectorWrapMode.None)
					Debug.LogWarning("townSequencePrefab should have no wrap mode cause this is a walking sequence", gameObject);
			}
		}
	}
}
