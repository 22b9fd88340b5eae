using UnityEngine.UI;

namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// An invisible graphic that only catches pointer hits, so it blocks input to what lies below
    /// while enabled.
    /// </summary>
    public class RaycastTarget : Graphic
    {
    }
}
