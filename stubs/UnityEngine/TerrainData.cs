// Stand-in for Unity's UnityEngine.TerrainData (engine: not rebuilt; plain working heightmap).
namespace UnityEngine
{
    public sealed class TerrainData : Object
    {
        // Unity's default 33x33 heightmap, indexed [y, x] with heights normalised to 0..1 of size.y.
        readonly float[,] heights = new float[33, 33];

        public Vector3 size { get; set; }
        public int heightmapWidth => heights.GetLength(1);
        public int heightmapHeight => heights.GetLength(0);

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            var result = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    result[y, x] = heights[yBase + y, xBase + x];
            return result;
        }

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            for (int y = 0; y < values.GetLength(0); y++)
                for (int x = 0; x < values.GetLength(1); x++)
                    heights[yBase + y, xBase + x] = Mathf.Clamp01(values[y, x]);
        }
    }
}
