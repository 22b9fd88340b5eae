/*
 * Keeps an overlay window hovering above a tamagotchi. Each LateUpdate takes a point just above
 * the origin's collider and converts it into the local space of the position pivot's parent. It
 * then clamps the height, either follows x or pins it to zero, and mirrors the scale pivot so it
 * faces the tamagotchi. The origin is the override when one is set, otherwise the active
 * tamagotchi visual. With neither, the overlay stays where it is.
 */
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Pelsara.MTF.UI.Onboarding
{
	public class FloatingOverlay<T> : SingletonWindow<T> where T : MonoBehaviour
	{
		[SerializeField]
		private float maxY;

		[SerializeField]
		private float minY;

		[SerializeField]
		[FormerlySerializedAs("pivot")]
		private RectTransform positionPivot;

		[SerializeField]
		[FormerlySerializedAs("scaler")]
		private RectTransform scalePivot;

		private TamagotchiBehaviour overrideOrigin;

		protected virtual bool FixXToZero => true;

		protected TamagotchiBehaviour OriginTamagotchiBehaviour
		{
			get
			{
				TamagotchiBehaviour result = null;
				if (overrideOrigin != null)
				{
					result = overrideOrigin;
				}
				else if (ActiveTamagotchiVisual.Instance != null)
				{
					result = ActiveTamagotchiVisual.Instance.TamagotchiBehaviour;
				}
				return result;
			}
		}

		private void LateUpdate()
		{
			if (!GetTargetWorldPosition(out var worldPosition))
			{
				return;
			}
			Vector2 localPlayerPosition = ((RectTransform)positionPivot.parent).ToLocalPosition(worldPosition);
			Vector2 anchoredPosition = positionPivot.anchoredPosition;
			// Within ±50 units of the parent's centre the facing is left as it was, so a target
			// near the middle doesn't flip the overlay back and forth; for example, x = -80 sets
			// normal scale and x = 80 mirrors it.
			if (Mathf.Abs(localPlayerPosition.x) > 50f)
			{
				if (localPlayerPosition.x < 0f)
				{
					scalePivot.localScale = Vector3.one;
				}
				else
				{
					scalePivot.localScale = new Vector3(-1f, 1f, 1f);
				}
			}
			anchoredPosition.y = Mathf.Clamp(localPlayerPosition.y, minY, maxY);
			if (FixXToZero)
			{
				anchoredPosition.x = 0f;
			}
			else
			{
				anchoredPosition.x = localPlayerPosition.x;
			}
			positionPivot.anchoredPosition = anchoredPosition;
		}

		private bool GetTargetWorldPosition(out Vector3 worldPosition)
		{
			worldPosition = default(Vector3);
			TamagotchiBehaviour originTamagotchiBehaviour = OriginTamagotchiBehaviour;
			if (originTamagotchiBehaviour == null)
			{
				return false;
			}
			worldPosition = originTamagotchiBehaviour.Collider.bounds.center;
			// Raises the point to 10% beyond the collider's top: with a bounds centre y of 2 and
			// an extent y of 1, y becomes 3.1.
			worldPosition.y += originTamagotchiBehaviour.Collider.bounds.extents.y * 1.1f;
			return true;
		}

		private void OnDrawGizmos()
		{
			if (GetTargetWorldPosition(out var worldPosition))
			{
				Gizmos.color = Color.cyan;
				Gizmos.DrawSphere(worldPosition, 0.1f);
			}
		}

		public void SetDefaultOrigin()
		{
			overrideOrigin = null;
		}

		public void SetOrigin(TamagotchiBehaviour overrideOrigin)
		{
			this.overrideOrigin = overrideOrigin;
		}

		public void SetOrigin(TamagotchiVisual overrideOrigin)
		{
			this.overrideOrigin = overrideOrigin.TamagotchiBehaviour;
		}
	}
}
