// Stand-in for Unity's UnityEngine.Animator (engine: not rebuilt): parameters by name or hash, one base layer whose
// state changes by Play (there is no controller graph, so no transitions and no next state). A state lasts 1 second
// and its normalizedTime moves with Time, unless a host describes it with AddState (what a controller asset holds:
// length, tag, StateMachineBehaviours); the behaviours get OnStateEnter/Update/Exit in the animator update.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Every enabled animator is stepped on each FrameTicker tick: it remembers the state it last
    /// entered, so after Play the next tick calls OnStateExit on the old state's behaviours and
    /// OnStateEnter on the new one's, then OnStateUpdate on the current state every tick.
    /// Parameters of all types share one float table keyed by hash.
    /// </summary>
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int shortNameHash, int fullPathHash, int tagHash, float normalizedTime, float length)
        {
            this.shortNameHash = shortNameHash;
            this.fullPathHash = fullPathHash;
            this.tagHash = tagHash;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        public int shortNameHash { get; }
        public int fullPathHash { get; }
        public int tagHash { get; }
        public float normalizedTime { get; }
        public float length { get; }

        /// True for the state's name or its "Layer.State" path.
        public bool IsName(string name)
        {
            var hash = Animator.StringToHash(name);
            return hash == fullPathHash || hash == shortNameHash;
        }

        public bool IsTag(string tag) => tagHash == Animator.StringToHash(tag);
    }

    public class Animator : Behaviour
    {
        sealed class State
        {
            public float length = 1f;
            public int tagHash;
            public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        }

        const string BaseLayer = "Base Layer.";
        static readonly List<Animator> live = new List<Animator>();
        readonly Dictionary<int, float> parameters = new Dictionary<int, float>();
        readonly Dictionary<int, State> states = new Dictionary<int, State>();
        int shortNameHash, fullPathHash, enteredHash;
        float stateStart;

        static Animator() => FrameTicker.Tick += () => { foreach (var a in live.ToList()) a.UpdateState(); };

        /// <summary>
        /// Always 1 in this stub, whereas Unity reports the layers of the assigned controller.
        /// </summary>
        public int layerCount => 1;
        public AnimatorCullingMode cullingMode { get; set; }

        /// CRC-32 of the name, as Unity hashes state and parameter names.
        public static int StringToHash(string name)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (var i = 0; i < 8; i++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        /// Host side: describes a state as the controller asset would (its clip length, tag and behaviours).
        public void AddState(string name, float length = 1f, string tag = null, params StateMachineBehaviour[] behaviours)
            => states[StringToHash(name)] = new State { length = length, tagHash = tag == null ? 0 : StringToHash(tag), behaviours = behaviours };

        float Get(int id) => parameters.TryGetValue(id, out var value) ? value : 0f;

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => parameters[id] = value ? 1f : 0f;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => Get(id) != 0f;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => parameters[id] = value;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => Get(id);
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => parameters[id] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => (int)Get(id);
        /// <summary>
        /// A trigger is only a bool here and stays set until ResetTrigger, since no transition
        /// consumes it as in Unity.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);
        public void SetTrigger(int id) => SetBool(id, true);
        public void ResetTrigger(string name) => SetBool(name, false);
        public void ResetTrigger(int id) => SetBool(id, false);

        /// <summary>
        /// The layer argument is ignored in this stub; Unity plays the state on the given layer.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            var dot = stateName.LastIndexOf('.');
            SetState(StringToHash(dot < 0 ? stateName : stateName.Substring(dot + 1)), dot < 0 ? StringToHash(BaseLayer + stateName) : StringToHash(stateName), normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => SetState(stateNameHash, stateNameHash, normalizedTime);

        State Current => states.TryGetValue(shortNameHash, out var state) ? state : null;
        float Length => Current?.length ?? 1f;

        void SetState(int shortHash, int fullHash, float normalizedTime)
        {
            shortNameHash = shortHash;
            fullPathHash = fullHash;
            stateStart = Time.time - normalizedTime * Length;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo(shortNameHash, fullPathHash, Current?.tagHash ?? 0, (Time.time - stateStart) / Length, Length);

        /// There are no transitions, so there is never a next state.
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default(AnimatorStateInfo);

        void OnEnable()
        {
            live.Add(this);
            FrameTicker.Ensure();
        }

        void OnDisable()
        {
            live.Remove(this);
            if (enteredHash != 0 && states.TryGetValue(enteredHash, out var state))
                foreach (var b in state.behaviours) Engine.SendMessage(b, "OnDisable");
            enteredHash = 0;
        }

        /// The animator update: leaves the state entered before, enters the played one, updates it.
        void UpdateState()
        {
            if (shortNameHash == 0 && enteredHash == 0) return;
            var info = GetCurrentAnimatorStateInfo(0);
            if (enteredHash != shortNameHash)
            {
                if (states.TryGetValue(enteredHash, out var left))
                    foreach (var b in left.behaviours) b.OnStateExit(this, new AnimatorStateInfo(enteredHash, enteredHash, left.tagHash, 1f, left.length), 0);
                enteredHash = shortNameHash;
                foreach (var b in Current?.behaviours ?? new StateMachineBehaviour[0]) b.OnStateEnter(this, info, 0);
            }
            foreach (var b in Current?.behaviours ?? new StateMachineBehaviour[0]) b.OnStateUpdate(this, info, 0);
        }
    }
}
