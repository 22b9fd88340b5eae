// Stand-in for Unity's UnityEngine.Input (engine: not rebuilt): key, mouse-button and touch state that a host or test sets (SimulateKey, SimulateMouseButton, SimulateTouches).
// A key pressed or released between frames counts as down/up during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27, F = 102, P = 112, LeftShift = 304 }

    public static class Input
    {
        static readonly Dictionary<KeyCode, (bool held, int changedFrame)> keys = new Dictionary<KeyCode, (bool, int)>();

        static int CurrentFrame => Engine.InFrame ? Time.frameCount : Time.frameCount + 1;

        public static void SimulateKey(KeyCode key, bool held)
        {
            if (GetKey(key) != held) keys[key] = (held, CurrentFrame);
        }

        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<int> mouseButtons = new HashSet<int>();

        /// The fingers now on the screen, as the host or a test sets them.
        public static void SimulateTouches(params Touch[] current) { touches.Clear(); touches.AddRange(current); }
        public static void SimulateMouseButton(int button, bool held) { if (held) mouseButtons.Add(button); else mouseButtons.Remove(button); }
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButton(int button) => mouseButtons.Contains(button);

        public static void ResetInputAxes() { keys.Clear(); touches.Clear(); mouseButtons.Clear(); }
        public static Gyroscope gyro { get; } = new Gyroscope();
        /// Pointer position in pixels, set by the host or a test.
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => keys.TryGetValue(key, out var k) && k.held;
        public static bool GetKeyDown(KeyCode key) => keys.TryGetValue(key, out var k) && k.held && k.changedFrame == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => keys.TryGetValue(key, out var k) && !k.held && k.changedFrame == Time.frameCount;
    }
}
