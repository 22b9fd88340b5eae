// Stand-in for Unity's UnityEngine.Material (engine: not rebuilt; an asset reference without shader data).
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
