/*
 * Light estimate for a frame, which holds only the ambient intensity.
 */
namespace UnityEngine.XR.iOS
{
    public struct ARLightEstimate
    {
        public float ambientIntensity;
    }
}
