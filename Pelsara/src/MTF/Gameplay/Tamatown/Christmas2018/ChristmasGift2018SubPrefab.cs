/*
 * Copies the references set in the inspector on this sub-prefab onto the instantiated
 * ChristmasGift2018, then applies the gift's starting opened state.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.SubPrefab;
using Pelsara.MTF.General;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.Gameplay.Tamatown.Christmas2018
{
	public class ChristmasGift2018SubPrefab : SubPrefab<ChristmasGift2018>
	{
		[SerializeField]
		private bool giftboxOpened;

		[SerializeField]
		private bool setGiftLabelNumer;

		[SerializeField]
		[HideIf("setGiftLabelNumer", false)]
		private Text giftboxText;

		[SerializeField]
		private Animator giftboxAnimator;

		[SerializeField]
		private Transform giftboxRootTransform;

		protected override void OnInstantiate()
		{
			// The label Text is passed on only when setGiftLabelNumer is on; otherwise the
			// instance gets null, even if a Text is assigned.
			Instance.giftboxText = !setGiftLabelNumer ? null : giftboxText;
			Instance.giftboxAnimator = giftboxAnimator;
			Instance.giftboxRootTransform = giftboxRootTransform;
			// Called last, so the references above are already on the instance when its opened
			// state is applied.
			Instance.SetOpenedState(giftboxOpened);
		}
	}
}
