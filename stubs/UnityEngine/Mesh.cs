// Stand-in for Unity's UnityEngine.Mesh (engine: not rebuilt; plain working replacement).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] vertexData = new Vector3[0];
        Vector3[] normalData = new Vector3[0];
        Vector2[] uvData = new Vector2[0];
        int[] triangleData = new int[0];

        // Getters hand out copies, as in Unity. Per-vertex arrays must match the vertex count.
        public Vector3[] vertices
        {
            get => (Vector3[])vertexData.Clone();
            // Unlike Unity, setting a vertex array too small for the current triangle indices logs
            // no error here.
            set => vertexData = (Vector3[])value.Clone();
        }

        public Vector3[] normals
        {
            get => (Vector3[])normalData.Clone();
            set { if (MatchesVertices(value, "normals")) normalData = (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get => (Vector2[])uvData.Clone();
            set { if (MatchesVertices(value, "uv")) uvData = (Vector2[])value.Clone(); }
        }

        // Setting triangles checks every index against the vertices and recalculates the bounds.
        public int[] triangles
        {
            get => (int[])triangleData.Clone();
            set
            {
                if (value.Length % 3 != 0 || Array.Exists(value, i => i < 0 || i >= vertexData.Length))
                {
                    Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                    return;
                }
                triangleData = (int[])value.Clone();
                RecalculateBounds();
            }
        }

        public Bounds bounds { get; set; }

        // Skinning data: one weight per vertex, one bind pose per bone. The stand-in keeps a single sub-mesh.
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        /// <summary>
        /// bindposes and boneWeights store and return the caller's array itself, while Unity copies
        /// both ways.
        /// </summary>
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
        public int subMeshCount => 1;

        public void GetVertices(List<Vector3> list) { list.Clear(); list.AddRange(vertexData); }
        public void GetNormals(List<Vector3> list) { list.Clear(); list.AddRange(normalData); }
        public void GetBoneWeights(List<BoneWeight> list) { list.Clear(); list.AddRange(boneWeights); }
        /// <summary>
        /// The submesh argument is ignored; Unity logs an error for an index outside subMeshCount.
        /// </summary>
        public void GetTriangles(List<int> list, int submesh) { list.Clear(); list.AddRange(triangleData); }

        public void Clear()
        {
            vertexData = new Vector3[0];
            normalData = new Vector3[0];
            uvData = new Vector2[0];
            triangleData = new int[0];
            boneWeights = new BoneWeight[0];
            bindposes = new Matrix4x4[0];
            bounds = default;
        }

        public void RecalculateBounds()
        {
            if (vertexData.Length == 0) { bounds = default; return; }
            Vector3 min = vertexData[0], max = vertexData[0];
            foreach (var v in vertexData) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        bool MatchesVertices(Array value, string channel)
        {
            if (value.Length == 0 || value.Length == vertexData.Length) return true;
            Debug.LogError($"Mesh.{channel} is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
            return false;
        }
    }
}
