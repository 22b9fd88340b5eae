// Stand-in for Unity's UnityEngine.UI.CanvasScaler (engine: not rebuilt; marks the canvas it scales, there is no screen
// to scale to).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
    }
}
