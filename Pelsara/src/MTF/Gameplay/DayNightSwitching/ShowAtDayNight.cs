/*
 * Moves its transform between a shown position and a hidden position below it as a day/night
 * listener. showAtNight decides whether the object is shown at night or during the day. Both
 * positions are fixed from the local position at the moment dependencies become ready.
 */
using DG.Tweening;
using Pelsara.MTF.General;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.DayNightSwitching
{
	[DependsOn(typeof(DayNightSwitcher))]
	public class ShowAtDayNight : MonoBehaviour, ISwitchToDayOrNight
	{
		[SerializeField] private bool showAtNight;
		[SerializeField] private bool showInstant;

		private Vector3 shownPosition;
		private Vector3 hiddenPosition;
		
		[SerializeField] private float hiddenYPosAtNight = 2f;
		
		private void Awake()
		{
			this.WaitForDependencies(Initialize);
		}

		private void Initialize()
		{
			if (this == null)
				return;

			shownPosition = transform.localPosition;
			// Example: a shown position of (0, 1, 0) with hiddenYPosAtNight = 2 gives a hidden
			// position of (0, -1, 0).
			hiddenPosition = shownPosition + ( Vector3.down * hiddenYPosAtNight );
			DayNightSwitcher.Instance.AddListener(this);
		}
		
		private void OnDestroy()
		{
			if (DayNightSwitcher.Instance != null)
			{
				DayNightSwitcher.Instance.RemoveListener(this);
			}
		}

		void ISwitchToDayOrNight.SetToDayInstantly()
		{
			// Kills any running move tween so it cannot overwrite the instant position.
			transform.DOKill();
			if (showAtNight)
			{
				transform.localPosition = hiddenPosition;
			}
			else
			{
				transform.localPosition = shownPosition;
			}
		}

		void ISwitchToDayOrNight.SetToNightInstantly()
		{
			transform.DOKill();
			if (showAtNight)
			{
				transform.localPosition = shownPosition;
			}
			else
			{
				transform.localPosition = hiddenPosition;
			}
		}

		void ISwitchToDayOrNight.SwitchToDay()
		{
			if (showAtNight)
			{
				Hide();
			}
			else
			{
				Show();
			}
		}
		
		void ISwitchToDayOrNight.SwitchToNight()
		{
			if (showAtNight)
			{
				Show();
			}
			else
			{
				Hide();
			}
		}

		private void Show()
		{
			transform.DOKill();
			// Snaps to the opposite end before tweening, so every transition covers the full
			// distance even if it interrupts an earlier tween. With showInstant, the duration is
			// 0.
			transform.localPosition = hiddenPosition;
			transform.DOLocalMove(shownPosition,
				showInstant ? 0 : DayNightSwitcher.Instance.TransitionTime);
		}

		private void Hide()
		{
			transform.DOKill();
			transform.localPosition = shownPosition;
			transform.DOLocalMove(hiddenPosition,
				showInstant ? 0 : DayNightSwitcher.Instance.TransitionTime);
		}
	}
}
