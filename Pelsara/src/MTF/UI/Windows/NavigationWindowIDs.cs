using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.MTF.UI.Windows
{
    /// <summary>
    /// Asset holding the navigation window ids; found through the enum registry.
    /// </summary>
    [CreateAssetMenu(menuName = "GUI/NavigationWindowIDs", fileName = "NavigationWindowIDs")]
    public class NavigationWindowIDs : Enum<NavigationWindowID> { }
}
