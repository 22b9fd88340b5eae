using System;

namespace Pelsara.Splines.MeshGeneration
{
    /// <summary>
    /// Equality compares the index pair and the stored vertex data, so edges made through the vertex
    /// overload, which all hold index 0 to 0, differ by their vertices.
    /// </summary>
    [Serializable]
    public struct EdgeData : IEquatable<EdgeData>
    {
        public VertexData vertexOne;
        public VertexData vertexTwo;
        public int fromIndex, toIndex;

        public bool Equals(EdgeData other)
        {
            return other.fromIndex == this.fromIndex && other.toIndex == this.toIndex
                && other.vertexOne.Equals(this.vertexOne) && other.vertexTwo.Equals(this.vertexTwo);
        }
    }
}
