/*
 * Builds a track mesh by sampling the spline over a distance range, keeping only the samples where
 * direction or side width changed enough, and extruding the ExtrudeShape cross-section through
 * them. GenerateMeshData passes the kept points from GetPointsAlongSpline into ExtrudeAlongPoints.
 * That method lays one ring of shape vertices per point and stitches consecutive rings with quads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Splines.MeshGeneration
{
	[RequireComponent(typeof(MeshFilter))]
	public class TrackMeshGenerator : SplineMesh
	{
		[SerializeField]
		private ExtrudeShape extrudeShape;
		private MeshRenderer renderer;

		/// <summary>
		/// NonSerialized, so these sampling limits keep their coded values and are not stored with
		/// the component.
		/// </summary>
		[System.NonSerialized]
		private float extrudeDistance = 3;

		[System.NonSerialized]
		private float maxAngleDifference = 5;

		[System.NonSerialized]
		private float maxOffsetDifference = 0.1f;

		public MeshRenderer Renderer
		{
			get
			{
				return renderer;
			}
			set
			{
				this.renderer = value;
			}
		}

		protected override void Initialize()
		{
			base.Initialize();

			// The shape's default material is applied only when the renderer has none.
			if (renderer != null && extrudeShape != null && renderer.sharedMaterial == null)
			{
				renderer.sharedMaterial = extrudeShape.DefaultMaterial;
			}
		}

		protected override bool CanUpdateMesh()
		{
			return base.CanUpdateMesh() && extrudeShape != null;
		}

		protected override void GenerateMeshData(Mesh mesh, float start, float range)
		{
			ExtrudeAlongPoints(extrudeShape, GetPointsAlongSpline(start, range), mesh);
		}

		private List<SplinePoint> GetPointsAlongSpline(float start, float range)
		{
			List<SplinePoint> splinePoints = new List<SplinePoint>();
			float angle = 0;
			Vector3 lastRotation = Vector3.zero;
			Vector2 lastScale = Vector2.zero;
			Vector2 curvedness = Vector2.zero;

			// Sample count is range / extrudeDistance, at least 2. For example, range 10 gives 3
			// samples at step 5: start, start + 5 and start + 10.
			int pointCount = Mathf.Max(2, (int)(range / extrudeDistance));
			float step = range / (pointCount - 1);

			for (int i = 0; i < pointCount; i++)
			{
				float pointDistance = start + step * i;

				// The final sample is set exactly to the range end rather than built from the
				// accumulated step.
				if (i == pointCount - 1)
				{
					pointDistance = start + range;
				}

				SplinePoint splinePoint = spline.GetDPoint(pointDistance);
				Vector3 direction = splinePoint.GetForward();
				// The turn angle accumulates from the last kept point, not from the previous
				// sample.
				angle += Vector3.Angle(lastRotation, direction);


				Vector2 scale = new Vector2(splinePoint.scale.x, splinePoint.scale.z);
				// The change in left (x) and right (z) scale accumulates until a point is kept.
				curvedness += lastScale - scale;

				lastScale = scale;

				// The first and last samples are always kept. Others are kept once the turn
				// reaches 5 degrees or the width change's squared magnitude reaches 0.1, and then
				// both accumulators reset.
				if (i == 0 || i == pointCount - 1 || angle >= maxAngleDifference || Mathf.Abs(curvedness.sqrMagnitude) >= maxOffsetDifference)
				{
					splinePoints.Add(splinePoint);
					lastRotation = splinePoint.GetForward();
					angle = 0;

					curvedness = Vector2.zero;
				}
			}

			return splinePoints;
		}

		private void ExtrudeAlongPoints(ExtrudeShape shape, List<SplinePoint> points, Mesh mesh)
		{
			if (points.Count == 0)
			{
				Debug.LogError("0 Points where generated!");
				return;
			}

			int vertSize = shape.Vertices.Count;
			// Each cross-section edge becomes a quad: 2 triangles of 3 indices.
			int trisSize = shape.Edges.Count * 2 * 3;

			Vector3[] vertices = new Vector3[vertSize * points.Count];
			Vector3[] normals = new Vector3[vertices.Length];
			Vector2[] uvs = new Vector2[vertices.Length];
			// One strip of quads for each pair of consecutive kept points.
			int[] triangles = new int[trisSize * (points.Count - 1)];
			float uvOffset = 0;

			for (int pointIndex = 0; pointIndex < points.Count; pointIndex++)
			{
				if (pointIndex != 0)
				{
					// The V coordinate grows with distance travelled times TilingSize, so the
					// texture repeats along the track.
					uvOffset += Vector3.Distance(points[pointIndex].position, points[pointIndex - 1].position) * shape.TilingSize;
				}

				int pointVertex = pointIndex * vertSize;

				for (int horzIndex = 0; horzIndex < shape.Vertices.Count; horzIndex++)
				{
					int vertIndex = pointVertex + horzIndex;

					VertexData vertData = shape.Vertices[horzIndex];

					if (vertData.flag != VertexFlag.Static)
					{
						// Non-static vertices are pushed outward: left-side ones by scale.x,
						// right-side ones by scale.z.
						if (vertData.point.x < 0)
						{
							vertData.point.x -= points[pointIndex].scale.x;
						}
						else
						{
							vertData.point.x += points[pointIndex].scale.z;
						}
					}

					vertices[vertIndex] = points[pointIndex].LocalToWorld(vertData.point);
					normals[vertIndex] = points[pointIndex].LocalToWorldDirection(vertData.normal);
					uvs[vertIndex] = new Vector2(vertData.uv.x, uvOffset);
				}

				if (pointIndex == 0)
				{
					continue;
				}

				int pointTriangle = (pointIndex - 1) * trisSize;
				// pointVertex now points at the previous ring; adding vertSize reaches the current
				// ring.
				pointVertex -= vertSize;

				for (int horzIndex = 0; horzIndex < shape.Edges.Count; horzIndex++)
				{
					EdgeData edge = shape.Edges[horzIndex];

					// The quad splits into (prev from, cur from, prev to) and (prev to, cur from,
					// cur to).
					int triIndex = pointTriangle + horzIndex * 6;
					triangles[triIndex] = pointVertex + edge.fromIndex;
					triangles[triIndex + 1] = pointVertex + edge.fromIndex + vertSize;
					triangles[triIndex + 2] = pointVertex + edge.toIndex;

					triangles[triIndex + 3] = pointVertex + edge.toIndex;
					triangles[triIndex + 4] = pointVertex + edge.fromIndex + vertSize;
					triangles[triIndex + 5] = pointVertex + edge.toIndex + vertSize;
				}
			}

			// Cleared first so the new index array is never checked against stale vertex data.
			mesh.Clear();
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.normals = normals;
			mesh.uv = uvs;
			mesh.RecalculateBounds();
		}
	}
}
