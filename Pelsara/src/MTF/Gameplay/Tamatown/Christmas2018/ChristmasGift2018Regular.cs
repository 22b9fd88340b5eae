/*
 * Marks a Christmas 2018 gift as the Regular type through GiftType.
 */
using Pelsara.MTF.General;

namespace Pelsara.MTF.Gameplay.Tamatown.Christmas2018
{
	public class ChristmasGift2018Regular : ChristmasGift2018
	{
		public override GiftTypes GiftType => GiftTypes.Regular;
	}
}
