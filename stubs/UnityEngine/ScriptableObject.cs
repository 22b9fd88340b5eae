// Stand-in for Unity's ScriptableObject (engine: not rebuilt): CreateInstance sends Awake and OnEnable.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => CreateInstance(type, null);

        /// Creates the instance, lets fill set its serialized fields, then sends Awake and OnEnable as a loaded asset gets.
        public static ScriptableObject CreateInstance(Type type, Action<ScriptableObject> fill)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            InitSerializedDefaults(instance);
            fill?.Invoke(instance);
            Engine.ScriptableObjects.Add(instance);
            Engine.SendMessage(instance, "Awake");
            Engine.SendMessage(instance, "OnEnable");
            return instance;
        }
    }
}
