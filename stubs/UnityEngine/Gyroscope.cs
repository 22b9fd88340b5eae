// Stand-in for Unity's UnityEngine.Gyroscope (engine: not rebuilt; there is no sensor, only the switch).
namespace UnityEngine
{
    public class Gyroscope
    {
        public bool enabled { get; set; }
    }
}
