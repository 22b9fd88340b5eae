/*
 * Plane detection setting, either none (0) or horizontal (1).
 */
namespace UnityEngine.XR.iOS
{
    public enum UnityARPlaneDetection
    {
        None = 0,
        Horizontal = 1,
    }
}
