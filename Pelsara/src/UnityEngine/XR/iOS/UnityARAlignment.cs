/*
 * World alignment options: gravity, gravity together with heading, or camera.
 */
namespace UnityEngine.XR.iOS
{
    public enum UnityARAlignment
    {
        UnityARAlignmentGravity,
        UnityARAlignmentGravityAndHeading,
        UnityARAlignmentCamera
    }
}
