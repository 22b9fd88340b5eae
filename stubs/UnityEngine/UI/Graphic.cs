// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic (engine: not rebuilt; keep their values, draw nothing).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        /// Whether the graphic takes pointer hits.
        public bool raycastTarget { get; set; } = true;

        /// Marks the material for a rebuild; there is no renderer to rebuild it, so only overrides act on it.
        public virtual void SetMaterialDirty() { }

        /// Marks layout, vertices and material for a rebuild; only the material mark has overrides here.
        public virtual void SetAllDirty() => SetMaterialDirty();

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
