using System;
namespace Pelsara.MTF.Activities {
  /// <summary>
  /// Each option is one bit, so combine them with |. There is no zero member, so 0 means no options
  /// are set.
  /// </summary>
  [Flags]
  public enum ActivityPerformOptions {
		IgnoreActualGain = 1 << 0,
		IgnoreRewards = 1 << 1,
		SkipCanPerformCheck = 1 << 2,  
    SkipSendingAnalytics = 1 << 3,
    SkipSavingPlayerData = 1 << 4
	}
}
