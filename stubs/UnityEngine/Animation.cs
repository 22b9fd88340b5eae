// Stand-in for Unity's legacy UnityEngine.Animation, AnimationState and AnimationClip (engine: not rebuilt; nothing is
// animated): a playing state's time moves with Time by its speed; at either end of the clip it stops and rewinds to 0. A clip asset
// takes its length from the data field "m_Length" and its transform curves, used by SampleAnimation, from "m_Bindings".
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        /// One animated transform value: the object at path below the sampled one ("" for itself), a property as Unity
        /// names it ("m_LocalPosition.x", "m_LocalScale.y", "localEulerAnglesRaw.z") and its curve over time.
        [System.Serializable]
        public sealed class Binding
        {
            public string path = "", propertyName = "";
            public AnimationCurve curve = new AnimationCurve();
        }

        [SerializeField] float m_Length;
        [SerializeField] Binding[] m_Bindings = new Binding[0];
        public float length { get => m_Length; set => m_Length = value; }

        /// Poses the object as the clip has it at the time; bindings whose object or property is unknown are skipped.
        public void SampleAnimation(GameObject go, float time)
        {
            var eulers = new Dictionary<Transform, Vector3>();
            foreach (var binding in m_Bindings)
            {
                var target = binding.path == "" ? go.transform : go.transform.Find(binding.path);
                var parts = binding.propertyName.Split('.');
                int axis = parts.Length == 2 ? "xyz".IndexOf(parts[1]) : -1;
                if (target == null || axis < 0 || parts[1].Length != 1) continue;
                float value = binding.curve.Evaluate(time);
                if (parts[0] == "m_LocalPosition") target.localPosition = With(target.localPosition, axis, value);
                else if (parts[0] == "m_LocalScale") target.localScale = With(target.localScale, axis, value);
                else if (parts[0] == "localEulerAnglesRaw")
                    eulers[target] = With(eulers.TryGetValue(target, out var euler) ? euler : target.localEulerAngles, axis, value);
            }
            foreach (var pair in eulers) pair.Key.localEulerAngles = pair.Value;
        }

        static Vector3 With(Vector3 v, int axis, float value) => new Vector3(axis == 0 ? value : v.x, axis == 1 ? value : v.y, axis == 2 ? value : v.z);
    }

    public sealed class AnimationState
    {
        float startTime, startClock, playSpeed = 1f;

        internal AnimationState(AnimationClip clip) { this.clip = clip; }

        public AnimationClip clip { get; }
        public string name => clip.name;
        public float length => clip.length;
        internal bool playing;

        float Current => playing ? Mathf.Clamp(startTime + (Time.time - startClock) * playSpeed, 0f, length) : startTime;

        public float time
        {
            get { Update(); return Current; }
            set { startTime = value; startClock = Time.time; }
        }

        public float speed
        {
            get => playSpeed;
            set { time = time; playSpeed = value; }
        }

        /// Stops and rewinds the state once its time has reached the end it runs towards.
        internal void Update()
        {
            var now = Current;
            if (playing && (playSpeed > 0f ? now >= length : playSpeed < 0f && now <= 0f)) { playing = false; startTime = 0f; }
        }

        internal void Start() { time = Current; playing = true; }
    }

    public sealed class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationClip clip { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                var state = states.FirstOrDefault(s => s.name == name);
                if (state == null && clip != null && clip.name == name) states.Add(state = new AnimationState(clip));
                return state;
            }
        }

        public bool isPlaying => states.Any(s => { s.Update(); return s.playing; });

        public bool Play() => clip != null && Play(clip.name);

        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null) return false;
            foreach (var other in states.Where(s => s != state)) other.playing = false;
            state.Start();
            return true;
        }

        public bool IsPlaying(string name)
        {
            var state = states.FirstOrDefault(s => s.name == name);
            state?.Update();
            return state != null && state.playing;
        }

        public void Stop()
        {
            foreach (var state in states) { state.playing = false; state.time = 0f; }
        }
    }
}
