using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Splines.MeshGeneration
{
    public class SplineMeshExtruder : SplineMesh
    {
        [SerializeField] private ExtrudeShape extrudeShape;
        [SerializeField] [Range(0.5f, 100.0f)] private float extrudeDistance = 1.0f;
        [SerializeField] [Range(0.0f, 180.0f)] private float maxAngleDifference = 1.0f;

        protected override bool CanUpdateMesh()
        {
            return base.CanUpdateMesh() && extrudeShape != null;
        }

        protected override void GenerateMeshData(Mesh mesh, float start, float range)
        {
            ExtrudeAlongPoints(extrudeShape, GetPointsAlongSpline(start, range), mesh);
        }

        private List<SplinePoint> GetPointsAlongSpline(float start , float range)
        {
            List<SplinePoint> points = new List<SplinePoint>();
            float angleDifference = 0.0f;

            Vector3 lastDirection = Vector3.zero;
            // The number of samples is truncated but kept at two or more, and the step is chosen so
            // the first sample is at start and the last at start + range. For a range of 10 with a
            // spacing of 3, 3 samples fall at 0, 5 and 10.
            int count = Mathf.Max(2, (int) (range / extrudeDistance));
            float increment = range / (count - 1);
            for (int i = 0; i < count; i++)
            {
                float distance = start + increment * i;
                
                // Clamp to stop edge case where a vertex isn't generated.
                if (i == count - 1)
                {
                    distance = start + range;
                }

                SplinePoint point = spline.GetDPoint(distance);
                // The angle builds up across skipped samples, so a long gentle curve still adds a
                // point once the total passes maxAngleDifference.
                Vector3 direction = point.GetForward();

                // Calculate angle between directions and add to total amount.
                angleDifference += Vector3.Angle(lastDirection, direction);

                // Add point if we've gotten the first or last, or the angle between this and the last is large enough.
                if (i == 0 || i == count - 1 || angleDifference >= maxAngleDifference)
                {
                    points.Add(point);
                    
                    // Store direction to calculate with the next point.
                    lastDirection = point.GetForward();
                    angleDifference = 0.0f;
                }
            }

            return points;
        }

        private void ExtrudeAlongPoints(ExtrudeShape shape, List<SplinePoint> points, Mesh mesh)
        {
            if (points.Count == 0)
            {
                Debug.LogError("0 Points where generated!");
                return;
            }
            
            int verticeCount = shape.Vertices.Count;
            
            // Because we are extruding lines, not triangles, we want
            // 2 triangles for each line edge.
            int indexPerLine = shape.Edges.Count * 2 * 3;
            
            Vector3[] vertices = new Vector3[verticeCount * points.Count];
            Vector3[] normals = new Vector3[vertices.Length];
            Vector2[] uvs = new Vector2[vertices.Length];
            int[] tris = new int[indexPerLine * (points.Count - 1)];

            float v = 0;
            for (int i = 0; i < points.Count; i++)
            {
                // Accumulate distance traveled.
                if (i != 0)
                {
                    // V builds up from world distance scaled by TilingSize, so the texture repeats
                    // at a steady rate whatever the point spacing.
                    v += Vector3.Distance(points[i].position, points[i - 1].position) * shape.TilingSize;
                }

                int vertexOffset = i * verticeCount;
                
                // Build vertices.
                for (int j = 0; j < shape.Vertices.Count; j++)
                {
                    int vertexPosition = vertexOffset + j;
                    VertexData vertex = shape.Vertices[j];
                    vertices[vertexPosition] = points[i].LocalToWorld(vertex.point);
                    normals[vertexPosition] = points[i].LocalToWorldDirection(vertex.normal);
                    uvs[vertexPosition] = new Vector2(vertex.uv.x, v);
                }

                // Don't build triangles for first point.
                if (i == 0)
                {
                    continue;
                }

                // Build lines.
                int previousTriangleIndex = (i - 1) * indexPerLine;
                // The offset now points to the previous ring. The triangles link it to the current
                // ring, which starts verticeCount later.
                vertexOffset -= verticeCount;
                for (int j = 0; j < shape.Edges.Count; j++)
                {
                    EdgeData edge = shape.Edges[j];

                    int triangleIndex = previousTriangleIndex + j * 6;
                    tris[triangleIndex] = vertexOffset + edge.fromIndex; 
                    tris[triangleIndex + 1] = vertexOffset + edge.fromIndex + verticeCount; 
                    tris[triangleIndex + 2] = vertexOffset + edge.toIndex;
                    tris[triangleIndex + 3] = vertexOffset + edge.toIndex;
                    tris[triangleIndex + 4] = vertexOffset + edge.fromIndex + verticeCount;
                    tris[triangleIndex + 5] = vertexOffset + edge.toIndex + verticeCount;
                }
            }

            mesh.Clear();
            mesh.vertices = vertices;
            mesh.triangles = tris;
            mesh.normals = normals;
            mesh.uv = uvs;
            mesh.RecalculateBounds();
        }
    }
}
