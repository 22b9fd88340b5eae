// Stand-in for Unity's UnityEngine.Audio.AudioMixer (engine: not rebuilt; no sound device): holds the values of the
// parameters its asset exposes (data field "exposedParameters"), which start at 0; other names can't be set or read.
using System;
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [SerializeField] string[] exposedParameters = new string[0];
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        bool IsExposed(string name) => Array.IndexOf(exposedParameters, name) >= 0;

        public bool SetFloat(string name, float value)
        {
            if (!IsExposed(name)) return false;
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            parameters.TryGetValue(name, out value);
            return IsExposed(name);
        }
    }
}
