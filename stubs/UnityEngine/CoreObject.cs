// Stand-in for Unity's UnityEngine.Object (engine: not rebuilt): names, ids, destroyed-object null semantics,
// Destroy, Instantiate (a copy of the serialized fields, references inside the copied hierarchy remapped), Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId;
        readonly int instanceId = ++nextInstanceId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => instanceId;
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override string ToString() => $"{name} ({GetType().FullName})";

        static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => IsAlive(a) ? ReferenceEquals(a, b) : !IsAlive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => IsAlive(o);

        /// Destroys at the end of the running frame, or at once outside a frame; t delays it by seconds.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsAlive(obj)) return;
            if (t > 0f || Engine.InFrame) Engine.ScheduleDestroy(obj, Time.time + t);
            else DestroyImmediate(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (!IsAlive(obj)) return;
            switch (obj)
            {
                case GameObject go: go.DestroyHierarchy(); break;
                case Transform tr: Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead: " + tr.name); break;
                case Component c: c.gameObject.RemoveComponent(c); break;
                case ScriptableObject so: Engine.SendMessage(so, "OnDisable"); Engine.SendMessage(so, "OnDestroy"); so.destroyed = true; break;
                default: obj.destroyed = true; break;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type))
                return GameObject.All.Where(g => g.activeInHierarchy).ToArray<Object>();
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return Engine.ScriptableObjects.Where(s => IsAlive(s) && type.IsInstanceOfType(s)).ToArray<Object>();
            return GameObject.All.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components)
                .Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)).ToArray<Object>();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
            => (T)Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Clone(original, parent, true, position, rotation);
        public static Object Instantiate(Object original) => Clone(original, null, true, null, null);

        static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = ScriptableObject.CreateInstance(so.GetType(), c => CopySerialized(so, c, new Dictionary<Object, Object>()));
                copy.name = so.name + "(Clone)";
                return copy;
            }
            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = GameObject.CloneHierarchy(sourceGo, map);
            clone.name = sourceGo.name + "(Clone)";
            var t = clone.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (parent != null && worldSpace) { t.position = sourceGo.transform.position; t.rotation = sourceGo.transform.rotation; }
            foreach (var pair in map.Where(p => p.Key is Component && p.Key.GetType() != typeof(Transform)))
                CopySerialized(pair.Key, pair.Value, map);
            foreach (var pair in map) if (pair.Key is GameObject source) ((GameObject)pair.Value).SetActiveSilently(source.activeSelf);
            Engine.RefreshActivation(clone);
            return map[original];
        }

        internal static void CopySerialized(object source, object target, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != null && !CoreTypes.Contains(type); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        static readonly HashSet<Type> CoreTypes = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component),
            typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform), typeof(GameObject) };

        // Engine types keep their native data whole; scripts keep public and [SerializeField] fields.
        /// As Unity's serializer does for a new object: strings, lists, arrays and [Serializable] classes are never null.
        internal static void InitSerializedDefaults(object target, int depth = 0)
        {
            // Nested [Serializable] objects stop getting defaults past depth 7 here, while Unity's
            // serializer goes down to a depth of 10.
            if (depth > 7) return;
            for (var type = target.GetType(); type != null && !CoreTypes.Contains(type); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var fieldType = f.FieldType;
                    if (!IsSerialized(f) || f.GetValue(target) != null || typeof(Object).IsAssignableFrom(fieldType)
                        || fieldType.IsValueType || fieldType.IsAbstract || fieldType.IsInterface) continue;
                    object value = null;
                    if (fieldType == typeof(string)) value = "";
                    else if (fieldType.IsArray) value = Array.CreateInstance(fieldType.GetElementType(), 0);
                    else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(fieldType);
                    else if (fieldType.IsSerializable && !fieldType.IsGenericTypeDefinition && fieldType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        value = Activator.CreateInstance(fieldType, true);
                        InitSerializedDefaults(value, depth + 1);
                    }
                    if (value != null) f.SetValue(target, value);
                }
        }

        static bool IsSerialized(FieldInfo f) => !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            && (f.DeclaringType.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null string, list, array or [Serializable] class value stays null in the copy
                // here, while Unity's serializer gives the clone an empty one instead.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            var valueType = value.GetType();
            // A field holding a class without [Serializable] gets the original's own instance
            // here; Unity does not serialize such a field, so its clone keeps what the new
            // object's initializer gives.
            if (valueType.IsPrimitive || valueType.IsEnum || !valueType.IsSerializable) return value;
            var result = valueType.IsValueType ? value : Activator.CreateInstance(valueType, true);
            if (valueType.IsValueType && valueType.Namespace == "UnityEngine") return value;
            CopySerialized(value, result, map);
            return result;
        }
    }
}
