/*
 * An AR anchor, given as its identifier string and its pose as a 4x4 matrix.
 */
namespace UnityEngine.XR.iOS
{
    public struct ARAnchor
    {
        public string identifier;
        public Matrix4x4 transform;
    }
}
