/*
 * Native error codes with long backing values; the 100 range covers configuration and sensors, and
 * 200 covers world tracking.
 */
namespace UnityEngine.XR.iOS
{
    public enum ARErrorCode : long
    {
        ARErrorCodeUnsupportedConfiguration  = 100,
        ARErrorCodeSensorUnavailable         = 101,
        ARErrorCodeSensorFailed              = 102,
        ARErrorCodeWorldTrackingFailed       = 200,
    }
}
