/*
 * Native handles to the luma (Y) and chroma (CbCr) textures of a camera image.
 */
namespace UnityEngine.XR.iOS
{
    public struct ARTextureHandles
    {
        public System.IntPtr textureY;
        public System.IntPtr textureCbCr;
    }
}
