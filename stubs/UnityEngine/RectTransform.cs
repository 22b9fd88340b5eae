// Stand-in for Unity's UnityEngine.RectTransform (engine: not rebuilt): anchors, pivot, size; rect and anchoredPosition
// worked out from the parent rect (a root rect has a zero-size parent).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        Rect ParentRect => parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        public Rect rect
        {
            get
            {
                var p = ParentRect;
                var width = sizeDelta.x + (anchorMax.x - anchorMin.x) * p.width;
                var height = sizeDelta.y + (anchorMax.y - anchorMin.y) * p.height;
                return new Rect(-pivot.x * width, -pivot.y * height, width, height);
            }
        }

        // The pivot sits at the anchors' reference point in the parent rect (anchors mixed by the pivot) plus anchoredPosition.
        Vector2 AnchorReference
        {
            get
            {
                var p = ParentRect;
                return new Vector2(p.x + Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x) * p.width,
                    p.y + Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y) * p.height);
            }
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - AnchorReference;
            set
            {
                var reference = AnchorReference;
                localPosition = new Vector3(value.x + reference.x, value.y + reference.y, localPosition.z);
            }
        }
    }
}
