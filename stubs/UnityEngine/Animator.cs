// Stand-in for Unity's UnityEngine.Animator (engine: not rebuilt): parameters by name or hash, one base layer whose
// state changes by Play (there is no controller graph); a state is 1 second long and its normalizedTime moves with Time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int shortNameHash, int fullPathHash, float normalizedTime, float length)
        {
            this.shortNameHash = shortNameHash;
            this.fullPathHash = fullPathHash;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        public int shortNameHash { get; }
        public int fullPathHash { get; }
        public float normalizedTime { get; }
        public float length { get; }

        /// True for the state's name or its "Layer.State" path.
        public bool IsName(string name)
        {
            var hash = Animator.StringToHash(name);
            return hash == fullPathHash || hash == shortNameHash;
        }
    }

    public class Animator : Behaviour
    {
        const string BaseLayer = "Base Layer.";
        const float StateLength = 1f;
        readonly Dictionary<int, float> parameters = new Dictionary<int, float>();
        int shortNameHash, fullPathHash;
        float stateStart;

        public int layerCount => 1;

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
        public void SetTrigger(string name) => SetBool(name, true);
        public void SetTrigger(int id) => SetBool(id, true);
        public void ResetTrigger(string name) => SetBool(name, false);
        public void ResetTrigger(int id) => SetBool(id, false);

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            var dot = stateName.LastIndexOf('.');
            SetState(StringToHash(dot < 0 ? stateName : stateName.Substring(dot + 1)), dot < 0 ? StringToHash(BaseLayer + stateName) : StringToHash(stateName), normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => SetState(stateNameHash, stateNameHash, normalizedTime);

        void SetState(int shortHash, int fullHash, float normalizedTime)
        {
            shortNameHash = shortHash;
            fullPathHash = fullHash;
            stateStart = Time.time - normalizedTime * StateLength;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo(shortNameHash, fullPathHash, (Time.time - stateStart) / StateLength, StateLength);
    }
}
