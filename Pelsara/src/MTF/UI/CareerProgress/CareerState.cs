/*
 * Career progress states, running from not yet adult through locked, available and in progress to
 * completed.
 */
namespace Pelsara.MTF.UI.CareerProgress {
    public enum CareerState {
        NotAdultYet,
        Locked,
        Available,
        InProgress,
        Completed
    }
}
