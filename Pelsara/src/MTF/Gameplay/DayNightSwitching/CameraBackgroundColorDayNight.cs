/*
 * Tweens the attached camera's background color between a day color and a night color as a
 * listener of DayNightSwitcher. When it registers, the switcher applies the current state
 * instantly. Any running tween is killed before an instant set or a new tween starts, so only one
 * color tween is ever active.
 */
using DG.Tweening;
using Pelsara.MTF.General;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.DayNightSwitching
{
	using Camera = UnityEngine.Camera;

	[RequireComponent(typeof(Camera))]
	[DependsOn(typeof(DayNightSwitcher))]
	public class CameraBackgroundColorDayNight : MonoBehaviour, ISwitchToDayOrNight
	{
		[SerializeField] private Color dayColor;
		[SerializeField] private Color nightColor;

		private Camera camera;
		private Tweener colorTweener;

		private void Awake()
		{
			camera = GetComponent<Camera>();
			this.WaitForDependencies(Initialize);
		}

		private void Initialize()
		{
			// If the object was destroyed before its dependencies resolved, Unity's overloaded ==
			// reports it as null here, and no listener is registered.
			if (this == null)
				return;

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
			if (colorTweener != null && colorTweener.IsPlaying())
				colorTweener.Kill();

			camera.backgroundColor = dayColor;
		}

		void ISwitchToDayOrNight.SetToNightInstantly()
		{
			if (colorTweener != null && colorTweener.IsPlaying())
				colorTweener.Kill();

			camera.backgroundColor = nightColor;
		}

		void ISwitchToDayOrNight.SwitchToDay()
		{
			ChangeColor(dayColor);
		}
		
		void ISwitchToDayOrNight.SwitchToNight()
		{
			ChangeColor(nightColor);
		}
		
		private void ChangeColor(Color color)
		{
			if (colorTweener != null && colorTweener.IsPlaying())
				colorTweener.Kill();

			// The tween duration comes from the switcher's transitionTime, which defaults to 0.5
			// seconds.
			colorTweener = camera.DOColor(color, SingletonBehaviour<DayNightSwitcher>.Instance.TransitionTime);
		}
	}
}
