// Stand-in for Unity's UnityEngine.RectTransformUtility (engine: not rebuilt; screen-space math done for real).
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// Through the camera; without one (an overlay canvas), straight into the screen.
        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            return cam != null ? cam.ScreenPointToRay(screenPos) : new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
        }

        /// The point on the rect's plane under the screen point, in the rect's own space; false when the ray misses the plane.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Ray ray = ScreenPointToRay(cam, screenPoint);
            if (!new Plane(rect.rotation * Vector3.back, rect.position).Raycast(ray, out float distance)) return false;
            localPoint = rect.InverseTransformPoint(ray.GetPoint(distance));
            return true;
        }
    }
}
