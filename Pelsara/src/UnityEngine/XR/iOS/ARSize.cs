/*
 * A width and height stored at double precision.
 */
namespace UnityEngine.XR.iOS
{
    public struct ARSize
    {
        public double width;
        public double height;
    }
}
