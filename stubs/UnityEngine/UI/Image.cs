// Stand-in for Unity's UnityEngine.UI.Image (engine: not rebuilt; keeps its sprite and fill amount, draws nothing).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        float fill = 1f;

        public Sprite sprite { get; set; }

        /// The filled share of the image, clamped to 0..1 as in Unity.
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
}
