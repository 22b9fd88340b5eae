/*
 * A rectangle given by an origin point and a size, both in doubles.
 */
namespace UnityEngine.XR.iOS
{
    public struct ARRect
    {
        public ARPoint origin;
        public ARSize size;
    }
}
