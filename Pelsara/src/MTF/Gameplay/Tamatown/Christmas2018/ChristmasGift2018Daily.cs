/*
 * Daily gift whose placement arc peaks 1.5 units up, hop 0.375, and which wiggles about the
 * vertical axis.
 */
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Tamatown.Christmas2018
{
	public class ChristmasGift2018Daily : ChristmasGift2018
	{
		public override GiftTypes GiftType => GiftTypes.Daily;

		protected override float placementParabolaHeight => 1.5f;
		protected override Vector3 wiggleDirection => Vector3.up;
	}
}
