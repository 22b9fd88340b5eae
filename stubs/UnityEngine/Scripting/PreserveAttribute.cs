// Stand-in for Unity's UnityEngine.Scripting.PreserveAttribute (engine: not rebuilt; there is no code stripping here).
using System;

namespace UnityEngine.Scripting
{
    public class PreserveAttribute : Attribute
    {
    }
}
