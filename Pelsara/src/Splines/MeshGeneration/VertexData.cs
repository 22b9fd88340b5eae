/*
 * A cross-section vertex whose equality compares position, normal and uv but ignores the flag.
 */
using System;
using UnityEngine;

namespace Pelsara.Splines.MeshGeneration
{
    [Serializable]
    public struct VertexData : IEquatable<VertexData>
    {
        public VertexFlag flag;
        public Vector3 point;
        public Vector3 normal;
        public Vector2 uv;

        public bool Equals(VertexData other)
        {
            return other.point.Equals(this.point) && other.normal.Equals(this.normal) && other.uv.Equals(this.uv);
        }
    }
}
