using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.MTF.UI.Windows
{
    /// <summary>
    /// Asset holding room (or minigame) window ids; found through the enum registry.
    /// </summary>
    [CreateAssetMenu(menuName = "GUI/RoomWindowIDs", fileName = "RoomWindowIDs")]
    public class RoomWindowIDs : Enum<RoomWindowID> { }
}
