/*
 * Hit test result with the same fields as ARHitTestResult, except that the anchor is a native
 * pointer and not an identifier string.
 */
using System;

namespace UnityEngine.XR.iOS
{

    public struct UnityARHitTestResult
    {
        public ARHitTestResultType type;
        public double distance;
        public Matrix4x4 localTransform;
        public Matrix4x4 worldTransform;
        public IntPtr anchor;
        public bool isValid;
    }
}
