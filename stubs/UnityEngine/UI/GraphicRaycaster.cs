// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster (engine: not rebuilt; marks a canvas as hit-testable, there is no
// screen to hit-test).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
