/*
 * Wires the career completion event to IncreaseProgress, so careers count only between
 * SubscribeToEvents and UnsubscribeFromEvents.
 */
using Pelsara.MTF.Tools.TypesToEnums;

namespace Pelsara.MTF.Objectives
{
    /// <summary>
    /// Counts one step for each completed career.
    /// </summary>
    [EnumItem("Career")]
    public class CareerObjective : IncrementalObjective
    {
        public CareerObjective (ObjectiveRecord record) 
            : base(record)
        {
        }

		protected override void SubscribeToEvents ()
		{
			Events.Game.Careers.OnCompleted.Simplified().Subscribe(IncreaseProgress);
		}

		protected override void UnsubscribeFromEvents ()
		{
			// Removes the same IncreaseProgress handler that was added on subscribe.
			Events.Game.Careers.OnCompleted.Simplified().Unsubscribe(IncreaseProgress);
		}
	}
}
