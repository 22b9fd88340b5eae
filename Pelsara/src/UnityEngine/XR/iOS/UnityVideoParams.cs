/*
 * Serializable video parameters: Y plane width and height, screen orientation, texture coordinate
 * scale, and a native pixel buffer pointer.
 */
namespace UnityEngine.XR.iOS
{
    [System.Serializable]
    public struct UnityVideoParams
    {
        public int yWidth;
        public int yHeight;
        public int screenOrientation;
        public float texCoordScale;
        public System.IntPtr cvPixelBufferPtr;
    }
}
