/*
 * Holds an extrusion cross-section as a list of unique vertices and a list of edges that refer to
 * them by index. SplineMeshExtruder reads both lists and the TilingSize to sweep the shape along a
 * spline. New edges reuse an existing vertex that compares equal. Removing an edge compacts the
 * vertex list and renumbers every remaining edge, so indices stay valid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.Splines.MeshGeneration
{
    [SelectionBase]
    public class ExtrudeShape : MonoBehaviour
    {
        [SerializeField]
        public Material DefaultMaterial;
        [SerializeField]
        public float TilingSize;
        
        
        [SerializeField] private MeshFilter meshFilterReference;
        [SerializeField] private List<VertexData> vertices = new List<VertexData>();
        [SerializeField] private List<EdgeData> edges = new List<EdgeData>();

        public List<VertexData> Vertices => vertices;
        public List<EdgeData> Edges => edges;
        
        /// <summary>
        /// Looks up the MeshFilter on first use and caches it in the serialized field.
        /// </summary>
        public MeshFilter MeshReference => meshFilterReference != null ? meshFilterReference : (meshFilterReference = GetComponent<MeshFilter>());

        /// <summary>
        /// The edge stores only the two indices; its vertex fields stay at their defaults, and the
        /// edge list accepts duplicates.
        /// </summary>
        public void CreateNewEdge(VertexData from, VertexData to)
        {
            int fromIndex = FindOrAddVertex(vertices, from);
            int toIndex = FindOrAddVertex(vertices, to);
            
            edges.Add(new EdgeData
            {
                fromIndex = fromIndex,
                toIndex = toIndex,
            });
        }

        /// <summary>
        /// Equality ignores the vertex flag, so a vertex differing only in flag reuses the existing
        /// index.
        /// </summary>
        private int FindOrAddVertex(List<VertexData> vertices, VertexData vertex)
        {
            // Find vertex.
            int index = vertices.IndexOf(vertex);
            if (index != -1)
                return index;

            // Add vertex.
            vertices.Add(vertex);
            return vertices.Count - 1;
        }

        public void RemoveEdge(EdgeData edge)
        {
            // Stops without changes when no equal edge exists.
            if (!edges.Remove(edge))
                return;

            // Loop through edges and remove unused vertices.
            List<VertexData> newVertices = new List<VertexData>();
            for (int i = 0; i < edges.Count; i++)
            {
                // Vertices are renumbered in order of first use. With [A, B, C] and edges 0→1 and
                // 1→2, removing 0→1 leaves [B, C] with edge 0→1.
                int newFromIndex = FindOrAddVertex(newVertices, vertices[edges[i].fromIndex]);
                int newToIndex = FindOrAddVertex(newVertices, vertices[edges[i].toIndex]);
                edges[i] = new EdgeData
                {
                    fromIndex = newFromIndex,
                    toIndex = newToIndex,
                };
            }

            vertices = newVertices;
        }

        public void Clear()
        {
            vertices.Clear();
            edges.Clear();
        }

        /// <summary>
        /// Replaces in place, so every edge that refers to this index follows the new vertex.
        /// </summary>
        public void SetVertexData(int index, VertexData vertex)
        {
            vertices[index] = vertex;
        }
    }
}
