/*
 * Two-valued lock status, either locked or unlocked.
 */
namespace Pelsara.MTF.Unlocking {
    public enum LockedState {
        Locked,
        Unlocked
    }
}
