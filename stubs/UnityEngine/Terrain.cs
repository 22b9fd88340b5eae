// Stand-in for Unity's UnityEngine.Terrain (engine: not rebuilt; holds its TerrainData, draws nothing).
namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }
    }
}
