/*
 * A skippable unlockable that opens at a given level number.
 */
namespace Pelsara.MTF.Unlocking {
    public interface ILevelUnlockable : ISkippableUnlockable {
        int UnlocksAtLevel { get; }
    }
}
