/*
 * Drives the single on-screen active tamagotchi. It is a lazily created singleton that shows the
 * current tamagotchi, mirrors its Dirty stat, telegraphs one stat through animator booleans, and
 * turns taps and drags into petting. Pointer callbacks only record input. Update reapplies
 * dirtiness and runs UpdateDragging each frame, which smooths drag speed, drives the rub animation
 * and pays petting out in chunks. EndRubbingSession closes a rub with one analytics event, one
 * dispatch and a save-dirty mark. A once-per-second routine started in OnEnable picks the stat to
 * telegraph, and SetUpdateTelegraphing lets rubbing and windows pause it.
 */
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.MTF.Activities;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Environments;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.General;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Visuals;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Pelsara.MTF.Gameplay.TamagotchiVisuals
{
	[DependsOn(typeof(ActiveTamagotchi))]
	public class ActiveTamagotchiVisual : TamagotchiVisual, IPointerClickHandler, IDragHandler, IEndDragHandler, IBeginDragHandler
	{
		/// <summary>
		/// Serves both as how long the rub animation keeps playing after movement stops and as the
		/// interval at which accumulated rub time is paid out as petting.
		/// </summary>
		private const float STOP_RUB_ANIMATION_DURATION = 0.5f;
		private const float SHOW_LOVE_AFTER_RUB_TIME = 1f;

		[SerializeField]
		private bool updateTelegraphing = true;

		public bool IsInRubbingSession => isInRubbingSession;

		private bool isTelegraphing = false;
		private bool allowInteracting = true;
		/// <summary>
		/// lastDragDelta holds the latest OnDrag movement and is zeroed at the end of each
		/// UpdateDragging. dragDelta is its smoothed value, and dragDeltaVelocity is the SmoothDamp
		/// state.
		/// </summary>
		private float lastDragDelta = 0f;
		private float dragDelta = 0f;
		private float dragDeltaVelocity = 0f;
		/// <summary>
		/// Set once smoothed drag crosses the rub threshold and kept until EndRubbingSession, so it
		/// spans pauses in movement. While it holds, taps are ignored for non-egg tamagotchis.
		/// </summary>
		private bool isInRubbingSession = false;
		private float stopRubAnimationTimer = 0f;
		private float rubbingTimer = 0f;
		private float analyticEventPetValueBefore = 0f;
		private bool wasPlayingRubAnimation = false;

		private static ActiveTamagotchiVisual instance;
		public static ActiveTamagotchiVisual Instance
		{
			get
			{
				// Returns null until the environment service is ready. The first access after that
				// creates the object, and OnDestroy clears the field so a later access creates a
				// new one.
				if (instance == null)
				{
					// Some objects are trying to get reference to the instance prior the EnvironmentService is ready, do not allow this.
					if (Services.References.EnvironmentService.IsReady == true)
					{
						instance = CreateInstance();
					}
				}
				return instance;
			}
		}

		private SkinnedMeshRaycaster skinnedMeshRaycaster;
		public SkinnedMeshRaycaster SkinnedMeshRaycaster
		{
			get
			{
				if (skinnedMeshRaycaster == null)
				{
					skinnedMeshRaycaster = gameObject.GetOrAddComponent<SkinnedMeshRaycaster>();
				}
				return skinnedMeshRaycaster;
			}
		}

		private Events.Event onClickEvent = new Events.Event(null);
		public event Action OnClickEvent
		{
			add
			{
				onClickEvent += value;
			}

			remove
			{
				onClickEvent -= value;
			}
		}

		private static ActiveTamagotchiVisual CreateInstance()
		{
			GameObject gameObject = new GameObject(nameof(ActiveTamagotchiVisual));
			ActiveTamagotchiVisual instance = gameObject.AddComponent<ActiveTamagotchiVisual>();
			Services.EnvironmentService.OnBeforeSceneUnloadEvent += instance.OnBeforeSceneUnload;
			return instance;
		}

		public static bool HasInstance()
		{
			return instance != null;
		}

		private void OnBeforeSceneUnload(EnvironmentScene environmentScene)
		{
			// Only when the object lives in the scene being unloaded is it deactivated, unparented
			// and moved to DontDestroyOnLoad, so it survives the unload.
			if (gameObject.scene == environmentScene.Scene)
			{
				gameObject.SetActive(false);
				transform.SetParent(null);
				DontDestroyOnLoad(gameObject);
			}
		}

		/// <summary>
		/// Static count of every click that reaches the end of OnPointerClick, including rejected
		/// ones. WaitForTap polls it.
		/// </summary>
		private static int tapCount = 0;
		public static int TapCount => tapCount;

		private void Awake()
		{
			this.WaitForDependencies(Initialize);
		}

		private void Initialize()
		{
			Events.Game.Evolution.OnEvolved += OnEvolved;
			Events.Game.Tamagotchi.OnNewStarted += OnNewTamagotchiStarted;
			Events.Game.Tamagotchi.OnActiveTamaCostumeChanged += OnActiveTamaCostumeChanged;
			UpdateTamagotchi();
		}

		private Routine telegraphRoutine;

		private void OnDisable()
		{
			if (telegraphRoutine != null)
			{
				telegraphRoutine.Stop();
			}
			telegraphRoutine = null;
		}

		private void OnEnable()
		{
			// Before the active tamagotchi is ready, nothing is shown and no telegraph routine is
			// started.
			if (Services.References.ActiveTamagotchi.IsReady == false)
			{
				return;
			}
			// Dirtiness is the Dirty stat inverted: a Dirty value of 0.25 is passed as 0.75.
			TamagotchiBehaviour.SetDirtyness(1 - StatType.Dirty.Value);
			UpdateTamagotchi();
			telegraphRoutine = Routine.Start(UpdateTelegraphingEnumerator(), this);
		}

		protected void OnDestroy()
		{
			Events.Game.Evolution.OnEvolved -= OnEvolved;
			Events.Game.Tamagotchi.OnNewStarted -= OnNewTamagotchiStarted;
			Events.Game.Tamagotchi.OnActiveTamaCostumeChanged -= OnActiveTamaCostumeChanged;
			if (Services.References.EnvironmentService.Exists == true)
			{
				Services.EnvironmentService.OnBeforeSceneUnloadEvent -= OnBeforeSceneUnload;
			}
			instance = null;
		}

		private void OnEvolved(TamagotchiID oldTamagotchiID, TamagotchiID newTamagotchiID)
		{
			UpdateTamagotchi();
		}

		private void OnNewTamagotchiStarted(TamagotchiID tamagotchiID)
		{
			UpdateTamagotchi();
		}

		private void OnActiveTamaCostumeChanged(Items.Costumes.CostumeItem from, Items.Costumes.CostumeItem to)
		{
			UpdateTamagotchi();
		}

		private void UpdateTamagotchi()
		{
			// The evolution, new-tamagotchi and costume events all rebuild the model from the
			// current active tamagotchi, then reapply dirtiness to the new behaviour.
			Show(ActiveTamagotchi.Instance, true);
			TamagotchiBehaviour.SetDirtyness(1 - StatType.Dirty.Value);
		}

		private void Update()
		{
			if (TamagotchiBehaviour == null)
			{
				return;
			}

			if (Application.isPlaying == false)
			{
				return;
			}

			TamagotchiBehaviour.SetDirtyness(1 - StatType.Dirty.Value);

			UpdateDragging();
		}

		private IEnumerator UpdateTelegraphingEnumerator()
		{
			WaitForSeconds waitForSecond = new WaitForSeconds(1f);

			while (true)
			{
				// Ticks once per second and does nothing while the behaviour can't telegraph or
				// updates are paused.
				yield return waitForSecond;

				if (TamagotchiBehaviour.CanTelegraph == false)
				{
					continue;
				}

				if (updateTelegraphing == false)
				{
					continue;
				}

				if (Animator != null)
				{
					// Starts from the first stat type and keeps whichever CompareByValue ranks
					// first among types with a telegraph parameter. Every candidate's parameter is
					// cleared, so at most the winner ends up set.
					StatType consideredStatType = StatType.Values[0];

					int statTypesCount = StatType.Values.Count;
					for (int i = 0; i < statTypesCount; i++)
					{
						StatType statType = StatType.Values[i];
						if (string.IsNullOrEmpty(statType.TelegraphAnimatorParameter))
						{
							continue;
						}

						StatType newCandidate = statType;
						if (CompareByValue(consideredStatType, newCandidate) > 0)
						{
							consideredStatType = newCandidate;
						}

						Animator.SetBool(newCandidate.TelegraphAnimatorParameter, false);
					}

					// The winner's boolean is set to its own CanTelegraph, so when it can't
					// telegraph, all parameters stay false.
					isTelegraphing = consideredStatType.CanTelegraph;
					Animator.SetBool(consideredStatType.TelegraphAnimatorParameter, isTelegraphing);
				}
			}
		}

		/// <summary>
		/// Telegraphable stats rank before the rest, otherwise StatType.CompareTo decides. A
		/// positive result means y ranks first: a telegraphable y against a non-telegraphable x
		/// returns 1.
		/// </summary>
		private static int CompareByValue(StatType x, StatType y)
		{
			if (x.CanTelegraph == true && y.CanTelegraph == false)
			{
				return -1;
			}
			else if (x.CanTelegraph == false && y.CanTelegraph == true)
			{
				return 1;
			}
			else
			{
				return x.CompareTo(y);
			}
		}

		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			// Eggs skip the rubbing and allowInteracting checks, so an egg can be tapped even
			// while interaction is switched off.
			if (Singleton<ActiveTamagotchi>.Instance.TamagotchiID.EvolutionPhaseID != Evolution.EvolutionPhaseID.Egg)
			{
				if (isInRubbingSession == true)
				{
					return;
				}
				if (allowInteracting == false)
				{
					return;
				}
			}

			if (Animator != null && TamagotchiBehaviour.CanBePet == true)
			{
				// A permitted tap plays the tap trigger and performs petting with the per-tap
				// happiness, skipping the check already made. A refused tap plays the reject
				// trigger unless that state is already current or next.
				if (ActivityID.Petting.CheckIfCanPerform() == true)
				{
					Animator.SetTrigger(TamagotchiAnimatorParameters.InteractionTap);
					ActivityID.Petting.Perform(GeneralSheet.Happiness.IncreasePerTap, ActivityPerformOptions.SkipCanPerformCheck);
				}
				else if (Animator.IsCurrentOrNextState(TamagotchiAnimatorStates.InteractionReject) == false)
				{
					Animator.SetTrigger(TamagotchiAnimatorParameters.InteractionReject);
				}
			}

			tapCount++;
			onClickEvent.Dispatch();
		}

		void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
		{
			if (allowInteracting == false)
			{
				return;
			}

			ActivityID.Petting.CheckIfCanPerform();

			dragDelta = eventData.delta.magnitude;
			dragDeltaVelocity = 0;

			// The petting stat value before the drag is kept for the analytics event sent by
			// EndRubbingSession.
			analyticEventPetValueBefore = ActivityID.Petting.StatType.Value;
		}

		void IDragHandler.OnDrag(PointerEventData eventData)
		{
			if (allowInteracting == false)
			{
				return;
			}

			lastDragDelta = eventData.delta.magnitude;
		}

		private void UpdateDragging()
		{
			if (Animator == null || TamagotchiBehaviour.CanBePet == false)
			{
				isInRubbingSession = false;
				return;
			}

			if (allowInteracting == false)
			{
				Animator.SetValue(TamagotchiAnimatorParameters.InteractionRub, false);
				return;
			}

			// Smoothing with a 0.1 s time means movement must last a few frames before crossing
			// the 0.5 threshold. Once OnDrag stops feeding movement, the value decays below it
			// again.
			bool wasRubbing = dragDelta > 0.5f;
			dragDelta = Mathf.SmoothDamp(dragDelta, lastDragDelta, ref dragDeltaVelocity, 0.1f);
			bool isRubbing = dragDelta > 0.5f;

			isInRubbingSession = isRubbing || isInRubbingSession;

			// After rubbing stops, the animation continues: the falling edge sets the timer to
			// 0.5, and each frame subtracts deltaTime, so at 60 fps it plays about 30 more frames.
			bool shouldPlayRubAnimation = isRubbing;
			if (isRubbing == false)
			{
				if (wasRubbing == true)
				{
					stopRubAnimationTimer = STOP_RUB_ANIMATION_DURATION;
				}

				if (stopRubAnimationTimer > 0)
				{
					stopRubAnimationTimer -= Time.deltaTime;
				}
				shouldPlayRubAnimation = stopRubAnimationTimer > 0;
			}

			bool canPerformActivity = ActivityID.Petting.CheckIfCanPerform(false);
			// While the animation should play, a refused petting turns the rub parameter off and
			// fires the reject trigger once.
			if (shouldPlayRubAnimation == true)
			{
				// Only play animation if its not in rubbing reject state.
				if (canPerformActivity == true)
				{
					Animator.SetValue(TamagotchiAnimatorParameters.InteractionRub, true);
				}
				// If its in rejection state show "No" on the head
				else
				{
					Animator.SetValue(TamagotchiAnimatorParameters.InteractionRub, false);
					if (Animator.IsCurrentOrNextState(TamagotchiAnimatorStates.InteractionReject) == false)
					{
						Animator.SetTrigger(TamagotchiAnimatorParameters.InteractionReject);
					}
				}
			}

			// Pause updating telegraphing while in rubbing session
			if (shouldPlayRubAnimation != wasPlayingRubAnimation)
			{
				wasPlayingRubAnimation = shouldPlayRubAnimation;
				SetUpdateTelegraphing(!shouldPlayRubAnimation);
			}

			// Only accumulate rubbing wait timer if its not in rejection state
			if (isRubbing == true && canPerformActivity != false)
			{
				rubbingTimer += Time.deltaTime;
				if (rubbingTimer > STOP_RUB_ANIMATION_DURATION)
				{
					ActivityID.Petting.Perform(GeneralSheet.Happiness.IncreasePerRubSecond * rubbingTimer, ActivityPerformOptions.SkipCanPerformCheck | ActivityPerformOptions.SkipSendingAnalytics | ActivityPerformOptions.SkipSavingPlayerData);
					rubbingTimer = 0;
				}
			}
			// If its not rubbing make sure to reset the timer.
			else
			{
				// When rubbing stops or is refused, leftover time above 0.001 s is paid out so no
				// rubbed time is lost.
				if (rubbingTimer > 0.001f)
				{
					ActivityID.Petting.Perform(GeneralSheet.Happiness.IncreasePerRubSecond * rubbingTimer, ActivityPerformOptions.SkipCanPerformCheck | ActivityPerformOptions.SkipSendingAnalytics | ActivityPerformOptions.SkipSavingPlayerData);
					rubbingTimer = 0;
				}
			}

			// Zeroing makes the smoothing target fall to zero unless another OnDrag arrives before
			// the next frame.
			lastDragDelta = 0;
		}

		void IEndDragHandler.OnEndDrag(PointerEventData eventData)
		{
			EndRubbingSession();
		}

		private void EndRubbingSession()
		{
			// The guard ensures repeated calls, such as an end of drag after
			// SetAllowInteracting(false), send analytics and dispatch only once per session.
			if (isInRubbingSession == false)
			{
				return;
			}

			isInRubbingSession = false;

			CaringEvent.Send(ActivityID.Petting.AnalyticsActionName, analyticEventPetValueBefore, ActivityID.Petting.StatType.Value);
			Events.Game.Activities.Petting.OnRubEnd.Dispatch(ActivityID.Petting.StatType.Value);
			Services.SaveFileService.SetDirty();

			dragDelta = 0;
			lastDragDelta = 0;
			dragDeltaVelocity = 0;

			if (TamagotchiBehaviour.CanBePet == true)
			{
				Animator.SetValue(TamagotchiAnimatorParameters.InteractionRub, false);
			}

			wasPlayingRubAnimation = false;
			SetUpdateTelegraphing(true);
		}

		public static IEnumerator WaitForTap()
		{
			// Completes on the first frame tapCount differs from its value at the start, so taps
			// made before the call don't count.
			var fromTapCount = tapCount;

			while (fromTapCount == tapCount)
			{
				yield return null;
			}
		}

		/// <summary>
		/// Runs one WaitForTap after another, waiting for tapCount further taps. It relies on the
		/// running routine executing each yielded enumerator to completion.
		/// </summary>
		public static IEnumerator WaitForTaps(int tapCount)
		{
			for (int i = 0; i < tapCount; i++)
			{
				yield return WaitForTap();
			}
		}

		public void ShowEffect(VisualEffect visualEffect)
		{
			if (gameObject.activeSelf == true)
			{
				visualEffect.SpawnOn(Instance.transform, Vector3.up * 0.5f);
			}
		}

		public void ResetTransform()
		{
			transform.ResetLocal();
			CurrentInstance.transform.ResetLocal();
		}

		public void SetUpdateTelegraphing(bool updateTelegraphing)
		{
			// Behaviours that can't telegraph ignore the call entirely, leaving the flag
			// unchanged.
			if (TamagotchiBehaviour.CanTelegraph == false)
			{
				return;
			}

			this.updateTelegraphing = updateTelegraphing;
			// Turning off clears every telegraph boolean at once. Turning on only sets the flag
			// and leaves the next once-per-second tick to pick a stat again.
			if (updateTelegraphing == false)
			{
				if (Animator == null)
				{
					return;
				}

				if (Animator.isActiveAndEnabled == false)
				{
					return;
				}

				int statTypesCount = StatType.Values.Count;
				for (int i = 0; i < statTypesCount; i++)
				{
					string telegraphAnimatorParameter = StatType.Values[i].TelegraphAnimatorParameter;
					if (string.IsNullOrEmpty(telegraphAnimatorParameter) == false)
					{
						Animator.SetBool(telegraphAnimatorParameter, false);
					}
				}

				isTelegraphing = false;
			}
		}

		public void SetAllowInteracting(bool allowInteracting)
		{
			this.allowInteracting = allowInteracting;
			// Disallowing interaction also closes any open rub session, so its analytics and save
			// mark are sent now.
			if (allowInteracting == false)
			{
				EndRubbingSession();
			}
		}
	}
}
