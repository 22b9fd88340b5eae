/*
 * Reads nothing from the record itself; the base constructor takes what it needs.
 */
using Pelsara.MTF.Tools.TypesToEnums;

namespace Pelsara.MTF.Objectives
{
	/// <summary>
	/// Counts one step for each pet the player unlocks.
	/// </summary>
	[EnumItem("UnlockTamagotchi")]
	public class UnlockTamagotchiObjective : IncrementalObjective
	{
		public UnlockTamagotchiObjective(ObjectiveRecord record)
			: base(record)
		{
		}

		protected override void SubscribeToEvents()
		{
			// Simplified() is used in both methods so the handler is added to and removed from the
			// same kind of event.
			Events.Game.Tamagotchi.OnNewUnlocked.Simplified().Subscribe(IncreaseProgress);
		}

		protected override void UnsubscribeFromEvents()
		{
			Events.Game.Tamagotchi.OnNewUnlocked.Simplified().Unsubscribe(IncreaseProgress);
		}
	}
}
