using System;
namespace Pelsara.MTF.Activities {
  /// <summary>
  /// Each option is one bit, so combine them with |; None sets no option.
  /// </summary>
  [Flags]
  public enum ActivityPerformOptions {
		None = 0,
		IgnoreActualGain = 1 << 0,
		IgnoreRewards = 1 << 1,
		SkipCanPerformCheck = 1 << 2,  
    SkipSendingAnalytics = 1 << 3,
    SkipSavingPlayerData = 1 << 4
	}
}
