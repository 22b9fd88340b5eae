/*
 * Keeps a serialized list of edges that drops exact duplicates on Add, using EdgeData's equality
 * over both indices and both stored vertices. Only the Add overloads check for duplicates; Insert
 * and the indexer store what they are given. Every other member passes straight through to the
 * inner list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Splines.MeshGeneration
{
    [Serializable]
    public class EdgeDataSet : IList<EdgeData>
    {
        /// <summary>
        /// Marked SerializeField so Unity stores the edges with the owning object.
        /// </summary>
        [SerializeField] private List<EdgeData> edgeData = new List<EdgeData>();

        /// <inheritdoc />
        public IEnumerator<EdgeData> GetEnumerator()
        {
            return edgeData.GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return edgeData.GetEnumerator();
        }

        /// <inheritdoc />
        public void Add(EdgeData item)
        {
            // Contains scans the whole list, so each Add is linear in the number of edges.
            if (!edgeData.Contains(item))
                edgeData.Add(item);
        }

        /// <summary>
        /// This leaves both indices at 0, so only a second call with the same vertices counts as a
        /// duplicate of the first and is dropped.
        /// </summary>
        public void Add(VertexData one, VertexData two)
        {
            EdgeData item = new EdgeData
            {
                vertexOne = one,
                vertexTwo = two,
            };
            
            Add(item);
        }
        
        /// <inheritdoc />
        public void Clear()
        {
            edgeData.Clear();
        }

        /// <inheritdoc />
        public bool Contains(EdgeData item)
        {
            return edgeData.Contains(item);
        }

        /// <inheritdoc />
        public void CopyTo(EdgeData[] array, int arrayIndex)
        {
            // Copies in list order.
            edgeData.CopyTo(array, arrayIndex);
        }

        /// <inheritdoc />
        public bool Remove(EdgeData item)
        {
            return edgeData.Remove(item);
        }

        /// <inheritdoc />
        public int Count => edgeData.Count;
        
        /// <inheritdoc />
        public bool IsReadOnly => false;
        
        /// <inheritdoc />
        public int IndexOf(EdgeData item)
        {
            return edgeData.IndexOf(item);
        }

        /// <inheritdoc />
        public void Insert(int index, EdgeData item)
        {
            // Skips the duplicate check that Add performs.
            edgeData.Insert(index, item);
        }

        /// <inheritdoc />
        public void RemoveAt(int index)
        {
            edgeData.RemoveAt(index);
        }

        /// <inheritdoc />
        public EdgeData this[int index]
        {
            get => edgeData[index];
            set => edgeData[index] = value;
        }
    }
}
