// Stand-in for Unity's UnityEngine.Playables.PlayableDirector (engine: not rebuilt): plays its asset's time line in
// game time with the frame loop (after the scripts' Update), wraps at the end by its extrapolation mode, and keeps
// the generic bindings of the asset's tracks. Track contents (clips) are not modelled.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public enum DirectorWrapMode { Hold, Loop, None }

    /// The graph a director builds to play; valid from Play (or Evaluate) until Stop.
    public struct PlayableGraph
    {
        readonly PlayableDirector director;
        internal PlayableGraph(PlayableDirector director) { this.director = director; }

        public bool IsValid() => director != null && director.graphBuilt;

        /// Moves the director's time on by deltaTime and evaluates it there.
        public void Evaluate(float deltaTime = 0f) => director.Advance(deltaTime);
    }

    public class PlayableDirector : Behaviour
    {
        static readonly List<PlayableDirector> playing = new List<PlayableDirector>();
        [SerializeField] List<Object> bindingKeys = new List<Object>();
        [SerializeField] List<Object> bindingValues = new List<Object>();
        internal bool graphBuilt;

        static PlayableDirector() => FrameTicker.Tick += () =>
        {
            foreach (var d in playing.ToList())
                if (d.isActiveAndEnabled && d.state == PlayState.Playing) d.Advance(Time.deltaTime);
        };

        public PlayableAsset playableAsset { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.Hold;
        public bool playOnAwake { get; set; } = true;
        public double initialTime { get; set; }
        public double time { get; set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0d;
        public PlayState state { get; private set; }
        public PlayableGraph playableGraph => new PlayableGraph(this);

        public void Play()
        {
            if (playableAsset == null) return;
            if (!graphBuilt) time = initialTime;
            graphBuilt = true;
            state = PlayState.Playing;
            if (!playing.Contains(this)) playing.Add(this);
            FrameTicker.Ensure();
        }

        public void Pause()
        {
            if (state == PlayState.Playing) state = PlayState.Paused;
        }

        public void Resume()
        {
            if (!graphBuilt) Play();
            else state = PlayState.Playing;
        }

        public void Stop()
        {
            if (!graphBuilt) return;
            graphBuilt = false;
            state = PlayState.Paused;
            time = initialTime;
            playing.Remove(this);
        }

        /// Evaluates the time line at the current time, building the graph first if needed.
        public void Evaluate() => graphBuilt |= playableAsset != null;

        public void SetGenericBinding(Object key, Object value)
        {
            var index = bindingKeys.IndexOf(key);
            if (index < 0) { bindingKeys.Add(key); bindingValues.Add(value); }
            else bindingValues[index] = value;
        }

        public Object GetGenericBinding(Object key)
        {
            var index = bindingKeys.IndexOf(key);
            return index < 0 ? null : bindingValues[index];
        }

        internal void Advance(float deltaTime)
        {
            if (!graphBuilt) return;
            time += deltaTime;
            var end = duration;
            if (time < end) return;
            switch (extrapolationMode)
            {
                case DirectorWrapMode.Hold: time = end; break;
                case DirectorWrapMode.Loop: time = end > 0d ? time % end : 0d; break;
                default: Stop(); break;
            }
        }

        void OnEnable()
        {
            if (playOnAwake && playableAsset != null && state != PlayState.Playing) Play();
        }

        void OnDisable() => Stop();
    }
}
