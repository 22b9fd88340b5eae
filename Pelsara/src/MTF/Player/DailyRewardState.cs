/*
 * Progress of one daily reward day: locked, current or complete.
 */
using Pelsara.Framework.Sheets;
using Pelsara.MTF.Currencies;

namespace Pelsara.MTF.Player {
	public enum DailyRewardState {
    Locked,
    Current,
    Complete
  }
}
