/*
 * Counts completed memorable moments. Each OnCompleted event adds one through the parameterless
 * IncreaseProgress until the record's Count is reached, with no check on the event's details.
 */
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Tools.TypesToEnums;
using System;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
    [EnumItem("MemorableMoment")]
    public class MemorableMomentObjective : IncrementalObjective
    {
        public MemorableMomentObjective(ObjectiveRecord record) : base(record)
        {
        }

        protected override void SubscribeToEvents()
        {
            Events.Game.MemorableMoments.OnCompleted.Simplified()
                .Subscribe(IncreaseProgress);
        }

        protected override void UnsubscribeFromEvents()
        {
            // Removes the same method group added in SubscribeToEvents.
            Events.Game.MemorableMoments.OnCompleted.Simplified()
                .Unsubscribe(IncreaseProgress);
        }
    }
}
