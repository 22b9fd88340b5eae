/*
 * Detected plane anchor with identifier, pose, alignment, center and extent; its alignment enum
 * defines only a horizontal value of 0.
 */
namespace UnityEngine.XR.iOS
{
    public enum ARPlaneAnchorAlignment : long
    {
        ARPlaneAnchorAlignmentHorizontal = 0
    };

    public struct ARPlaneAnchor
    {
        public string identifier;
        public Matrix4x4 transform;
        public ARPlaneAnchorAlignment alignment;
        public Vector3 center;
        public Vector3 extent;
    }
}
