using Pelsara.Framework.UserInterface;

namespace Pelsara.MTF.UI.Windows
{
    /// <summary>
    /// Identifier of a screen reached from the navigation (store, shops, town); the known ones are
    /// in WindowID.NavigationWindowIDs.
    /// </summary>
    public class NavigationWindowID : WindowID { }
}
