/*
 * Marks a Christmas 2018 gift as the Special type through GiftType.
 */
using Pelsara.MTF.General;

namespace Pelsara.MTF.Gameplay.Tamatown.Christmas2018
{
	public class ChristmasGift2018Special : ChristmasGift2018
	{
		public override GiftTypes GiftType => GiftTypes.Special;
	}
}
