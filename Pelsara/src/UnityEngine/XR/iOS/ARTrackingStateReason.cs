/*
 * Reason tied to the tracking state: none, initializing, excessive motion or insufficient
 * features.
 */
namespace UnityEngine.XR.iOS
{
    public enum ARTrackingStateReason
    {
        ARTrackingStateReasonNone,
        ARTrackingStateReasonInitializing,
        ARTrackingStateReasonExcessiveMotion,
        ARTrackingStateReasonInsufficientFeatures,
    }
}
