/*
 * Session run options as separate bit values that can be combined: reset tracking and remove
 * existing anchors.
 */
namespace UnityEngine.XR.iOS
{
    public enum UnityARSessionRunOption
    {
        ARSessionRunOptionResetTracking             = (1 << 0),
        ARSessionRunOptionRemoveExistingAnchors     = (1 << 1),
    }
}
