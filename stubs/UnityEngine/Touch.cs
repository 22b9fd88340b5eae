// Stand-in for Unity's UnityEngine.Touch (engine: not rebuilt): one finger on the screen, as Input.SimulateTouches sets it.
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }
}
