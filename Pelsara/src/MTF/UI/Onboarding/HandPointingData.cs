/*
 * Per-target pointing state, advanced once per frame. It places a UI transform at an angled offset
 * from the target's position in the parent's space. When asked, it blends in from a start pose
 * over half a second, then plays the clip by sampling it.
 */
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
	public struct HandPointingData
	{
		private const float BLEND_DURATION = 0.5f;

		private readonly Transform targetTransform;

		private readonly float angle;

		private readonly float distance;

		private float blendTimer;

		private float animationTimer;

		private readonly bool useFrom;

		private readonly Vector2 fromPosition;

		private readonly Quaternion fromRotation;

		private readonly AnimationClip animationClip;

		public HandPointingData(Transform targetTransform, float angle, float distance, bool useFrom, Vector2 fromPosition, Quaternion fromRotation, AnimationClip animationClip)
		{
			this = default(HandPointingData);
			this.targetTransform = targetTransform;
			this.angle = angle;
			this.distance = distance;
			this.useFrom = useFrom;
			this.fromPosition = fromPosition;
			this.fromRotation = fromRotation;
			this.animationClip = animationClip;
			blendTimer = 0f;
			animationTimer = 0f;
		}

		public void Update(Transform uiTransform)
		{
			if (!(targetTransform == null))
			{
				blendTimer += Time.deltaTime;
				Vector2 localPosition = ((RectTransform)uiTransform.parent).ToLocalPosition(targetTransform);
				float f = angle * Mathf.Deg2Rad;
				// Gives the direction from the target to the hand: angle 0 gives (0, -1), below
				// the target; angle 90 gives (1, 0), to its right. Distance scales this vector.
				Vector2 offset = new Vector2(Mathf.Sin(f), 0f - Mathf.Cos(f));
				float blend = (useFrom ? Mathf.Min(1f, blendTimer / BLEND_DURATION) : 1f);
				uiTransform.localPosition = Vector3.Lerp(fromPosition, localPosition + offset * distance, blend);
				uiTransform.localRotation = Quaternion.Lerp(fromRotation, Quaternion.Euler(0f, 0f, angle), blend);
				// Until the blend reaches 1 the scale is forced to one and the clip isn't sampled,
				// so the clip's timer starts only on arrival; for example, 0.25 s into the blend,
				// blend is 0.5.
				if (blend < 1f)
				{
					uiTransform.localScale = Vector3.one;
					return;
				}
				animationTimer += Time.deltaTime;
				animationClip.SampleAnimation(uiTransform.gameObject, animationTimer);
			}
		}
	}
}
