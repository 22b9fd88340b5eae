using System.Collections.Generic;
using Pelsara.MTF.Animations;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.TamagotchiVisuals
{
	/// <summary>
	/// Sits on a pet prefab: its animator and collider, walking speeds, what the pet allows, its
	/// dirt overlays, where it looks, its culling bounds and its animation audio.
	/// </summary>
	public class TamagotchiBehaviour : MonoBehaviour
	{
		[SerializeField] private Animator animator;
		[SerializeField] private Collider hitCollider;
		[SerializeField] private float walkingSpeed = 1f;
		[SerializeField] private float angularSpeed = 360f;
		[SerializeField] private bool canBePet = true;
		[SerializeField] private bool canTelegraph = true;

		/// <summary>
		/// Dirt overlays, shown one more at a time as the pet gets dirtier.
		/// </summary>
		[SerializeField] private GameObject[] dirtOverlays = new GameObject[0];

		[SerializeField] private Transform body;
		[SerializeField] private Transform head;
		[SerializeField] private Transform[] eyes = new Transform[0];

		private AnimationEventAudioPlayer animationEventAudioPlayer;
		private readonly Dictionary<Transform, Quaternion> restRotations = new Dictionary<Transform, Quaternion>();
		private readonly Dictionary<SkinnedMeshRenderer, Bounds> originalBounds = new Dictionary<SkinnedMeshRenderer, Bounds>();
		private Vector3? focusPoint;
		private bool focusOnCamera;
		private TrackingOptions trackingOptions;

		public Animator Animator
		{
			get { return animator != null ? animator : (animator = GetComponentInChildren<Animator>(true)); }
		}

		public Collider Collider
		{
			get { return hitCollider != null ? hitCollider : (hitCollider = GetComponentInChildren<Collider>(true)); }
		}

		public float WalkingSpeed { get { return walkingSpeed; } }
		public float AngularSpeed { get { return angularSpeed; } }
		public bool CanBePet { get { return canBePet; } }
		public bool CanTelegraph { get { return canTelegraph; } }
		public float Dirtyness { get; private set; }

		/// <summary>
		/// Lives on the animator's object, where the clips' animation events arrive.
		/// </summary>
		public AnimationEventAudioPlayer AnimationEventAudioPlayer
		{
			get
			{
				if (animationEventAudioPlayer == null)
					animationEventAudioPlayer = (Animator != null ? Animator.gameObject : gameObject).GetOrAddComponent<AnimationEventAudioPlayer>();
				return animationEventAudioPlayer;
			}
		}

		public void SetAllowAudio(bool allowAudio)
		{
			AnimationEventAudioPlayer.AudioPlayback = allowAudio;
		}

		/// <summary>
		/// 0 is clean, 1 fully dirty; with three overlays, 0.25 shows the first and 0.75 all three.
		/// </summary>
		public void SetDirtyness(float dirtyness)
		{
			Dirtyness = Mathf.Clamp01(dirtyness);
			int shownCount = Mathf.Min(dirtOverlays.Length, Mathf.FloorToInt(Dirtyness * (dirtOverlays.Length + 1)));
			for (int i = 0; i < dirtOverlays.Length; i++)
			{
				if (dirtOverlays[i] != null && dirtOverlays[i].activeSelf != i < shownCount)
					dirtOverlays[i].SetActive(i < shownCount);
			}
		}

		/// <summary>
		/// Sends the reset trigger and starts over in the idle state.
		/// </summary>
		public void ResetAnimator()
		{
			if (Animator == null)
				return;

			Animator.SetTrigger(TamagotchiAnimatorParameters.Reset.ParameterName);
			Animator.Play(TamagotchiAnimatorStates.Idle.StateName, 0, 0f);
		}

		public void FocusEyes(Vector3 worldPoint, TrackingOptions trackingOptions)
		{
			focusPoint = worldPoint;
			focusOnCamera = false;
			this.trackingOptions = trackingOptions;
		}

		public void FocusEyesOnCamera(TrackingOptions trackingOptions)
		{
			focusPoint = null;
			focusOnCamera = true;
			this.trackingOptions = trackingOptions;
		}

		/// <summary>
		/// Stops looking at anything and puts the turned parts back.
		/// </summary>
		public void ResetEyes()
		{
			focusPoint = null;
			focusOnCamera = false;
			foreach (KeyValuePair<Transform, Quaternion> rest in restRotations)
			{
				if (rest.Key != null)
					rest.Key.localRotation = rest.Value;
			}
			restRotations.Clear();
		}

		/// <summary>
		/// Turns the chosen parts after the animation has posed them; Invert looks the other way.
		/// </summary>
		private void LateUpdate()
		{
			UnityEngine.Camera camera = focusOnCamera ? UnityEngine.Camera.main : null;
			if (focusPoint == null && camera == null)
				return;

			Vector3 target = camera != null ? camera.transform.position : focusPoint.Value;
			if ((trackingOptions & TrackingOptions.Invert) != 0)
				target = 2f * transform.position - target;

			if ((trackingOptions & TrackingOptions.UseBody) != 0)
				Turn(body, new Vector3(target.x, body != null ? body.position.y : 0f, target.z));
			if ((trackingOptions & TrackingOptions.UseHead) != 0)
				Turn(head, target);
			if ((trackingOptions & TrackingOptions.UseEyes) != 0)
			{
				for (int i = 0; i < eyes.Length; i++)
					Turn(eyes[i], target);
			}
		}

		private void Turn(Transform part, Vector3 target)
		{
			if (part == null || (target - part.position).sqrMagnitude < 1e-8f)
				return;

			if (!restRotations.ContainsKey(part))
				restRotations[part] = part.localRotation;
			part.rotation = Quaternion.LookRotation(target - part.position);
		}

		/// <summary>
		/// Grows the culling boxes of the skinned meshes, e.g. for animations that move far.
		/// </summary>
		public void ExtendBounds(float multiplier)
		{
			foreach (SkinnedMeshRenderer meshRenderer in GetComponentsInChildren<SkinnedMeshRenderer>(true))
			{
				Bounds bounds;
				if (!originalBounds.TryGetValue(meshRenderer, out bounds))
					originalBounds[meshRenderer] = bounds = meshRenderer.localBounds;
				meshRenderer.localBounds = new Bounds(bounds.center, bounds.size * multiplier);
			}
		}

		public void ResetBounds()
		{
			foreach (KeyValuePair<SkinnedMeshRenderer, Bounds> original in originalBounds)
			{
				if (original.Key != null)
					original.Key.localBounds = original.Value;
			}
			originalBounds.Clear();
		}
	}
}
