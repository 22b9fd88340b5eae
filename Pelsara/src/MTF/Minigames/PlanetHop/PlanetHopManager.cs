/*
 * Runs the planet-hop round. At start it places a first planet at the origin and the player just
 * above it. Each time the player lands on a new planet, HopToPlanet spawns a random level part
 * there and tweens the camera pivot onto it. Once the tween ends, it recycles tracked objects that
 * fell far below the view and the oldest level part. spawnedLevelParts is kept oldest first, so
 * its last entry is the newest part and index 0 is the next one to recycle. planetHopCount drives
 * the score, the difficulty fraction that planets read, and which prefab set a new part is drawn
 * from.
 */
using DG.Tweening;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Sheets;
using Pelsara.Pooling;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.MTF.Minigames.PlanetHop
{
	using Camera = UnityEngine.Camera;
	public class PlanetHopManager : MinigameManager<PlanetHopManager>
	{
		//*****************************************************************************
		// VARIABLES

		#region FIELDS

		[SerializeField] private GameObject firstPlanet;

		[SerializeField] private GameObject[] normalLevelParts;
		[SerializeField] private GameObject[] difficultLevelParts;
		[SerializeField] private GameObject[] debugLevelParts;
		[SerializeField] private GameObject[] starterLevelParts;

		[SerializeField] private bool debugMode;

		[SerializeField] private Transform cameraPivot;
		[SerializeField] private Camera gameCamera;

		[SerializeField] private float offScreenOverflowHorizontal;

		[SerializeField] private float rotateRange;

		[SerializeField] private GameObject playerObject;
		private PlanetHopPlayer spawnedPlayer;

		[SerializeField] private GameObject pickupParticle;

		[SerializeField] private AudioKeyReference ambientAudio;
		private AudioPlayer ambientAudioPlayer;

		private List<GameObject> spawnedLevelParts = new List<GameObject>();
		private List<GameObject> spawnedObjectList = new List<GameObject>();

		[SerializeField] private GameObject[] usedPrefabs;

		private int planetHopCount;

		private PlanetHopPlanet lastHoppedPlanet;

		private int starSequenceCount;

		private Sequence cameraSequence;

		#endregion

		#region PROPERTIES

		public override MinigameID MinigameID => MinigameID.PlanetHop;

		protected override TutorialID TutorialID { get { return TutorialID.PlanetHop; } }
		protected override VirtualTransactionEvent.VirtualTransactionType VirtualTransactionType { get { return VirtualTransactionEvent.VirtualTransactionType.planet_hop; } }

		/// <summary>
		/// The first HopToPlanet call also increments planetHopCount but awards no hop score, so
		/// the level is one less; before any landing it is -1.
		/// </summary>
		protected override int CurrentLevel { get { return planetHopCount - 1; } }
		protected override int CoinPerScore { get { return MinigameSettingsSheet.PlanetHop.CoinPerScore; } }

		public Transform CameraPivot { get { return cameraPivot; } }

		public Camera GameCamera { get { return gameCamera; } }

		private int maxPlanets { get { return MinigameSettingsSheet.PlanetHop.PlanetsTillMaxDifficulty; } }

		/// <summary>
		/// This ratio is not clamped: 15 hops with maxPlanets 10 gives 1.5. Planets feed it to
		/// Mathf.Lerp, which clamps, so their size and speed stop changing once the ratio reaches
		/// 1.
		/// </summary>
		public float DifficultyFraction { get { return (float)planetHopCount / maxPlanets; } }

		public PlanetHopPlanet LastHoppedPanet { get { return lastHoppedPlanet; } }

		public int StarSequenceCount
		{
			get { return starSequenceCount; }
			set { starSequenceCount = value; }
		}

		#endregion

		//*****************************************************************************
		// UNITY METHODS

		protected override void Start()
		{
			base.Start();

			// The first planet is spawned before the player, so the player starts at y 0.5 on top
			// of it.
			SpawnFirstPlanet();

			spawnedPlayer = Instantiate(playerObject, transform).GetComponent<PlanetHopPlayer>();
			spawnedPlayer.transform.position = new Vector3(0f, 0.5f, 0f);

			ambientAudioPlayer = ambientAudio.Play(this);
		}

		#region PUBLIC_METHODS

		/// <summary>
		/// A star pickup calls this on arrival and then reads StarSequenceCount to pick its sound,
		/// so the count must be incremented here first. HopToPlanet resets the count.
		/// </summary>
		public void PickupStar()
		{
			starSequenceCount++;

			Events.Minigame.PlanetJump.OnStarCollected.Dispatch(1);
			analyticsMission.IncreaseStarCount(1);

			AddScore(MinigameSettingsSheet.PlanetHop.ScorePerStar, playSfx: true);
		}

		public void ResetStarSequenceCount()
		{
			starSequenceCount = 0;
		}

		public void AddSpawnedObject(GameObject obj)
		{
			spawnedObjectList.Add(obj);
		}

		protected override void ResumeGame()
		{
			base.ResumeGame();

			// Brings the player back on the last planet it landed on.
			spawnedPlayer.GetComponent<PlanetHopPlayer>().Resurrect(lastHoppedPlanet);

			SetMinigameState(MinigameState.Playing);
		}

		/// <summary>
		/// The callback runs at once for a repeat landing, after the camera tween for a new planet,
		/// and never once the game has ended.
		/// </summary>
		public void HopToPlanet(PlanetHopPlanet planet, Action callback)
		{
			if (MinigameState == MinigameState.Ended)
				return;

			// Landing again on the same planet only runs the callback and keeps the star sequence
			// going.
			if (lastHoppedPlanet == planet)
			{
				callback();
				return;
			}

			ResetStarSequenceCount();

			// The very first landing, when no planet has been hopped yet, is not counted as a
			// jump.
			if (lastHoppedPlanet != null && lastHoppedPlanet != planet)
			{
				Events.Minigame.PlanetJump.OnPlanetJump.Dispatch(1);
				if (analyticsMission != null)
					analyticsMission.IncreaseJumpCount(1);
				else
					Debug.LogError("analyticsMission == null");
			}

			lastHoppedPlanet = planet;

			// This is checked before SpawnLevelPart appends, so it inspects the part the player
			// was in while jumping.
			if (spawnedLevelParts[spawnedLevelParts.Count - 1].GetComponent<PlanetHopLevelPart>().HasBlackholeOrSun)
			{
				Events.Minigame.PlanetJump.OnBlackHoleSunJump.Dispatch(1);
				if (analyticsMission != null)
					analyticsMission.IncreaseBlackHoleSunJumpCount(1);
			}

			var newLevelPart = SpawnLevelPart(planet);

			cameraSequence = DOTween.Sequence();
			// The move takes 0.7 s. The rotation starts at 0.3 s and lasts 0.5 s, so the whole
			// sequence ends at 0.8 s.
			cameraSequence.Append(cameraPivot.DOMove(newLevelPart.CameraPosition, 0.7f).SetEase(Ease.InOutSine));
			cameraSequence.Insert(0.3f, cameraPivot.DORotate(newLevelPart.transform.rotation.eulerAngles, 0.5f).SetEase(Ease.InOutSine));
			cameraSequence.OnComplete(() =>
			{
				DespawnOffscreenObjects();

				// Keeps the part just crossed and the new one. After the second hop the list holds
				// the first planet, part 1 and part 2, and the first planet is recycled.
				if (spawnedLevelParts.Count > 2)
					DespawnPreviousLevelPart();

				callback();
			});
			cameraSequence.Play();

			// The first landing scores nothing.
			if (planetHopCount > 0)
				AddScore(MinigameSettingsSheet.PlanetHop.ScorePerPlanetHop, playSfx: true);

			// This is incremented after SpawnLevelPart, which therefore sees the count before this
			// hop: 0 picks the starter set.
			planetHopCount++;
		}

		#endregion

		#region PRIVATE_METHODS

		private void SpawnFirstPlanet()
		{
			GameObject firstPlanetObj = SimplePool.Spawn(firstPlanet, transform);
			firstPlanetObj.transform.position = Vector3.zero;
			firstPlanetObj.transform.rotation = Quaternion.identity;

			spawnedLevelParts.Add(firstPlanetObj);
		}

		/// <summary>
		/// Debug mode always uses the debug set. Otherwise count 0 takes a starter part, and counts
		/// above 1 that are multiples of DifficultPartPerParts take a difficult one: with a setting
		/// of 3, hops 3, 6 and 9 do. All other counts take a normal part. The prefab is chosen
		/// uniformly at random.
		/// </summary>
		private PlanetHopLevelPart SpawnLevelPart(PlanetHopPlanet attachedPlanet)
		{
			GameObject[] levelParts = null;
			if (debugMode)
			{
				levelParts = debugLevelParts;
			}
			else if (planetHopCount == 0)
			{
				levelParts = starterLevelParts;
			}
			else
			{
				if (planetHopCount > 1 && planetHopCount % MinigameSettingsSheet.PlanetHop.DifficultPartPerParts == 0)
					levelParts = difficultLevelParts;
				else
					levelParts = normalLevelParts;
			}

			int randIndex = UnityEngine.Random.Range(0, levelParts.Length);

			GameObject levelPartObj = SimplePool.Spawn(levelParts[randIndex], transform);
			levelPartObj.transform.position = attachedPlanet.transform.position;

			// The first part keeps the rotation it was spawned with. Each later part copies the
			// previous part's rotation and adds a random tilt of up to rotateRange degrees either
			// way, so the path bends gradually.
			if (planetHopCount != 0)
			{
				levelPartObj.transform.rotation = spawnedLevelParts[spawnedLevelParts.Count - 1].transform.rotation;
				levelPartObj.transform.Rotate(Vector3.forward, UnityEngine.Random.Range(-rotateRange, rotateRange));
			}

			spawnedLevelParts.Add(levelPartObj);

			return levelPartObj.GetComponent<PlanetHopLevelPart>();
		}

		private void DespawnOffscreenObjects()
		{
			// The loop runs backwards because entries are removed while iterating.
			for (int i = spawnedObjectList.Count - 1; i >= 0; --i)
			{
				GameObject obj = spawnedObjectList[i];

				// Null or inactive entries are skipped and left in the list.
				if (obj == null || !obj.activeSelf)
					continue;

				if (CheckOutOfLowerBounds(obj.transform.position))
				{
					SimplePool.Despawn(obj);
					spawnedObjectList.Remove(obj);
				}
			}
		}

		private bool CheckOutOfLowerBounds(Vector3 position)
		{
			var result = GameCamera.WorldToViewportPoint(position);

			// Viewport y below -1 means more than a full screen height below the bottom edge.
			if (result.y < -1f)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// With overflow, x may stray offScreenOverflowHorizontal viewport widths past either edge,
		/// but y must stay on screen: with 0.2, x runs from -0.2 to 1.2. Without overflow, a full
		/// screen of margin is allowed on every side.
		/// </summary>
		public bool CheckOutOfBounds(Vector3 position, bool overflow = false)
		{
			Vector3 result = GameCamera.WorldToViewportPoint(position);

			if (overflow)
			{
				if (result.x < -offScreenOverflowHorizontal || result.x > 1f + offScreenOverflowHorizontal || result.y < 0f || result.y > 1f)
				{
					return true;
				}
			}
			else
			{
				if (result.x < -1f || result.x > 2f || result.y < -1f || result.y > 2f)
				{
					return true;
				}
			}

			return false;
		}

		public void SpawnPickupParticle(Vector3 position)
		{
			GameObject pickupParticleObj = SimplePool.Spawn(pickupParticle, transform, 3f);
			pickupParticleObj.transform.position = position;
			pickupParticleObj.GetComponent<ParticleSystem>().Play();
		}

		private void DespawnPreviousLevelPart()
		{
			// Index 0 is the oldest part still alive.
			SimplePool.Despawn(spawnedLevelParts[0]);
			spawnedLevelParts.RemoveAt(0);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (ambientAudioPlayer != null)
				ambientAudioPlayer.Stop();

			if (spawnedPlayer != null)
				Destroy(spawnedPlayer.gameObject);

			// Clears the pools of usedPrefabs and of all four level-part sets; the first-planet
			// prefab is not among them.
			for (var i = 0; i < usedPrefabs.Length; i++)
				SimplePool.ClearPool(usedPrefabs[i]);

			for (var i = 0; i < normalLevelParts.Length; i++)
				SimplePool.ClearPool(normalLevelParts[i]);

			for (var i = 0; i < debugLevelParts.Length; i++)
				SimplePool.ClearPool(debugLevelParts[i]);

			for (var i = 0; i < difficultLevelParts.Length; i++)
				SimplePool.ClearPool(difficultLevelParts[i]);

			for (var i = 0; i < starterLevelParts.Length; i++)
				SimplePool.ClearPool(starterLevelParts[i]);
		}

		/// <summary>
		/// The first tap both makes the player jump and starts the game.
		/// </summary>
		public void OnUserTap()
		{
			if (spawnedPlayer == null)
			{
				return;
			}

			spawnedPlayer.Jump();

			if (MinigameState != MinigameState.Playing)
				StartGame();
		}

		public override void OnPause(bool isPaused)
		{
			base.OnPause(isPaused);

			// Freezes the camera tween together with the base pause handling.
			cameraSequence.Pause(isPaused);
		}

		#endregion
	}
}
