using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Gameplay.DayNightSwitching;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.Activities.Sleeping;
using UnityEngine;

namespace Pelsara.MTF.Activities.Sleeping
{
	/// <summary>
	/// Puts the pet to bed and wakes it. Night is sleeping time: sleepiness recharges, and a pet
	/// that is fully rested wakes up by itself and gets the sleeping activity's rewards.
	/// </summary>
	[DependsOn(typeof(DayNightSwitcher))]
	public class SleepingService : AutoRegisterService<SleepingService>
	{
		private bool initialized;

		public bool IsSleeping
		{
			get { return DayNightSwitcher.Instance != null && !DayNightSwitcher.Instance.IsDay; }
		}

		protected override void Awake()
		{
			base.Awake();
			this.WaitForDependencies(() => initialized = true);
		}

		/// <summary>
		/// False when it is already night or the pet is not tired enough; the pet then shows why.
		/// </summary>
		public bool GoToSleep()
		{
			if (IsSleeping || !ActivityID.Sleeping.CheckIfCanPerform(true))
				return false;

			DayNightSwitcher.Instance.SwitchToNight();
			SetSleepingAnimation();
			return true;
		}

		public void WakeUp()
		{
			if (!IsSleeping)
				return;

			bool rested = StatType.Sleepiness.Value >= 1f;
			// An open bedroom wakes the pet on its screen as well (switching to day itself).
			Window bedroom = WindowID.RoomWindowIDs.BedRoom.Window;
			if (bedroom != null && bedroom.State == WindowState.Shown)
				bedroom.GetComponent<SleepingWindow>().WakeUp();
			DayNightSwitcher.Instance.SwitchToDay();
			if (rested)
				ActivityID.Sleeping.Perform(0f, ActivityPerformOptions.SkipCanPerformCheck | ActivityPerformOptions.IgnoreActualGain);
			SetSleepingAnimation();
		}

		private void Update()
		{
			if (initialized && IsSleeping && StatType.Sleepiness.Value >= 1f)
				WakeUp();
		}

		private void SetSleepingAnimation()
		{
			Animator animator = ActiveTamagotchiVisual.HasInstance() ? ActiveTamagotchiVisual.Instance.Animator : null;
			if (animator != null)
				animator.SetValue(TamagotchiAnimatorParameters.Sleeping, IsSleeping);
		}
	}
}
