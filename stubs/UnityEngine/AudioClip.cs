// Stand-in for Unity's UnityEngine.AudioClip (engine: not rebuilt; no sound data, only the length in seconds that the
// shipped asset gives).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length;

        AudioClip() { }
    }
}
