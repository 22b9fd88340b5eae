/*
 * Shows a pointing hand that tracks a target transform. PointAt sets or hides the caption, picks
 * the clip for the chosen HandAnimation, builds a HandPointingData and opens the window. Update
 * then re-applies that data to the hand pivot every frame while pointing. Hide, or the window
 * being hidden, stops the tracking. The normal and Christmas hands are alternative visuals toggled
 * under the same pivot.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Tools;
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
	[RequireComponent(typeof(Window))]
	public class HandOverlay : SingletonWindow<HandOverlay>, IOnWindowHidden
	{
		[SerializeField]
		private RectTransform handPivot;

		[SerializeField]
		private StyledText descriptionText;

		[SerializeField]
		[EnumAsIndex(typeof(HandAnimation))]
		private AnimationClip[] animationClips;

		[SerializeField]
		private GameObject normalHand;

		[SerializeField]
		private GameObject christmasHand;

		private bool isPointing;

		private HandPointingData handPointingData;

		protected override void OnWindowInitialized()
		{
			UseNormalHand();
		}

		public void UseNormalHand()
		{
			christmasHand.SetActive(false);
			normalHand.SetActive(true);
		}

		public void UseChristmasHand()
		{
			normalHand.SetActive(false);
			christmasHand.SetActive(true);
		}

		public void SetDescription(string text)
		{
			descriptionText.gameObject.SetActive(true);
			descriptionText.Text = text;
			isPointing = true;
		}

		public void PointAt(Component component, HandAnimation handAnimation, string text)
		{
			PointAt(component.transform, handAnimation, 0f, 0f, text);
		}

		public void PointAt(Component component, HandAnimation handAnimation = HandAnimation.None, float angle = 0f, float distance = 0f, string text = null)
		{
			PointAt(component.transform, handAnimation, angle, distance, text);
		}

		public void PointAt(Transform targetTransform, HandAnimation handAnimation = HandAnimation.None, float angle = 0f, float distance = 0f, string text = null)
		{
			if (string.IsNullOrEmpty(text))
			{
				descriptionText.gameObject.SetActive(value: false);
			}
			else
			{
				descriptionText.gameObject.SetActive(value: true);
				descriptionText.Text = text;
			}
			// A target with a collider among its children is pointed at through that collider's
			// transform rather than through the given root.
			Collider componentInChildren = targetTransform.GetComponentInChildren<Collider>();
			if (componentInChildren != null)
			{
				targetTransform = componentInChildren.transform;
			}
			AnimationClip animationClip = animationClips[(int)handAnimation];
			// Passing the current isPointing as useFrom makes the hand glide from its present pose
			// when it was already pointing, and snap to the target when it was not.
			handPointingData = new HandPointingData(targetTransform, angle, distance, isPointing, handPivot.localPosition, handPivot.localRotation, animationClip);
			isPointing = true;
			handPointingData.Update(handPivot);
			Window.Open();
		}

		private void Update()
		{
			if (isPointing)
			{
				handPointingData.Update(handPivot);
			}
		}

		public void Hide()
		{
			isPointing = false;
			Window.Close();
		}

		void IOnWindowHidden.OnWindowHidden()
		{
			isPointing = false;
		}

		private void OnValidate()
		{
			// Keeps the hand pivot's Animation component off; the clips are applied by sampling in
			// HandPointingData instead.
			UnityEngine.Animation component = handPivot.GetComponent<UnityEngine.Animation>();
			component.enabled = false;
		}
	}
}
