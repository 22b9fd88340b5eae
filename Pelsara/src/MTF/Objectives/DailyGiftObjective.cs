/*
 * Wires the daily gift obtained event to IncreaseProgress, so gifts count toward the objective
 * only while subscribed.
 */
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Tools.TypesToEnums;

namespace Pelsara.MTF.Objectives
{
	/// <summary>
	/// Counts one step for each daily gift the player obtains.
	/// </summary>
	[EnumItem("DailyGift")]
	public class DailyGiftObjective : IncrementalObjective
	{
		public DailyGiftObjective (ObjectiveRecord record) 
			: base(record)
		{
		}

		/// <summary>
		/// The icon is always the coins currency icon, not one taken from the record.
		/// </summary>
		public override ILoadableTexture GUITexture => CurrencyID.Coins.GUITexture;

		protected override void SubscribeToEvents ()
		{
			Events.Game.DailyGifts.OnObtained.Subscribe(IncreaseProgress);
		}

		protected override void UnsubscribeFromEvents ()
		{
			// Unhooks the same handler, so gifts obtained afterwards no longer count.
			Events.Game.DailyGifts.OnObtained.Unsubscribe(IncreaseProgress);
		}
	}
}
