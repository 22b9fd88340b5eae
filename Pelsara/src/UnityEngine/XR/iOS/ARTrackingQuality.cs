/*
 * Tracking quality with long values that rise from not available at 0 to good at 3.
 */
namespace UnityEngine.XR.iOS
{

    public enum ARTrackingQuality : long
    {
        ARTrackingQualityNotAvailable = 0,
        ARTrackingQualityLimited      = 1,
        ARTrackingQualityPoor         = 2,
        ARTrackingQualityGood         = 3,
    }
}
