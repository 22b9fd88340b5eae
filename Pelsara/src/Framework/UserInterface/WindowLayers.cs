using UnityEngine;
using Pelsara.Framework.Enums;

namespace Pelsara.Framework.UserInterface
{
    /// <summary>
    /// Asset holding the window layers, lowest first, created from the GUI menu.
    /// </summary>
    [CreateAssetMenu(menuName = "GUI/WindowLayers", fileName = "WindowLayers")]
    public class WindowLayers : Enum<WindowLayer> { }
}
