/*
 * A pooled planet, sun or black hole inside a level part. On spawn it registers with the manager's
 * offscreen list and gets a random graphic and starting angle. An ordinary planet also gets a size
 * and spin scaled by difficulty. Initialize links it to its level part and sets up linked coin
 * orbits and pickup spawners from size and rotationSpeed, so it gives the intended values only if
 * OnSpawn ran first. When the player enters, a black hole kills the player, while an ordinary
 * planet clears its part's other planets and attaches the player. Despawn slides the planet off
 * the nearer screen side before returning it to the pool.
 */
using DG.Tweening;
using Pelsara.MTF.General;
using Pelsara.MTF.Sheets;
using Pelsara.Pooling;
using System;
using UnityEngine;

namespace Pelsara.MTF.Minigames.PlanetHop
{
	[SelectionBase]
	public class PlanetHopPlanet : MonoBehaviour, IOnDespawn, IOnSpawn, IOnPool, ISpawnable, IOnPause
	{
		//*****************************************************************************
		// VARIABLES

		#region FIELDS

		public enum PlanetTypeEnum
		{
			Planet,
			Sun,
			Blackhole
		}

		[SerializeField] private float diameter;

		private PlanetHopLevelPart levelPart;

		private GameObject[] linkedObjects;

		[SerializeField] private float rotationSpeed;

		private float size;
		[SerializeField] private PlanetTypeEnum planetType;

		[SerializeField] private GameObject attractor;

		[SerializeField] private GameObject[] graphicPrefabs;
		private GameObject graphicsPoolMember;

		[SerializeField] private Transform graphic;

		private bool playerAttached;

		[SerializeField] private bool firstPlanet;

		/// <summary>
		/// Assigned in OnPool. SetSize needs it when it resizes the collider.
		/// </summary>
		private new CircleCollider2D collider;

		private Tween moveTween;

		#endregion

		//*****************************************************************************
		// PROPERTIES

		#region PROPERTIES

		public float Diameter { get { return diameter; } }
		public float Radius { get { return diameter * 0.5f; } }

		public PlanetTypeEnum PlanetType { get { return planetType; } }

		private bool CanAttach { get { return (planetType == PlanetTypeEnum.Planet); } }

		#endregion

		//*****************************************************************************
		// UNITY METHODS

		#region UNITY_METHODS

		private void Update()
		{
			RotatePlanet();
		}

		private void RotatePlanet()
		{
			if (rotationSpeed == 0f || PlanetHopManager.Instance.IsPaused)
				return;

			transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
		}

		private void AttachPlayer()
		{
			attractor.SetActive(false);
			playerAttached = true;
		}

		private void OnTriggerEnter2D(Collider2D collision)
		{
			// Once the player is attached, later triggers are ignored until OnDespawn clears the
			// flag.
			if (playerAttached)
				return;

			var planetHopPlayer = collision.gameObject.GetComponent<PlanetHopPlayer>();
			if (planetHopPlayer == null)
				return;

			if (planetType == PlanetTypeEnum.Blackhole)
			{
				planetHopPlayer.DieInBlackHole(this);
				return;
			}

			// Suns neither attach nor kill here.
			if (!CanAttach)
				return;

			levelPart.DespawnOtherPlanets(this);
			planetHopPlayer.AttachToPlanet(this);

			AttachPlayer();
		}

		//*****************************************************************************
		// PRIVATE METHODS

		#region PRIVATE_METHODS

		private void SetSize()
		{
			// Example: scale settings of 1 and 0.6 at a difficulty fraction of 0.5 give 0.8. With
			// a variation of 0.1 and a random factor of 1.1, size becomes 0.88, diameter 3.52, and
			// the collider radius 0.88 × 2 × 1.1 = 1.936, which is 10% past half the diameter.
			float planetSize = Mathf.Lerp(MinigameSettingsSheet.PlanetHop.PlanetScaleLowDifficulty, MinigameSettingsSheet.PlanetHop.PlanetScaleHighDifficulty, PlanetHopManager.Instance.DifficultyFraction);
			planetSize *= (1f + UnityEngine.Random.Range(-MinigameSettingsSheet.PlanetHop.RandomizeVariation, MinigameSettingsSheet.PlanetHop.RandomizeVariation));
			size = planetSize;
			graphic.localScale = Vector3.one * size;
			diameter = size * 4f;

			collider.radius = (size * 2f) * 1.1f;
		}

		private void SetSpeed()
		{
			float speed = Mathf.Lerp(MinigameSettingsSheet.PlanetHop.PlanetRotationSpeedLowDifficulty, MinigameSettingsSheet.PlanetHop.PlanetRotationSpeedHighDDifficulty, PlanetHopManager.Instance.DifficultyFraction);
			speed *= (1f + UnityEngine.Random.Range(-MinigameSettingsSheet.PlanetHop.RandomizeVariation, MinigameSettingsSheet.PlanetHop.RandomizeVariation));
			rotationSpeed = speed;

			// Picks the spin direction at random.
			if (UnityEngine.Random.value > 0.5f)
				rotationSpeed = -rotationSpeed;
		}

		private void SpawnGraphics()
		{
			if (graphicPrefabs.Length == 0)
			{
				return;
			}

			int randIndex = UnityEngine.Random.Range(0, graphicPrefabs.Length);
			graphicsPoolMember = SimplePool.Spawn(graphicPrefabs[randIndex], graphic);
			graphicsPoolMember.transform.ResetLocal();
		}

		public void Despawn()
		{
			// Planets left of screen centre move left, and the others move right. Moving along the
			// pivot's right axis keeps the exit aligned with the rotated camera; the planet
			// travels 5 units in 1 s.
			Vector3 viewportPos = PlanetHopManager.Instance.GameCamera.WorldToViewportPoint(transform.position);
			Vector3 moveDir = PlanetHopManager.Instance.CameraPivot.right;

			if (viewportPos.x < 0.5f)
				moveDir = -moveDir;

			TryDespawnLinkedObjects();

			if (moveTween != null && moveTween.IsPlaying())
				moveTween.Kill();

			moveTween = transform.DOMove(transform.position + moveDir.normalized * 5f, 1f).SetEase(Ease.InSine).OnComplete(() =>
			{
				// Only despawns if the object is still active when the tween completes.
				if (gameObject.activeSelf)
					SimplePool.Despawn(gameObject);
			});
		}

		#endregion

		void IOnDespawn.OnDespawn()
		{
			playerAttached = false;

			if (moveTween != null && moveTween.IsPlaying())
				moveTween.Kill();

			if (graphicsPoolMember != null)
			{
				SimplePool.Despawn(graphicsPoolMember);
				graphicsPoolMember = null;
			}

			TryDespawnLinkedObjects();
		}

		private void TryDespawnLinkedObjects()
		{
			if (linkedObjects == null || linkedObjects.Length == 0)
				return;

			for (int i = 0; i < linkedObjects.Length; i++)
			{
				var pickupSpawner = linkedObjects[i].GetComponent<PickupSpawner>();
				if (pickupSpawner != null)
					pickupSpawner.DespawnPickups();
			}
		}

		void IOnSpawn.OnSpawn()
		{
			PlanetHopManager.Instance.AddSpawnedObject(gameObject);

			if (CanAttach)
			{
				SetSize();
				SetSpeed();
			}

			SpawnGraphics();

			// The first planet never spins and keeps its spawned angle; other planets start at a
			// random angle.
			if (firstPlanet)
			{
				rotationSpeed = 0f;
			}
			else
			{
				transform.Rotate(Vector3.forward * UnityEngine.Random.Range(0f, 360f));
			}
			attractor.SetActive(true);
		}

		void IOnPool.OnPool()
		{
			collider = GetComponent<CircleCollider2D>();
		}

		#endregion

		//*****************************************************************************
		// PUBLIC METHODS

		#region PUBLIC_METHODS

		void ISpawnable.Initialize(PlanetHopLevelPart levelPart, GameObject[] linkedObjects)
		{
			this.levelPart = levelPart;
			this.linkedObjects = linkedObjects;

			// Registration lets the level part later despawn every planet except the one the
			// player lands on.
			levelPart.RegisterPlanet(this);

			if (linkedObjects == null || linkedObjects.Length == 0)
				return;


			for (int i = 0; i < linkedObjects.Length; i++)
			{
				var coinOrbitAnimation = linkedObjects[i].GetComponent<CoinOrbitAnimation>();
				if (coinOrbitAnimation != null)
				{
					// Coins orbit against the planet's spin: a positive rotationSpeed gives a
					// negative orbit speed.
					float rot = Mathf.Abs(coinOrbitAnimation.RotationSpeed);
					coinOrbitAnimation.RotationSpeed = rotationSpeed > 0f ? -rot : rot;
				}
			}

			for (int i = 0; i < linkedObjects.Length; i++)
			{
				var pickupSpawner = linkedObjects[i].GetComponent<PickupSpawner>();
				if (pickupSpawner != null)
					pickupSpawner.SetRadius((size * 2f) + 0.5f);
			}
		}

		void IOnPause.OnPause(bool isPaused)
		{
			moveTween.Pause(isPaused);
		}
		#endregion
	}
}
