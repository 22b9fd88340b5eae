/*
 * Switches a scene to day or night, either instantly or by transition.
 */
namespace Pelsara.MTF.Gameplay.DayNightSwitching {
	public interface ISwitchToDayOrNight {
		void SetToDayInstantly ();
		void SetToNightInstantly ();
		void SwitchToDay();
		void SwitchToNight();
	}
}
