/*
 * Reshapes a Terrain heightmap to follow a strip along a SplineRange. Points are taken at
 * forwardSpacing intervals, and at each point a line of samples sweeps across the strip width.
 * Each sample is converted to a terrain-relative position, its normalized height is written into
 * the matching heightmap cell, and the whole heightmap is written back once.
 */
using UnityEngine;

namespace Pelsara.Splines.Terrains
{
	[ExecuteInEditMode]
	public class TerrainFitter : MonoBehaviour, ISplineContent
	{
		[SerializeField]
		private SplineRange range;

		[SerializeField]
		private Terrain terrain;

		[SerializeField]
		private float heightOffset = 0;

		[SerializeField]
		private float width = 1;

		[SerializeField]
		private int widthResolution = 100;

		[SerializeField]
		private float forwardSpacing = 1;

		private bool CanUpdateContent()
		{
			return range != null && terrain != null && width > 0 && widthResolution > 0 && forwardSpacing > 0;
		}

		public void UpdateContent()
		{
			if (CanUpdateContent())
			{
				FitTerrain(terrain.terrainData, GetSplinePoints());
			}
		}

		private SplinePoint[] GetSplinePoints()
		{
			return range.GetPositionsBasedOnDistance(forwardSpacing);
		}

		private void FitTerrain(TerrainData terrainData, SplinePoint[] points)
		{
			float[,] heights = terrainData.GetHeights(0, 0, terrainData.heightmapWidth, terrainData.heightmapHeight);
			// The sweep starts at the left edge, x = -width / 2.
			float halfWidth = -width / 2;

			// Samples per point are widthResolution per unit of width. For example, width 4 at 100
			// gives 400 samples from -2 up to 1.99; s / widthSteps never reaches 1, so the right
			// edge is not sampled.
			int widthSteps = (int)(widthResolution * width);
			int steps = widthSteps * points.Length;

			int count = 0;

			for (int p = 0; p < points.Length; p++)
			{
				for (int s = 0; s < widthSteps; s++)
				{
					float halfWidthSteps = (float)s / (float)widthSteps;
					Vector2 offset = new Vector2(halfWidth + width * halfWidthSteps, heightOffset);
					Vector3 relativePosition = GetTerrainRelativePosition(points[p], offset);
					Vector2 terrainIndex = GetTerrainIndex(relativePosition);

					// Heightmap values are fractions of the terrain's vertical size.
					float height = relativePosition.y / terrain.terrainData.size.y;

					// GetHeights is indexed [z row, x column]. The indices are truncated, and
					// samples outside the terrain are skipped.
					if (terrainIndex.x >= 0 && terrainIndex.x < heights.GetLength(0) && terrainIndex.y >= 0 && terrainIndex.y < heights.GetLength(1))
						heights[(int)terrainIndex.x, (int)terrainIndex.y] = height;

					count++;
				}
			}

			// Cells not hit keep the heights read at the start.
			terrainData.SetHeights(0, 0, heights);
		}

		private Vector3 GetTerrainRelativePosition(SplinePoint point, Vector2 offset)
		{
			// offset.x runs sideways and offset.y upward in the point's frame. The result is
			// spline-local, then converted to world space, then made relative to the terrain
			// origin.
			Vector3 heightPosition = point.LocalToWorld(new Vector3(offset.x, offset.y, 0));
			heightPosition = range.Spline.transform.TransformPoint(heightPosition);
			heightPosition -= terrain.transform.position;

			return heightPosition;
		}

		private Vector2 GetTerrainIndex(Vector3 position)
		{
			// Divides by the cell size, the terrain size over heightmap resolution. For example,
			// size 1000 at resolution 500 gives 2 units per cell.
			float indexX = position.z / (terrain.terrainData.size.z / terrain.terrainData.heightmapHeight);
			float indexY = position.x / (terrain.terrainData.size.x / terrain.terrainData.heightmapWidth);

			return new Vector2(indexX, indexY);
		}
	}
}
