/*
 * Incremental objective that adds one step of progress through IncreaseProgress each time the
 * daily-challenge completion event fires while it is subscribed.
 */
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.Tools.TypesToEnums;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
	[EnumItem("DailyChallenge")]
    public class DailyChallengeObjective : IncrementalObjective
    {
        public DailyChallengeObjective (ObjectiveRecord record) 
            : base(record)
        {
        }

        protected override void SubscribeToEvents ()
        {
            Events.Game.DailyChallenges.OnCompleted.Simplified().Subscribe(IncreaseProgress);
        }

        protected override void UnsubscribeFromEvents ()
        {
            Events.Game.DailyChallenges.OnCompleted.Simplified().Unsubscribe(IncreaseProgress);
        }
    }
}
