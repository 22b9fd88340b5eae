using UnityEngine;

namespace Pelsara.MTF.Activities.Eating.Visuals
{
	/// <summary>
	/// Sits on a dinner table house item and names the plate its table serves food on.
	/// </summary>
	public class PlateProvider : MonoBehaviour
	{
		[SerializeField]
		private Plate platePrefab;

		public Plate PlatePrefab { get { return platePrefab; } }
	}
}
