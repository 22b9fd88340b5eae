/*
 * Base for a gift box under a Christmas tree. It shows its number, passes clicks from an
 * environment button to a callback, can show an openable effect with a looping wiggle, and
 * animates its arrival and removal. Initialize has to run before any click, because OnPointerClick
 * calls the stored callback. Placement and removal move transform.parent with DOTween sequences,
 * so the holder object carries the animation. Subclasses give GiftType and may change the effect
 * scale, wiggle axis, effect parent and arc height.
 */
using System.Collections;
using DG.Tweening;
using Pelsara.MTF.Environments.Buttons;
using Pelsara.MTF.General;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.Gameplay.Tamatown.Christmas2018
{
	public abstract class ChristmasGift2018 : MonoBehaviour
	{	
		[SerializeField] private EnvironmentButton environmentButton;
		[HideInInspector]
		public Text giftboxText;

		[HideInInspector]
		public Animator giftboxAnimator;
		[HideInInspector]
		public Transform giftboxRootTransform;

		[SerializeField] GameObject openableEffectPreFab;
		GameObject openableEffect;

		int giftNumber;
		public int GiftNumber => giftNumber;
		public GameObject TreeOrnamentHandle => treeOrnamentHandle;
		GameObject treeOrnamentHandle;
		public bool IsOpened => isOpened;

		protected Sequence openableWiggle;
		Tween errorWiggle;
		bool isOpened;

		#region Pure virtual functions

		public abstract GiftTypes GiftType { get; } 

		#endregion

		public void SetOpenedState(bool value)
		{
			isOpened = value;
		}

		private System.Action<ChristmasGift2018> tryOpenGiftCallback;

		public void Initialize(int giftNumber, System.Action<ChristmasGift2018> tryOpenGiftCallback)
		{
			this.giftNumber = giftNumber;
			this.tryOpenGiftCallback = tryOpenGiftCallback;

			// A missing animator is only logged, and setup continues.
			if (giftboxAnimator == null)
				Debug.LogError("Giftbox animator not set in inspector");

			if(giftboxText != null)
				giftboxText.text = GiftNumber.ToString();
		}

		public void SetOrnamentHandle(GameObject handle)
		{
			treeOrnamentHandle = handle;
		}

		public void EnableGiftButton()
		{
			// An already active button is left as it is, whoever owns it.
			if (!environmentButton.IsActive)
			{
				environmentButton.Activate(this, OnPointerClick); // default activation is fine
			}
		}

        public void EnableGiftButton(GameObject targetButton)
        {
            EnvironmentButton newButton = targetButton.GetComponent<EnvironmentButton>();
            // The other object's button is activated for this gift unless it is already active and
            // owned by this gift.
            if (!newButton.IsActive || newButton.Owner == null || !newButton.Owner.Equals(this))
            {
                newButton.Activate(this, OnPointerClick);
            }
        }

        public void DisableGiftButton()
		{
            // Checks the button component's enabled state, not its IsActive flag.
            if (environmentButton.isActiveAndEnabled)
            {
                environmentButton.Deactivate(this);
            }
        }

		protected void OnPointerClick()
		{
			tryOpenGiftCallback(this);
		}

		public void EnableOpenableEffect(bool value)
		{
			// The effect is created on the first enable; a disable before that does nothing.
			if (openableEffect == null)
			{
				if (value)
				{
					CreateOpenableEffect();
				}
				else
				{
					return;
				}
			}
			openableEffect.SetActive(value);

			// Every change finishes and kills the old wiggle, and enabling builds a new one and
			// restarts it.
			openableWiggle.Kill(complete:true);
			if (value)
			{
				CreateOpenableWiggle().Restart(true);
			}
		}

		public void CreateOpenableEffect()
		{
			// The instance is made once under parentTransform. Every call resets its scale and
			// hides it, and EnableOpenableEffect then shows it.
			if (openableEffect == null)
				openableEffect = Instantiate(openableEffectPreFab, parentTransform);
			openableEffect.transform.localScale = openableEffectScale;
			openableEffect.SetActive(false);
		}

        #region Virtual functions

        #region Properties

        protected virtual Vector3 openableEffectScale => Vector3.one;
        protected virtual Vector3 wiggleDirection => Vector3.forward;
        protected virtual Transform parentTransform => transform.parent;

        #endregion

        protected virtual Sequence CreateOpenableWiggle()
		{
			openableWiggle = DOTween.Sequence();
			// One loop is a 1 second punch of 10 degrees about wiggleDirection, with vibrato 10
			// and elasticity 1, followed by 2 seconds of rest, so the gift wiggles every 3
			// seconds. -1 repeats forever, and the sequence starts paused.
			openableWiggle.Append(parentTransform.DOPunchRotation(wiggleDirection * 10, 1, 10, 1));
			openableWiggle.AppendInterval(2);
			openableWiggle.SetLoops(-1);
			openableWiggle.Pause();
			return openableWiggle;
		}

		public void PlayErrorWiggleTween()
		{
			// Completing the previous punch first lets the parent settle back before a new punch
			// starts.
			errorWiggle.Kill(complete: true);
			errorWiggle = parentTransform.DOPunchRotation(wiggleDirection * 10, 1, 10, 1);
		}

		#region GiftPlacementAndRemoval Code

		/// <summary>
		/// Height of the arc's middle point above the straight line, and four times the height of
		/// the later hop.
		/// </summary>
		protected virtual float placementParabolaHeight => 2;

		public virtual IEnumerator GiftPlacementEnumerator()
		{
			var targetTransform = ChristmasTree2018Controller.Instance.GiftDropLocation;
			yield return CreateArcSequence(targetTransform).WaitForCompletion();
			// After landing, the holder takes the drop point's pose, so it stays where it landed.
			transform.parent.position = targetTransform.position;
			transform.parent.rotation = targetTransform.rotation;
		}

		/// <summary>
		/// targetTransform is where the gift should land. if null, then will shoot away into sky(used in pickup animation).
		/// where targetTransform is given:
		/// 	it moves in an arc to reach targetTransform position.
		/// 	then it lands on that position with bounce effect
		/// </summary>
		public IEnumerator GiftRemoveEnumerator(Transform targetTransform)
		{
			// Resets the box inside its holder and puts the holder at the drop location, so
			// removal always starts from there.
			giftboxRootTransform.localPosition = Vector3.zero;
			transform.parent.position = ChristmasTree2018Controller.Instance.GiftDropLocation.position;
			if (targetTransform == null)
			{
				yield return CreateShootAwaySequence().WaitForCompletion();
			}
			else
			{
				yield return CreateArcSequence(targetTransform).WaitForCompletion();
			}
		}

		Sequence CreateArcSequence(Transform targetTransform)
		{
			var toPosition = targetTransform.position;
			var toRotation = targetTransform.eulerAngles;

			// The curve runs from the current position through two points: the midpoint raised by
			// placementParabolaHeight, then the target.
			Vector3[] path = new Vector3[]
			{
				Vector3.Lerp(transform.parent.position, toPosition, 0.5f) + new Vector3(0, placementParabolaHeight, 0),
				toPosition
			};

			Sequence sequence = DOTween.Sequence();

			// SetSpeedBased makes 0.8 a speed in units per second, so longer arcs take longer.
			// Rotation runs alongside for 0.8 seconds after a 0.1 second delay.
			sequence.Append(transform.parent.DOPath(path, 0.8f, PathType.CatmullRom).SetSpeedBased().SetEase(Ease.InCubic));
			sequence.Join(transform.parent.DORotate(toRotation, 0.8f).SetDelay(0.1f));

			// Squash on landing: Y goes to 0.75 and X, Z to 1.25 over 0.1 seconds and back. Then
			// comes a hop of a quarter of the arc height, 0.5 units for the default 2, up and down
			// in 0.4 seconds, and a second squash.
			sequence.Append(transform.parent.DOScaleY(0.75f, 0.1f).SetLoops(2, LoopType.Yoyo));
			sequence.Join(transform.parent.DOScaleX(1.25f, 0.1f).SetLoops(2, LoopType.Yoyo));
			sequence.Join(transform.parent.DOScaleZ(1.25f, 0.1f).SetLoops(2, LoopType.Yoyo));
			sequence.Append(transform.parent.DOMoveY(toPosition.y + placementParabolaHeight / 4, 0.2f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutCubic));
			sequence.Append(transform.parent.DOScaleY(0.75f, 0.1f).SetLoops(2, LoopType.Yoyo));
			sequence.Join(transform.parent.DOScaleX(1.25f, 0.1f).SetLoops(2, LoopType.Yoyo));
			sequence.Join(transform.parent.DOScaleZ(1.25f, 0.1f).SetLoops(2, LoopType.Yoyo));

			return sequence;
		}

		Sequence CreateShootAwaySequence()
		{
			Sequence sequence = DOTween.Sequence();

			sequence.Append(transform.parent.DOScaleY(0.75f, 0.1f).SetLoops(2, LoopType.Yoyo));
			sequence.Join(transform.parent.DOScaleX(1.25f, 0.1f).SetLoops(2, LoopType.Yoyo));
			sequence.Join(transform.parent.DOScaleZ(1.25f, 0.1f).SetLoops(2, LoopType.Yoyo));
			// Speed-based, so the rise to world height 15 moves at 1.2 units per second; from
			// height 3 it takes 10 seconds.
			sequence.Append(transform.parent.DOMoveY(15f, 1.2f).SetSpeedBased());

			return sequence;
		}

		#endregion

        #endregion
    }
}
