// Stand-in for Unity's UnityEngine.UI.AspectRatioFitter (engine: not rebuilt; no layout pass): keeps the ratio it is
// given; with Unity's default mode (None) the fitter leaves the rect as it is.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class AspectRatioFitter : EventSystems.UIBehaviour
    {
        public float aspectRatio { get; set; } = 1f;
    }
}
