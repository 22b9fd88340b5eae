// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour (engine: not rebuilt): components,
// activation with Awake/OnEnable/OnDisable/OnDestroy messages in DefaultExecutionOrder order, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal bool isAsset;
        internal readonly int sceneHandle = SceneManagement.SceneManager.ActiveHandle;
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var type in components) AddComponent(type);
        }

        GameObject(string name, bool active, bool isAsset = false)
        {
            this.name = name;
            this.active = active;
            this.isAsset = isAsset;
            AddComponentInternal(typeof(Transform));
            if (!isAsset) All.Add(this);
        }

        /// A prefab asset: outside every scene, it gets no messages; Instantiate makes live copies of it.
        internal static GameObject CreateAsset(string name, Transform parent)
        {
            var asset = new GameObject(name, true, true);
            if (parent != null) asset.transform.SetParent(parent, false);
            return asset;
        }

        internal Component AddAssetComponent(Type type) => GetComponent(type) is Transform t && type.IsInstanceOfType(t) ? t : AddComponentInternal(type);

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is kept as the layer here, while Unity accepts only layers 0 to 31 and logs an
        /// error for any other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string otherTag) => tag == otherTag;
        /// A prefab asset is in no scene: its scene is not valid.
        public SceneManagement.Scene scene => new SceneManagement.Scene(transform.root.gameObject.isAsset ? 0 : transform.root.gameObject.dontDestroyOnLoad
            ? SceneManagement.SceneManager.DontDestroyOnLoadHandle : transform.root.gameObject.sceneHandle);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.RefreshActivation(this);
        }

        /// <summary>
        /// The name is compared whole, so a name containing '/' only matches an object with that
        /// exact name; Unity treats '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => All.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// Types whose required components are being added; two components that require each other are each added once.
        readonly List<Type> adding = new List<Type>();

        public Component AddComponent(Type type)
        {
            adding.Add(type);
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                    if (needed != null && GetComponent(needed) == null && !adding.Exists(needed.IsAssignableFrom)) AddComponent(needed);
            adding.Remove(type);
            var component = AddComponentInternal(type);
            Engine.RefreshActivation(this);
            return component;
        }

        Component AddComponentInternal(Type type)
        {
            if (type.IsAbstract) throw new ArgumentException($"Cannot add component of abstract type {type.Name}");
            var component = (Component)Activator.CreateInstance(type, true);
            InitSerializedDefaults(component);
            component.gameObject = this;
            if (component is Transform replacement && components.Count > 0)
            {
                replacement.TakeOver((Transform)components[0]);
                components[0] = component;
                return component;
            }
            components.Add(component);
            return component;
        }

        internal void RemoveComponent(Component component)
        {
            if (component is Behaviour behaviour) Engine.Deactivate(behaviour);
            if (component is MonoBehaviour mb && mb.awoken) Engine.SendMessage(mb, "OnDestroy");
            components.Remove(component);
            component.destroyed = true;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => Hierarchy(includeInactive).SelectMany(g => g.GetComponents(type)).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Hierarchy(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        /// The object itself always, as Unity searches the object it is called on; includeInactive decides for children.
        internal IEnumerable<GameObject> Hierarchy(bool includeInactive = true)
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                if (includeInactive || child.gameObject.activeInHierarchy)
                    foreach (var go in child.gameObject.Hierarchy(includeInactive)) yield return go;
        }

        internal void DestroyHierarchy()
        {
            var all = Hierarchy().ToList();
            foreach (var go in all)
                foreach (var behaviour in go.components.OfType<Behaviour>().ToArray()) Engine.Deactivate(behaviour);
            foreach (var go in all)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (mb.awoken) Engine.SendMessage(mb, "OnDestroy");
            transform.SetParent(null, false);
            foreach (var go in all)
            {
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
                All.Remove(go);
            }
        }

        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, false) { layer = source.layer, tag = source.tag };
            map[source] = clone;
            var sourceTransform = source.transform;
            if (sourceTransform.GetType() != typeof(Transform)) clone.AddComponentInternal(sourceTransform.GetType());
            map[sourceTransform] = clone.transform;
            clone.transform.CopyLocal(sourceTransform);
            foreach (var component in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var copy = clone.AddComponentInternal(component.GetType());
                if (component is Behaviour b) ((Behaviour)copy).enabledSelf = b.enabledSelf;
                map[component] = copy;
            }
            foreach (var child in sourceTransform.children)
            {
                var childClone = CloneHierarchy(child.gameObject, map);
                childClone.transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        internal void SetActiveSilently(bool value) => active = value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string otherTag) => gameObject.CompareTag(otherTag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
        public void GetComponents<T>(List<T> results) => gameObject.GetComponents(results);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => gameObject.GetComponentsInChildren(includeInactive, results);
        public void GetComponentsInChildren<T>(List<T> results) => gameObject.GetComponentsInChildren(false, results);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject.GetComponentsInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;
        internal bool live;
        internal bool awoken;
        internal bool started;

        public bool enabled
        {
            get => enabledSelf;
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                Engine.RefreshActivation(gameObject);
            }
        }

        public bool isActiveAndEnabled => live;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
            => StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName, 0).Invoke(this, null));

        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopCoroutine(IEnumerator routine) => coroutines.FirstOrDefault(c => c.Root == routine)?.Stop();
        public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) => Engine.Invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, -1f));
        /// <summary>
        /// A repeat rate of zero or below is stored as given here, while Unity throws for a repeat
        /// rate that small.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
            => Engine.Invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));
        public void CancelInvoke() => Engine.Invokes.RemoveAll(i => i.Target == this);
        public void CancelInvoke(string methodName) => Engine.Invokes.RemoveAll(i => i.Target == this && i.Method == methodName);
        public bool IsInvoking(string methodName) => Engine.Invokes.Any(i => i.Target == this && i.Method == methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
