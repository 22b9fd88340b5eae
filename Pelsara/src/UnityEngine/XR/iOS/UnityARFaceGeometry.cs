/*
 * Face mesh given as native pointers to the vertex, texture coordinate and triangle index arrays,
 * each stored with its own count.
 */
namespace UnityEngine.XR.iOS
{
    public struct UnityARFaceGeometry
    {
        public int vertexCount;
        public System.IntPtr vertices;

        public int textureCoordinateCount;
        public System.IntPtr textureCoordinates;

        public int triangleCount;
        public System.IntPtr triangleIndices;
    }
}
