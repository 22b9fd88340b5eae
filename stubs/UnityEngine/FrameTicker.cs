// Stand-in helper (engine: not rebuilt): runs the per-frame work of the engine parts that are not scripts (Animator,
// PlayableDirector, DOTween) after the scripts' Update, and the 2D physics step after their FixedUpdate, from a hidden
// object that Engine.Reset removes.
using System;

namespace UnityEngine
{
    [DefaultExecutionOrder(32000)]
    internal sealed class FrameTicker : MonoBehaviour
    {
        static FrameTicker instance;
        internal static event Action Tick;
        internal static event Action FixedTick;
        /// Raised when Engine.Reset destroys the ticker, so the parts drop what they hold.
        internal static event Action Cleared;

        internal static void Ensure()
        {
            if (instance != null) return;
            var go = new GameObject("[FrameTicker]") { hideFlags = HideFlags.HideAndDontSave };
            DontDestroyOnLoad(go);
            instance = go.AddComponent<FrameTicker>();
        }

        void Update() => Tick?.Invoke();

        void FixedUpdate() => FixedTick?.Invoke();

        void OnDestroy() => Cleared?.Invoke();
    }
}
