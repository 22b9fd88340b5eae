using UnityEngine;

namespace Pelsara.MTF.Minigames.PlanetHop
{
	/// <summary>
	/// Turns a ring of pickups around its planet, in degrees per second about the view axis.
	/// </summary>
	public class CoinOrbitAnimation : MonoBehaviour
	{
		[SerializeField] private float rotationSpeed = 20f;

		public float RotationSpeed
		{
			get { return rotationSpeed; }
			set { rotationSpeed = value; }
		}

		private void Update()
		{
			if (PlanetHopManager.Instance.IsPaused)
				return;

			transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
		}
	}
}
