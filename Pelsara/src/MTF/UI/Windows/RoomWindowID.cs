using Pelsara.Framework.UserInterface;

namespace Pelsara.MTF.UI.Windows
{
    /// <summary>
    /// Identifier of a house room screen or a minigame screen; the known rooms are in
    /// WindowID.RoomWindowIDs.
    /// </summary>
    public class RoomWindowID : WindowID
    {
        public static RoomWindowID BedRoom { get { return RoomWindowIDs.BedRoom; } }

        public static RoomWindowID DinnerRoom { get { return RoomWindowIDs.DinnerRoom; } }
    }
}
