// Stand-in for Unity's UnityEngine.UI.ScrollRect (engine: not rebuilt; no dragging or inertia): after each frame in
// which the content moved, onValueChanged gets the normalized scroll position of the content within the viewport.
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        Vector2? lastContentPosition;

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        /// 0 with the content's bottom-left at the viewport's bottom-left, 1 at its top-right (content inside the viewport).
        public Vector2 normalizedPosition
        {
            get
            {
                var view = (viewport != null ? viewport : (RectTransform)transform).rect;
                var contentRect = content.rect;
                var min = (Vector2)content.localPosition + contentRect.position;
                float Axis(float viewMin, float contentMin, float hidden) => Mathf.Abs(hidden) < 0.001f ? 0f : (viewMin - contentMin) / hidden;
                return new Vector2(Axis(view.x, min.x, contentRect.width - view.width), Axis(view.y, min.y, contentRect.height - view.height));
            }
        }

        protected virtual void LateUpdate()
        {
            if (content == null) return;
            var position = content.anchoredPosition;
            if (lastContentPosition.HasValue && lastContentPosition.Value != position) onValueChanged.Invoke(normalizedPosition);
            lastContentPosition = position;
        }
    }
}
