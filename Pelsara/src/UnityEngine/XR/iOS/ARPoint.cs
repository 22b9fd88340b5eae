/*
 * A 2D point with double-precision x and y.
 */
namespace UnityEngine.XR.iOS
{
    public struct ARPoint
    {
        public double x;
        public double y;
    }
}
