// Stand-in for Unity's UnityEngine.HorizontalWrapMode (engine: not rebuilt).
namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap, Overflow }
}
