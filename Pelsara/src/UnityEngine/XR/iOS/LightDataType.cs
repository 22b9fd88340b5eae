/*
 * Chooses between plain and directional light estimate data.
 */
namespace UnityEngine.XR.iOS
{
    public enum LightDataType
    {
        LightEstimate,
        DirectionalLightEstimate
    }
}
