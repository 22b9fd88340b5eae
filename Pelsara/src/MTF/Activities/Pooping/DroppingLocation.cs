using Pelsara.MTF.Gameplay;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.Activities.Pooping
{
	/// <summary>
	/// One dropping spot in the house: its dropping shows while the pet's droppings data says so,
	/// after the slot's update delay, and a tap cleans it up.
	/// </summary>
	public class DroppingLocation : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField]
		private int droppingId;

		[SerializeField]
		private GameObject droppingVisual;

		private float showTimer = -1f;

		public int DroppingId { get { return droppingId; } }
		public bool IsShowing { get { return droppingVisual != null && droppingVisual.activeSelf; } }

		private void OnEnable()
		{
			// Droppings already there when the room opens show at once.
			SetShowing(ActiveTamagotchi.Instance != null && ActiveTamagotchi.Instance.Droppings.IsDroppingVisible(droppingId));
		}

		private void Update()
		{
			if (ActiveTamagotchi.Instance == null)
				return;

			if (!ActiveTamagotchi.Instance.Droppings.IsDroppingVisible(droppingId))
			{
				showTimer = -1f;
				SetShowing(false);
				return;
			}

			if (IsShowing)
				return;

			if (showTimer < 0f)
				showTimer = ActiveTamagotchi.Instance.Droppings.GetDroppingUpdateDelay(droppingId);

			showTimer -= Time.deltaTime;
			if (showTimer <= 0f)
				SetShowing(true);
		}

		private void SetShowing(bool showing)
		{
			if (droppingVisual != null && droppingVisual.activeSelf != showing)
				droppingVisual.SetActive(showing);
		}

		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			if (!IsShowing)
				return;

			ActiveTamagotchi.Instance.Droppings.ReportDroppingClicked(droppingId);
			if (!ActiveTamagotchi.Instance.Droppings.IsDroppingVisible(droppingId))
				SetShowing(false);
		}
	}
}
