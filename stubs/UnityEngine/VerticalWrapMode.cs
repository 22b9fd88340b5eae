// Stand-in for Unity's UnityEngine.VerticalWrapMode (engine: not rebuilt).
namespace UnityEngine
{
    public enum VerticalWrapMode { Truncate, Overflow }
}
