using System;

namespace Pelsara.Splines.MeshGeneration
{
    /// <summary>
    /// Equality compares only the index pair and ignores the stored vertex data. Edges made through
    /// the vertex overload all hold index 0 to 0, so they count as equal.
    /// </summary>
    [Serializable]
    public struct EdgeData : IEquatable<EdgeData>
    {
        public VertexData vertexOne;
        public VertexData vertexTwo;
        public int fromIndex, toIndex;

        public bool Equals(EdgeData other)
        {
            return other.fromIndex == this.fromIndex && other.toIndex == this.toIndex;
        }
    }
}
