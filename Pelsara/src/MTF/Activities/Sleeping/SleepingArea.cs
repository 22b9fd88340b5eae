using Pelsara.MTF.General;
using UnityEngine;

namespace Pelsara.MTF.Activities.Sleeping
{
	/// <summary>
	/// The bedroom's sleeping corner; its nightstand is found among its children when not set.
	/// </summary>
	public class SleepingArea : SingletonBehaviour<SleepingArea>
	{
		[SerializeField]
		private NightStand nightStand;

		public NightStand NightStand
		{
			get { return nightStand != null ? nightStand : (nightStand = GetComponentInChildren<NightStand>(true)); }
		}
	}
}
