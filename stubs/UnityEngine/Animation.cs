// Stand-in for Unity's legacy UnityEngine.Animation, AnimationState and AnimationClip (engine: not rebuilt; nothing is
// animated): a playing state's time moves with Time by its speed; at either end of the clip it stops and rewinds to 0. A clip asset
// takes its length from the data field "m_Length".
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        [SerializeField] float m_Length;
        public float length { get => m_Length; set => m_Length = value; }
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
