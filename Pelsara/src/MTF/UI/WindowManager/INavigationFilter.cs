/*
 * Lets a filter veto navigation by returning false for the target window ID.
 */
using Pelsara.Framework.UserInterface;

namespace Pelsara.MTF.UI.WindowManager {
    public interface INavigationFilter {
        bool CanPerformNavigation(WindowID targetWindowID);
    }
}
