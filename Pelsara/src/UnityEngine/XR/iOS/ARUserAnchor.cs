/*
 * A user anchor holding an identifier and a 4x4 pose matrix.
 */
namespace UnityEngine.XR.iOS
{
    public struct ARUserAnchor
    {
        public string identifier;
        public Matrix4x4 transform;
    }
}
