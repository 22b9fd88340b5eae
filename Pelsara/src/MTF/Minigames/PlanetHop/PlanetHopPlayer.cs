using DG.Tweening;
using Pelsara.Framework.Audio.Library;
using UnityEngine;

namespace Pelsara.MTF.Minigames.PlanetHop
{
	/// <summary>
	/// The hopping pet: it rides the planet it stands on and jumps straight out from its centre.
	/// Reaching a planet's trigger attaches it; leaving the screen or a black hole ends the run.
	/// </summary>
	[RequireComponent(typeof(Rigidbody2D))]
	public class PlanetHopPlayer : MonoBehaviour
	{
		[SerializeField] private float jumpSpeed = 8f;
		[SerializeField] private float surfaceOffset = 0.25f;
		[SerializeField] private AudioKeyReference jumpAudio;
		[SerializeField] private AudioKeyReference landAudio;
		[SerializeField] private AudioKeyReference dieAudio;

		private Rigidbody2D body;
		private PlanetHopPlanet attachedPlanet;
		private bool isHopping;
		private bool isDead;

		public PlanetHopPlanet AttachedPlanet { get { return attachedPlanet; } }
		public bool IsFlying { get { return attachedPlanet == null && !isDead; } }
		public bool IsDead { get { return isDead; } }

		private void Awake()
		{
			body = GetComponent<Rigidbody2D>();
		}

		/// <summary>
		/// Leaves the planet along the line from its centre; nothing happens in flight, while the
		/// camera still moves to the new part, or when dead.
		/// </summary>
		public void Jump()
		{
			if (attachedPlanet == null || isHopping || isDead || PlanetHopManager.Instance.IsPaused)
				return;

			Vector2 direction = transform.position - attachedPlanet.transform.position;
			attachedPlanet = null;
			transform.SetParent(PlanetHopManager.Instance.transform, true);
			body.isKinematic = false;
			body.velocity = direction.normalized * jumpSpeed;
			jumpAudio.Play(this);
		}

		/// <summary>
		/// Stands on the planet's surface where it arrived and turns with it.
		/// </summary>
		public void AttachToPlanet(PlanetHopPlanet planet)
		{
			if (isDead)
				return;

			Vector3 direction = transform.position - planet.transform.position;
			if (direction.sqrMagnitude < 1e-6f)
				direction = planet.transform.up;
			PlaceOn(planet, direction.normalized);
			landAudio.Play(this);

			isHopping = true;
			PlanetHopManager.Instance.HopToPlanet(planet, () => isHopping = false);
		}

		public void DieInBlackHole(PlanetHopPlanet blackHole)
		{
			if (isDead)
				return;

			Die();
			transform.DOMove(blackHole.transform.position, 0.5f).SetEase(Ease.InSine);
			transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InSine);
		}

		/// <summary>
		/// Back on the last planet reached, on its side facing up the screen, ready to jump.
		/// </summary>
		public void Resurrect(PlanetHopPlanet planet)
		{
			DOTween.Kill(transform);
			isDead = false;
			isHopping = false;
			transform.localScale = Vector3.one;
			Vector3 up = PlanetHopManager.Instance.CameraPivot != null ? PlanetHopManager.Instance.CameraPivot.up : Vector3.up;
			PlaceOn(planet, up);
		}

		private void FixedUpdate()
		{
			if (!IsFlying || PlanetHopManager.Instance.MinigameState != MinigameState.Playing)
				return;

			if (PlanetHopManager.Instance.CheckOutOfBounds(transform.position, true))
				Die();
		}

		/// <summary>
		/// A standing player is kinematic, so only the planet's turn moves it.
		/// </summary>
		private void PlaceOn(PlanetHopPlanet planet, Vector3 direction)
		{
			body.velocity = Vector2.zero;
			body.isKinematic = true;
			attachedPlanet = planet;
			transform.SetParent(planet.transform, true);
			transform.position = planet.transform.position + direction * (planet.Radius + surfaceOffset);
			transform.up = direction;
		}

		private void Die()
		{
			isDead = true;
			attachedPlanet = null;
			body.velocity = Vector2.zero;
			dieAudio.Play(this);
			PlanetHopManager.Instance.TryToEndGame();
		}
	}
}
