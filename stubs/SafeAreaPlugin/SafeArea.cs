// Stand-in for the safe-area plugin's Pelsara.SafeAreaPlugin.SafeArea (device query: not rebuilt): a phone with no
// notch or rounded corners, so the safe area is the whole screen.
using UnityEngine;

namespace Pelsara.SafeAreaPlugin
{
    public static class SafeArea
    {
        public static Rect GetRect() => new Rect(0, 0, Screen.width, Screen.height);
    }
}
