/*
 * Keeps the day/night state, which is stored in PlayerData, and forwards state changes to
 * registered listeners in the order they were added. Switching to day makes the active
 * tamagotchi's sleepiness stat drain, and switching to night makes it recharge. The instant
 * setters notify listeners even when the state is unchanged. SwitchToDay and SwitchToNight return
 * early if that state is already current.
 */
using System.Collections.Generic;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.General;
using Pelsara.MTF.Player;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.DayNightSwitching
{
	[DependsOn(typeof(PlayerData))]
	public class DayNightSwitcher : SingletonBehaviour<DayNightSwitcher>
	{
		[SerializeField] private float transitionTime = 0.5f;
		
		private readonly List<ISwitchToDayOrNight> switchToDayOrNightInterfaces = new List<ISwitchToDayOrNight>();

		public float TransitionTime => transitionTime;

		public void AddListener(ISwitchToDayOrNight switchToDayOrNight)
		{
			// A new listener is set to the current state at once, so objects that register late
			// still match the scene.
			switchToDayOrNightInterfaces.Add(switchToDayOrNight);
			if (IsDay)
			{
				switchToDayOrNight.SetToDayInstantly();
			}
			else
			{
				switchToDayOrNight.SetToNightInstantly();
			}
		}

		public void RemoveListener(ISwitchToDayOrNight switchToDayOrNight)
		{
			switchToDayOrNightInterfaces.Remove(switchToDayOrNight);
		}

		public bool IsDay => Singleton<PlayerData>.Instance.IsDay;

		private void SetIsDay(bool isDay)
		{
			// Returns early when the state is unchanged, so the sleepiness fill type is only set
			// on a real change.
			if (Singleton<PlayerData>.Instance.IsDay == isDay)
				return;
			
			if (isDay)
			{
				Singleton<ActiveTamagotchi>.Instance.Stats[StatType.Sleepiness].SetFillType(StatFillType.Draining);
			}
			else
			{
				Singleton<ActiveTamagotchi>.Instance.Stats[StatType.Sleepiness].SetFillType(StatFillType.Recharging);
			}
			Singleton<PlayerData>.Instance.SetIsDay(isDay);
		}
		
		public void SetToDayInstantly()
		{
			SetIsDay(true);
			// The loop runs even if SetIsDay returned early, so an instant set always re-applies
			// visuals to every listener.
			for (int i = 0; i < switchToDayOrNightInterfaces.Count; i++)
			{
				switchToDayOrNightInterfaces[i].SetToDayInstantly();
			}
		}

		public void SetToNightInstantly()
		{
			SetIsDay(false);
			for (int i = 0; i < switchToDayOrNightInterfaces.Count; i++)
			{
				switchToDayOrNightInterfaces[i].SetToNightInstantly();
			}
		}

		public void SwitchToDay()
		{
			if (IsDay)
				return;

			SetIsDay(true);
			for (int i = 0; i < switchToDayOrNightInterfaces.Count; i++)
			{
				switchToDayOrNightInterfaces[i].SwitchToDay();
			}
		}

		public void SwitchToNight()
		{
			if (!IsDay)
				return;

			SetIsDay(false);
			for (int i = 0; i < switchToDayOrNightInterfaces.Count; i++)
			{
				switchToDayOrNightInterfaces[i].SwitchToNight();
			}
		}
	}
}
