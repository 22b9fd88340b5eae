/*
 * Gift of the Subscriber type. It changes the base gift's placement arc height, wiggle direction,
 * effect scale and parent, and adds a sound to the openable wiggle.
 */
using DG.Tweening;
using Pelsara.MTF.General;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Tamatown.Christmas2018
{
	public class ChristmasGift2018Subscriber : ChristmasGift2018
	{
		public override GiftTypes GiftType => GiftTypes.Subscriber;

		protected override float placementParabolaHeight => 0.5f;

		protected override Vector3 wiggleDirection =>Vector3.up;

		protected override Vector3 openableEffectScale => new Vector3(2, 2, 2);

		/// <summary>
		/// Three levels up the hierarchy; throws if any of those ancestors is missing.
		/// </summary>
		protected override Transform parentTransform => transform.parent.parent.parent;

		protected override Sequence CreateOpenableWiggle()
		{
			// The base call builds the openableWiggle field, which is extended and returned here
			// instead of the call's result.
			base.CreateOpenableWiggle();
			// Plays the wiggle sound after each completed step, unless the tree controller reports
			// that a gift is being opened.
			openableWiggle.OnStepComplete
			(
				() => 
				{
					if (!SingletonBehaviour<ChristmasTree2018Controller>.Instance.IsOpeningGift)
					{
						SingletonBehaviour<ChristmasTree2018Controller>.Instance.AudioLibrary.openWiggle.PlaySound();
					}
				}
			);
			return openableWiggle;
		}

		/// <summary>
		/// Opens the gift as if it were clicked, once an ad video reward is granted.
		/// </summary>
		public void OnAdVideoRewarded()
		{
			OnPointerClick();
		}
	}
}
