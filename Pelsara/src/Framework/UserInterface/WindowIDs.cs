using UnityEngine;
using Pelsara.Framework.Enums;

namespace Pelsara.Framework.UserInterface
{
    /// <summary>
    /// Asset holding the window ids; WindowID.Values loads it from the enum registry.
    /// </summary>
    [CreateAssetMenu(menuName = "GUI/WindowIDs", fileName = "WindowIDs")]
    public class WindowIDs : Enum<WindowID> { }
}
