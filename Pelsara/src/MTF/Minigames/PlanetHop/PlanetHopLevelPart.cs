using System;
using System.Collections.Generic;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.MTF.Minigames.PlanetHop
{
	/// <summary>
	/// A pooled stretch of the level: on spawn it spawns its bodies at its spawn points, each with
	/// the objects linked to it (coin rings, pickups), and gives them back to their pools on despawn.
	/// </summary>
	public class PlanetHopLevelPart : MonoBehaviour, IOnSpawn, IOnDespawn
	{
		[Serializable]
		public class SpawnPoint
		{
			public Transform point;
			public GameObject prefab;
			public GameObject[] linkedPrefabs;
		}

		[SerializeField] private Transform cameraPosition;
		[SerializeField] private SpawnPoint[] spawnPoints;

		private readonly List<PlanetHopPlanet> planets = new List<PlanetHopPlanet>();
		private readonly List<GameObject> spawnedObjects = new List<GameObject>();

		/// <summary>
		/// Where the camera pivot goes once the player reached this part.
		/// </summary>
		public Vector3 CameraPosition { get { return cameraPosition != null ? cameraPosition.position : transform.position; } }

		public bool HasBlackholeOrSun
		{
			get
			{
				for (int i = 0; i < planets.Count; i++)
				{
					if (planets[i].PlanetType != PlanetHopPlanet.PlanetTypeEnum.Planet)
						return true;
				}
				return false;
			}
		}

		public void RegisterPlanet(PlanetHopPlanet planet)
		{
			if (!planets.Contains(planet))
				planets.Add(planet);
		}

		/// <summary>
		/// The bodies not reached slide off screen; only the reached planet stays.
		/// </summary>
		public void DespawnOtherPlanets(PlanetHopPlanet reachedPlanet)
		{
			for (int i = 0; i < planets.Count; i++)
			{
				if (planets[i] != reachedPlanet && planets[i].gameObject.activeSelf)
					planets[i].Despawn();
			}
		}

		void IOnSpawn.OnSpawn()
		{
			planets.Clear();
			spawnedObjects.Clear();
			for (int i = 0; i < spawnPoints.Length; i++)
			{
				SpawnPoint spawnPoint = spawnPoints[i];
				GameObject[] linkedObjects = new GameObject[spawnPoint.linkedPrefabs.Length];
				for (int j = 0; j < linkedObjects.Length; j++)
					linkedObjects[j] = SpawnAt(spawnPoint.linkedPrefabs[j], spawnPoint.point);

				GameObject spawned = SpawnAt(spawnPoint.prefab, spawnPoint.point);
				ISpawnable spawnable = spawned.GetComponent<ISpawnable>();
				if (spawnable != null)
					spawnable.Initialize(this, linkedObjects);
			}
		}

		private GameObject SpawnAt(GameObject prefab, Transform point)
		{
			GameObject spawned = SimplePool.Spawn(prefab, transform);
			spawned.transform.localPosition = point.localPosition;
			spawned.transform.localRotation = point.localRotation;
			spawnedObjects.Add(spawned);
			return spawned;
		}

		void IOnDespawn.OnDespawn()
		{
			for (int i = 0; i < spawnedObjects.Count; i++)
			{
				if (spawnedObjects[i] != null && spawnedObjects[i].transform.parent == transform)
					SimplePool.Despawn(spawnedObjects[i]);
			}
			spawnedObjects.Clear();
			planets.Clear();
		}
	}
}
