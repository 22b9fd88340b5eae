/*
 * Keeps a serialized list of vertices that drops duplicates on Add. Equality ignores the flag, so
 * vertices differing only in flag count as duplicates. Only the Add overloads check; Insert and
 * the indexer store what they are given. Every other member passes straight through to the inner
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Splines.MeshGeneration
{
    [Serializable]
    public class VertexDataSet : IList<VertexData>
    {
        [SerializeField] private List<VertexData> vertexData = new List<VertexData>();

        public IEnumerator<VertexData> GetEnumerator()
        {
            return vertexData.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return vertexData.GetEnumerator();
        }

        public void Add(VertexData item)
        {
            // Contains scans the whole list, so each Add is linear in the number of vertices.
            if (!vertexData.Contains(item))
                vertexData.Add(item);
        }

        public void Add(Vector3 point, Vector3 normal, Vector2 uv)
        {
            // The flag is left at its default value.
            VertexData item = new VertexData
            {
                point = point,
                normal = normal,
                uv = uv
            };
            
            Add(item);
        }
        
        public void Clear()
        {
            vertexData.Clear();
        }

        public bool Contains(VertexData item)
        {
            return vertexData.Contains(item);
        }

        public void CopyTo(VertexData[] array, int arrayIndex)
        {
            vertexData.CopyTo(array, arrayIndex);
        }

        public bool Remove(VertexData item)
        {
            return vertexData.Remove(item);
        }

        public int Count => vertexData.Count;
        public bool IsReadOnly => false;
        
        public int IndexOf(VertexData item)
        {
            return vertexData.IndexOf(item);
        }

        public void Insert(int index, VertexData item)
        {
            vertexData.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            vertexData.RemoveAt(index);
        }

        public VertexData this[int index]
        {
            get => vertexData[index];
            set => vertexData[index] = value;
        }
    }
}
