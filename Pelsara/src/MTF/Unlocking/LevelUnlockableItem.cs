using Pelsara.MTF.Currencies;
using Pelsara.MTF.Items;
using Pelsara.MTF.Player;
using Pelsara.MTF.Tools;

namespace Pelsara.MTF.Unlocking
{
	/// <summary>
	/// An item that unlocks when the player reaches a level, or earlier when the skip price is paid.
	/// </summary>
	public abstract class LevelUnlockableItem : Item, ILevelUnlockable
	{
		/// <summary>
		/// The player level index from which the item is unlocked.
		/// </summary>
		public abstract int UnlocksAtLevel { get; }

		protected abstract int SkipRequirementDiamonds { get; }

		public Price SkipRequirementCost { get { return Price.Currency(CurrencyID.Diamonds, SkipRequirementDiamonds); } }

		public override bool IsLocked
		{
			get
			{
				if (DevelopmentSettings.UnlockAllItems)
					return false;

				return PlayerData.Instance.LevelIndex < UnlocksAtLevel && !PlayerData.Instance.IsPurchaseUnlocked(this);
			}
		}
	}
}
