/*
 * Tracking state, which is not available, limited or normal.
 */
namespace UnityEngine.XR.iOS
{
    public enum ARTrackingState
    {
        ARTrackingStateNotAvailable,
        ARTrackingStateLimited,
        ARTrackingStateNormal,
    }
}
