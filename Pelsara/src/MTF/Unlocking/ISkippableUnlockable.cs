/*
 * An unlockable whose lock can be skipped by paying a price.
 */
using Pelsara.MTF.Currencies;

namespace Pelsara.MTF.Unlocking {
    public interface ISkippableUnlockable : IUnlockable {
        Price SkipRequirementCost { get; }
    }
}
