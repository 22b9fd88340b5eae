using System;
using DG.Tweening;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.Pooling;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.Activities.Eating.Visuals
{
	/// <summary>
	/// A plate on the dinner table holding one owned food, or none. Dragged onto the pet, the pet
	/// eats one of that food; the plate then slides back to its slot.
	/// </summary>
	public class Plate : Draggable, IOnSpawn
	{
		[SerializeField]
		private GameObject foodObject;

		private FoodItem foodItem;
		private Vector3 restPosition;

		public FoodItem FoodItem { get { return foodItem; } }

		public event Action<Plate> OnEatenEvent;

		void IOnSpawn.OnSpawn()
		{
			foodItem = null;
			transform.localScale = Vector3.one;
			UpdateFoodObject();
		}

		public void AddFoodItem(FoodItem foodItem)
		{
			this.foodItem = foodItem;
			UpdateFoodObject();
		}

		private void UpdateFoodObject()
		{
			if (foodObject != null)
				foodObject.SetActive(foodItem != null);
		}

		/// <summary>
		/// Shows or hides the plate in place.
		/// </summary>
		public void StartVisibleAnimation(bool visible, float duration)
		{
			transform.DOKill();
			if (visible)
				gameObject.SetActive(true);
			transform.DOScale(visible ? Vector3.one : Vector3.zero, duration).OnComplete(() => gameObject.SetActive(visible));
		}

		/// <summary>
		/// Slides the plate from one slot to another, ending shown or hidden.
		/// </summary>
		public void StartVisibleAnimation(Vector3 fromLocalPosition, Vector3 toLocalPosition, bool visible, float duration)
		{
			transform.DOKill();
			gameObject.SetActive(true);
			transform.localScale = Vector3.one;
			transform.localPosition = fromLocalPosition;
			restPosition = toLocalPosition;
			SetLocalTargetPosition(toLocalPosition);
			transform.DOLocalMove(toLocalPosition, duration).OnComplete(() => gameObject.SetActive(visible));
		}

		public void StartRemoveAnimation(float duration, Action onComplete)
		{
			transform.DOKill();
			transform.DOScale(Vector3.zero, duration).OnComplete(() => onComplete());
		}

		protected override void Update()
		{
			// Only a dragged plate follows the pointer; otherwise the tweens place it.
			if (isDragging)
				base.Update();
		}

		public override void DragStart(PointerEventData eventData)
		{
			restPosition = transform.localPosition;
			transform.DOKill();
			base.DragStart(eventData);
			SetPetDragging(true);
		}

		public override void DragEnd(PointerEventData eventData)
		{
			base.DragEnd(eventData);
			SetPetDragging(false);

			if (foodItem != null && IsOverPet(eventData))
				FeedPet();

			SetLocalTargetPosition(restPosition);
			transform.DOLocalMove(restPosition, 0.2f);
		}

		private static Animator PetAnimator
		{
			get { return ActiveTamagotchiVisual.HasInstance() ? ActiveTamagotchiVisual.Instance.Animator : null; }
		}

		private void SetPetDragging(bool dragging)
		{
			if (PetAnimator != null && foodItem != null)
				PetAnimator.SetValue(TamagotchiAnimatorParameters.EatingDraggingFood, dragging);
		}

		private static bool IsOverPet(PointerEventData eventData)
		{
			if (!ActiveTamagotchiVisual.HasInstance() || ActiveTamagotchiVisual.Instance.TamagotchiBehaviour == null)
				return false;

			Collider petCollider = ActiveTamagotchiVisual.Instance.TamagotchiBehaviour.Collider;
			Ray ray = RectTransformUtility.ScreenPointToRay(eventData.pressEventCamera, eventData.position);
			return petCollider != null && petCollider.Raycast(ray, out _, 100f);
		}

		/// <summary>
		/// The pet eats one of the plate's food: hunger fills by the food's amount, the food counts
		/// toward the next evolution and a pending food request, and one is taken from the
		/// inventory. A pet that is not hungry refuses.
		/// </summary>
		private void FeedPet()
		{
			Animator animator = PetAnimator;
			if (!ActivityID.Eating.CheckIfCanPerform())
			{
				if (animator != null)
					animator.SetTrigger(TamagotchiAnimatorParameters.EatingReject);
				return;
			}

			FoodItem eatenFoodItem = foodItem;
			ActiveTamagotchi activeTamagotchi = ActiveTamagotchi.Instance;
			float hungerBefore = StatType.Hunger.Value;
			ActivityID.Eating.Perform(FoodSheet.Instance[eatenFoodItem].FillHunger, ActivityPerformOptions.SkipCanPerformCheck);
			PlayerData.Instance.AddXP(FoodSheet.Instance[eatenFoodItem].XPGain);
			activeTamagotchi.Evolution.AddPointsOnFoodGiven(eatenFoodItem, StatType.Hunger.Value - hungerBefore);
			if (activeTamagotchi.RequestFoodData.IsRequestedFoodItem(eatenFoodItem))
				activeTamagotchi.RequestFoodData.OnEatRequestedFoodItem();

			eatenFoodItem.ItemInInventory.Remove(1);
			if (eatenFoodItem.OwnedCount <= 0)
				AddFoodItem(null);

			if (animator != null)
			{
				animator.SetInteger(TamagotchiAnimatorParameters.EatingLikeStatus.ParameterHash, activeTamagotchi.TamagotchiID.LikesFoodCategory(eatenFoodItem.FoodCategory) ? 1 : 0);
				animator.SetTrigger(TamagotchiAnimatorParameters.EatingEat);
			}

			Events.Game.Activities.Eating.OnEaten.Dispatch(eatenFoodItem);
			if (OnEatenEvent != null)
				OnEatenEvent(this);
		}
	}
}
