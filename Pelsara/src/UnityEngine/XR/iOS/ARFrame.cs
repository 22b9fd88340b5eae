/*
 * One AR frame, holding a timestamp, a native pointer to the captured image, and camera data.
 */
namespace UnityEngine.XR.iOS
{
    public struct ARFrame
    {
        public double timestamp;
        public System.IntPtr capturedImage;
        public ARCamera camera;
        ARLightEstimate lightEstimate;
    }
}
