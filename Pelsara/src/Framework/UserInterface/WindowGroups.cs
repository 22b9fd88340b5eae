/*
 * Creatable asset holding the set of window group enum items.
 */
using UnityEngine;
using Pelsara.Framework.Enums;

namespace Pelsara.Framework.UserInterface
{
    [CreateAssetMenu(menuName = "GUI/WindowGroups", fileName = "WindowGroups")]
    public class WindowGroups : Enum<WindowGroup> { }
}
