using System;

namespace UnityEngine.XR.iOS
{
    /// <summary>
    /// This is a Flags enum, so its values are distinct bits and can be combined. VerticalPlane
    /// uses bit 2, between HorizontalPlane and ExistingPlane, even though it is declared last. For
    /// example, FeaturePoint | HorizontalPlane equals 3.
    /// </summary>
    [Flags]
    public enum ARHitTestResultType : long
    {
        // Result type from intersecting the nearest feature point.
        ARHitTestResultTypeFeaturePoint             = 1 << 0,
        // Result type from intersecting a horizontal plane estimate, determined for the current frame.
        ARHitTestResultTypeHorizontalPlane          = 1 << 1,
        // Result type from intersecting with an existing plane anchor.
        ARHitTestResultTypeExistingPlane            = 1 << 3,
        // Result type from intersecting with an existing plane anchor, taking into account the plane’s extent.
        ARHitTestResultTypeExistingPlaneUsingExtent = 1 << 4,
        ARHitTestResultTypeVerticalPlane            = 1 << 2,
    };

    public struct ARHitTestResult 
    {
        public ARHitTestResultType type;
        public double distance;
        public Matrix4x4 localTransform;
        public Matrix4x4 worldTransform;
        public string anchorIdentifier;
        public bool isValid;
    }
}
