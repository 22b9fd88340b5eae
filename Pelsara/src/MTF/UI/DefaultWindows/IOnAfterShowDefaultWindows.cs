/*
 * Callback for objects that are notified after the default windows have been shown.
 */
namespace Pelsara.MTF.UI.DefaultWindows {
    public interface IOnAfterShowDefaultWindows {
        void OnAfterShowDefaultWindows();
    }
}
