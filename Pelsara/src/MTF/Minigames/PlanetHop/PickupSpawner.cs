using System.Collections.Generic;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.MTF.Minigames.PlanetHop
{
	/// <summary>
	/// Lays pickups out evenly on an arc around its centre, at the radius its planet gives.
	/// </summary>
	public class PickupSpawner : MonoBehaviour
	{
		[SerializeField] private GameObject pickupPrefab;
		[SerializeField] private int amount = 6;
		[SerializeField] private float arcDegrees = 360f;

		private readonly List<GameObject> pickups = new List<GameObject>();

		public void SetRadius(float radius)
		{
			DespawnPickups();
			// A full circle spaces the pickups by 360 / amount; a shorter arc puts one at each end.
			float step = amount <= 1 ? 0f : arcDegrees / (arcDegrees >= 360f ? amount : amount - 1);
			for (int i = 0; i < amount; i++)
			{
				float angle = i * step * Mathf.Deg2Rad;
				GameObject pickup = SimplePool.Spawn(pickupPrefab, transform);
				pickup.transform.localPosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * radius;
				pickups.Add(pickup);
			}
		}

		/// <summary>
		/// Pickups already collected went back to their pool and are left alone.
		/// </summary>
		public void DespawnPickups()
		{
			for (int i = 0; i < pickups.Count; i++)
			{
				if (pickups[i] != null && pickups[i].activeSelf && pickups[i].transform.parent == transform)
					SimplePool.Despawn(pickups[i]);
			}
			pickups.Clear();
		}
	}
}
