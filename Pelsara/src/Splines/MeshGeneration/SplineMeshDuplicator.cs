using UnityEngine;

namespace Pelsara.Splines.MeshGeneration
{
    public class SplineMeshDuplicator : SplineMesh
    {
        [SerializeField] private Mesh template;
        [SerializeField] private Vector3 offset;

        protected override void GenerateMeshData(Mesh mesh, float start, float range)
        {
            if (template == null)
            {
                return;
            }

            // Get template vertex data(Dont use mesh.GetX because that allocates memory).
            Vector3[] templateVertices = template.vertices;
            Vector3[] templateNormals = template.normals;
            Vector2[] templateUv = template.uv;
            int[] templateTriangles = template.triangles;

            // Get length of the mesh along the spline.
            float meshTileLength = template.bounds.size.z;

            // Compute the max amount of meshes we can put within the space provided.
            int meshCount = (int) Mathf.Min(range / meshTileLength,
                                           MAX_VERTICES / templateVertices.Length);

            Vector3[] vertices = new Vector3[meshCount * templateVertices.Length];
            Vector3[] normals = new Vector3[meshCount * templateVertices.Length];
            // The UV array is sized by the template's UV count. If the template has fewer UVs than
            // vertices, it is shorter than the vertex array.
            Vector2[] uvs = new Vector2[meshCount * templateUv.Length];
            int[] triangles = new int[meshCount * templateTriangles.Length];

            // Add meshes after each other.
            for (int i = 0; i < meshCount; i++)
            {
                int vertexOffset = i * templateVertices.Length;
                
                // Add middle part to ensure that the mesh positions match up exactly.
                float position = start + meshTileLength / 2.0f + i * meshTileLength;
                
                // Add all vertices.
                for (int j = 0; j < templateVertices.Length; j++)
                {
                    // Get the distance to the vertex.
                    float distance = position + templateVertices[j].z;

                    // Remove the z value, because it is used to offset along the spline.
                    Vector3 point = new Vector3(templateVertices[j].x, templateVertices[j].y, 0.0f);

                    SplinePoint localPoint = GetSplinePointFromDistance(distance);
                    // Convert to world space.
                    vertices[vertexOffset + j] = localPoint.LocalToWorld(point + offset);
                    normals[vertexOffset + j] = localPoint.LocalToWorldDirection(templateNormals[j]);
                    
                    if (j < templateUv.Length)
                    {
                        uvs[vertexOffset + j] = templateUv[j];
                    }
                }

                int triangleOffset = i * templateTriangles.Length;
                for (int j = 0; j < templateTriangles.Length; j++)
                {
                    // Template indices are shifted so each copy points at its own block of
                    // vertices.
                    triangles[triangleOffset + j] = templateTriangles[j] + vertexOffset;
                }
            }

            // Clear must come before the new data is assigned, so triangles never refer to
            // vertices from an earlier build.
            mesh.Clear();
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.normals = normals;
            mesh.uv = uvs;
            mesh.RecalculateBounds();
        }
        
        private SplinePoint GetSplinePointFromDistance(float distance)
        {
            return spline.GetDPoint(distance);
        }
    }
}
