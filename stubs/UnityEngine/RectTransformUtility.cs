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
    }
}
