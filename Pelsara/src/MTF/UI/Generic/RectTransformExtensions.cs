using UnityEngine;

namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// Places UI over things: turns a position into the local space of a rect.
    /// </summary>
    public static class RectTransformExtensions
    {
        /// <summary>
        /// A target inside a canvas is converted directly; a scene object goes through the main
        /// camera.
        /// </summary>
        public static Vector2 ToLocalPosition(this RectTransform rectTransform, Transform target)
        {
            if (target.GetComponentInParent<Canvas>() != null)
            {
                return rectTransform.InverseTransformPoint(target.position);
            }
            return rectTransform.ToLocalPosition(target.position);
        }

        /// <summary>
        /// A world position in the scene, projected to the screen by the main camera and taken
        /// back into the rect through the camera of its canvas.
        /// </summary>
        public static Vector2 ToLocalPosition(this RectTransform rectTransform, Vector3 worldPosition)
        {
            Vector2 screenPoint = UnityEngine.Camera.main.WorldToScreenPoint(worldPosition);
            Canvas canvas = rectTransform.GetComponentInParent<Canvas>();
            Vector2 localPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPoint, canvas != null ? canvas.worldCamera : null, out localPosition);
            return localPosition;
        }
    }
}
