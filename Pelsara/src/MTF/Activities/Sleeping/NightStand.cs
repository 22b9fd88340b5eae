using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.Activities.Sleeping
{
	/// <summary>
	/// The bedroom's nightstand lamp; tapping it asks to switch between sleeping and waking.
	/// </summary>
	public class NightStand : MonoBehaviour, IPointerClickHandler
	{
		public event Action OnClickEvent;

		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			if (OnClickEvent != null)
				OnClickEvent();
		}
	}
}
