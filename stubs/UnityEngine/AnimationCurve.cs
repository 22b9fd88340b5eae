// Stand-in for Unity's UnityEngine.AnimationCurve (engine: not rebuilt; only passed around so far, holds no keys yet).
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
    }
}
