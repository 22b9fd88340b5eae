/*
 * Read-only daily challenge state: minigame objective, progress, reward days and time until the
 * next challenge.
 */
using System;
using Pelsara.MTF.Objectives;

namespace Pelsara.MTF.Player {
  [Pelsara.Framework.Services.ServiceInterface]
  public interface IDailyChallengeService {
    MinigameObjective CurrentObjective { get; }

    DailyReward [] DailyRewards { get; }

    DailyReward CurrentReward { get; }

    TimeSpan TimeToNewChallenge { get; }

    float CurrentProgress {
			get;
		}
}
}
