/*
 * A coin or star that the player collects by touching it. The first touch by the player sets
 * pickedUp, which blocks further triggers and spawns a particle. Update then pulls the pickup
 * toward the player while the game is playing, and on arrival it awards a coin or a star, plays a
 * sound and returns to the pool. pickedUp is cleared on arrival and again on despawn, so a pooled
 * pickup starts fresh.
 */
using DG.Tweening;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.MTF.General;
using Pelsara.Pooling;
using UnityEngine;
using UnityEngine.Serialization;

namespace Pelsara.MTF.Minigames.PlanetHop
{
	public class PlanetHopPickup : MonoBehaviour, IOnDespawn
	{
		//*****************************************************************************
		// VARIABLES

		#region FIELDS

		private enum PickupType
		{
			Coin,
			Star,
		}

		private bool pickedUp;

		[SerializeField] private PickupType pickupType;

		[SerializeField]
		[FormerlySerializedAs("coinPickupSound")]
		private AudioKeyReference coinPickupAudio;

		[SerializeField]
		[FormerlySerializedAs("starPickupSounds")]
		private AudioKeyReference[] starPickupAudio;

		private float lerpValue;

		private Transform playerTransform;
		private bool isPaused;

		#endregion

		//*****************************************************************************
		// UNITY METHODS

		#region UNITY_METHODS

		private void Update()
		{
			if (pickedUp == false || playerTransform == null || PlanetHopManager.Instance.MinigameState != MinigameState.Playing)
				return;

			lerpValue += Time.deltaTime;
			// The lerp parameter grows with time while the target keeps moving. At 0.5 s it covers
			// half the remaining distance in that frame, and at 1 s it lands exactly on the
			// player.
			float fraction = (lerpValue / 1f);
			transform.position = Vector3.Lerp(transform.position, playerTransform.position, fraction);

			if (fraction >= 1f || Vector3.Distance(transform.position, playerTransform.position) < 0.1f)
			{
				switch (pickupType)
				{
					case PickupType.Coin:
						PlanetHopManager.Instance.AddCoins(1);
						coinPickupAudio.Play(this);
						break;
					case PickupType.Star:
						PlanetHopManager.Instance.PickupStar();
						// PickupStar has already incremented the count, so the first star of a
						// sequence plays element 1. Counts beyond the array reuse the last sound:
						// with 3 sounds, a count of 5 plays index 2.
						int index = Mathf.Min(PlanetHopManager.Instance.StarSequenceCount, starPickupAudio.Length - 1);
						starPickupAudio[index].Play(this);
						break;
				}

				lerpValue = 0f;
				pickedUp = false;

				SimplePool.Despawn(gameObject);
			}
		}

		private void OnTriggerEnter2D(Collider2D collision)
		{
			if (pickedUp || collision.gameObject.GetComponent<PlanetHopPlayer>() == null)
				return;

			pickedUp = true;
			playerTransform = collision.transform;

			PlanetHopManager.Instance.SpawnPickupParticle(transform.position);
		}

		#endregion

		void IOnDespawn.OnDespawn()
		{
			transform.localScale = Vector3.one;
			pickedUp = false;
		}
	}
}
