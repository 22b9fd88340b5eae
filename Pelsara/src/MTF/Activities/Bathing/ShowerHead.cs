using DG.Tweening;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Services;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.Activities.Bathing
{
	/// <summary>
	/// Requires an AudioPlayer because Awake fetches it and drag start and end play and stop the
	/// running sound through it.
	/// </summary>
	[RequireComponent(typeof(AudioPlayer))]
	public class ShowerHead : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
	{
		[SerializeField] private ParticleSystem		particleSystem = null;
		[SerializeField] private Rigidbody2D		endChainRigidbody = null;
		[SerializeField] private Transform			targetTransform = null;
		
		/// <summary>
		/// Half-extent per axis of how far the chain end may move from its first position; a range
		/// of 0 pins that axis, e.g. x 0.5 allows -0.5 to +0.5.
		/// </summary>
		[SerializeField] private Vector3			positionRange = new Vector3(0f,0f,0f);

		[SerializeField] private AudioKeyReference showShowerHeadRevealAudio = null;
		[SerializeField] private AudioKeyReference showShowerHeadRunningAudio = null;


		public bool IsDragging { get; private set; }
		public Vector3 Position { get { return targetTransform.position; } }
		public Transform TargetTransform { get { return targetTransform; } }

		private AudioPlayer audioplayer;
		/// <summary>
		/// Null until the first Show; OnDrag reads its Value, so dragging before Show throws.
		/// </summary>
		private Vector3? startingPosition;

		private System.Action onGrabCallback;
		private System.Action onMovedCallback;
		private System.Action onReleasedCallback;


		private void Awake()
		{
			// Disable the particle system, but don't destroy it
			// This way we can edit the particle system in the inspector, with a preview of it in the scene view
			ParticleSystem.EmissionModule emission = particleSystem.emission;
			emission.enabled = false;

			audioplayer = GetComponent<AudioPlayer>();
		}


		public void Show(System.Action onGrabCallback, System.Action onMovedCallback, System.Action onReleasedCallback)
		{
			this.onGrabCallback = onGrabCallback;
			this.onMovedCallback = onMovedCallback;
			this.onReleasedCallback = onReleasedCallback;

			// Show it by moving it in from its hidden offset to its resting position
			transform.localPosition = Vector3.zero;
			
			// Later calls snap the chain end back to the position saved the first time, so each
			// Show starts from the same rest pose.
			if (startingPosition != null)
			{
				// Just use the old starting position if this function has been called before
				endChainRigidbody.transform.position = startingPosition.Value;
			}
			else
			{
				// Save the starting position so we can go back to it when sliding the shower head
				startingPosition = endChainRigidbody.transform.position;
			}

			gameObject.SetActive(true);
			// From() makes the tween start one unit up and travel to the zero just set, so the
			// zero assignment has to come first.
			transform.DOLocalMove(new Vector3(0f, 1.0f, 0f), 0.3f).SetEase(Ease.OutBack).From();

			showShowerHeadRevealAudio.Play(this);
		}

		public void Hide()
		{
			// Callbacks are dropped at once so a drag that ends during the hide tween reports
			// nothing.
			onGrabCallback = null;
			onMovedCallback = null;
			onReleasedCallback = null;

			// Move it back to its hidden offset
			transform.DOLocalMove(new Vector3(0f, 1.0f, 0f), 0.3f).SetEase(Ease.OutBack).OnComplete(() => gameObject.SetActive(false));
		}


		#region IBeginDragHandler implementation
		void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
		{
			// Freeze the chain end while it is being moved by hand
			endChainRigidbody.constraints = RigidbodyConstraints2D.FreezeAll;

			// Enable the particle system
			ParticleSystem.EmissionModule emission = particleSystem.emission;
			emission.enabled = true;

			IsDragging = true;

			if (onGrabCallback != null)
			{
				onGrabCallback();
			}

			// Cleared after firing, so the grab callback runs once per Show, not once per drag.
			onGrabCallback = null;

			showShowerHeadRunningAudio.Play(audioplayer, this);
		}
		#endregion

		#region IEndDragHandler implementation
		void IEndDragHandler.OnEndDrag(PointerEventData eventData)
		{
			// Public so callers can stop the spray without a release; only a real pointer release
			// fires the released callback.
			EndShowerInteraction();
			
			if (onReleasedCallback != null)
			{
				onReleasedCallback();
			}
		}

		public void EndShowerInteraction()
		{
			// Release the chain end
			endChainRigidbody.constraints = RigidbodyConstraints2D.None;

			// Disable the particle system
			ParticleSystem.EmissionModule emission = particleSystem.emission;
			emission.enabled = false;

			IsDragging = false;

			audioplayer.Stop();
		}
		#endregion

		#region IDragHandler implementation
		void IDragHandler.OnDrag(PointerEventData eventData)
		{
			Ray ray = Services.CameraController.AspectCamera.Camera.ScreenPointToRay(eventData.position);
			// The drag plane passes through the object and faces its forward axis; rays parallel
			// to it fail the raycast and the frame is skipped.
			var plane = new Plane(transform.forward, transform.position);

			float enter;

			if (plane.Raycast(ray, out enter))
			{
				//Get the offset between the shower head position and the shower head end position
				Vector3 showerPositionOffset = targetTransform.position - endChainRigidbody.transform.position;
				Vector3 newShowerHeadPosition = (ray.GetPoint(enter)) - showerPositionOffset;

				// Clamping happens relative to the saved start, so the allowed box never drifts
				// with earlier drags.
				Vector3 difference = newShowerHeadPosition - startingPosition.Value;

				difference.x = ClampValue(difference.x, positionRange.x);
				difference.y = ClampValue(difference.y, positionRange.y);
				difference.z = ClampValue(difference.z, positionRange.z);

				Vector3 newEndPosition = difference + startingPosition.Value;

				endChainRigidbody.transform.position = newEndPosition;

				if (onMovedCallback != null)
				{
					onMovedCallback();
				}
			}
		}


		/// <summary>
		/// Assumes range is not negative; Mathf.Clamp with min above max gives a value outside the
		/// intended box.
		/// </summary>
		private static float ClampValue(float value, float range)
		{
			value = Mathf.Clamp(value, -range, range);
			return value;
		}
		#endregion
	}
}
