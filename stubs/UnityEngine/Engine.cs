// The engine stand-in's host entry (stands in for Unity's player loop; engine: not rebuilt). A host runs the
// RuntimeInitializeOnLoadMethod hooks of an assembly and then frames: FixedUpdate, Start, Update, coroutines,
// Invoke, LateUpdate, pending Destroy, end-of-frame coroutines. As in the player, loaded assets live as long as the
// process: Reset starts a new scene state (objects, run-time ScriptableObjects, time, input, scenes) and keeps them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invocation
        {
            public readonly MonoBehaviour Target;
            public readonly string Method;
            public readonly float Repeat;
            public float Due;
            public Invocation(MonoBehaviour target, string method, float due, float repeat) { Target = target; Method = method; Due = due; Repeat = repeat; }
        }

        internal static readonly List<ScriptableObject> ScriptableObjects = new List<ScriptableObject>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        static readonly List<(Object target, float due)> pendingDestroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static bool InFrame { get; private set; }
        public static bool QuitRequested { get; private set; }

        public static void RunInitializeOnLoadMethods(Assembly assembly, RuntimeInitializeLoadType loadType)
        {
            var hooks = assembly.GetTypes().OrderBy(t => t.FullName)
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == loadType);
            foreach (var hook in hooks) hook.Invoke(null, null);
        }

        /// Preloads every asset of the shipped data folder, as the player does at start. Loading it again reads each
        /// ScriptableObject again into the same object: references to it stay valid and it is as at a new start.
        public static void LoadAssets(string folder) => AssetStore.Load(folder);

        public static void RunFrame(float deltaTime = 1f / 60f)
        {
            InFrame = true;
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.unscaledTime += deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Time.time += Time.deltaTime;
            while (Time.timeScale > 0f && Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                foreach (var b in LiveBehaviours()) Send(b, "FixedUpdate");
                RunCoroutines(Coroutine.Phase.Fixed);
            }
            foreach (var b in LiveBehaviours().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            foreach (var b in LiveBehaviours().Where(b => b.started)) Send(b, "Update");
            RunCoroutines(Coroutine.Phase.Update);
            foreach (var invoke in Invokes.Where(i => i.Due <= Time.time).ToList())
            {
                if (invoke.Repeat > 0f) invoke.Due += invoke.Repeat; else Invokes.Remove(invoke);
                if (invoke.Target != null) FindMethod(invoke.Target.GetType(), invoke.Method, 0)?.Invoke(invoke.Target, null);
            }
            Invokes.RemoveAll(i => i.Target == null);
            foreach (var b in LiveBehaviours().Where(b => b.started)) Send(b, "LateUpdate");
            foreach (var pending in pendingDestroys.Where(p => p.due <= Time.time).ToList())
            {
                pendingDestroys.Remove(pending);
                Object.DestroyImmediate(pending.target);
            }
            RunCoroutines(Coroutine.Phase.EndOfFrame);
            InFrame = false;
        }

        /// Sends OnApplicationPause(paused) to every live script, as the player does when the app goes to the background.
        public static void Pause(bool paused)
        {
            foreach (var b in LiveBehaviours()) Send(b, "OnApplicationPause", paused);
        }

        internal static void Quit()
        {
            QuitRequested = true;
            foreach (var b in LiveBehaviours()) Send(b, "OnApplicationQuit");
        }

        /// Destroys every scene object and run-time ScriptableObject and sets time back to zero; loaded assets stay.
        public static void Reset()
        {
            foreach (var go in GameObject.All.Where(g => g.transform.parent == null).ToList()) Object.DestroyImmediate(go);
            SceneManagement.SceneManager.Reset();
            foreach (var so in ScriptableObjects.Where(s => !AssetStore.IsLoaded(s)).ToList()) Object.DestroyImmediate(so);
            ScriptableObjects.RemoveAll(s => !AssetStore.IsLoaded(s));
            Invokes.Clear();
            pendingDestroys.Clear();
            Time.time = Time.unscaledTime = Time.fixedTime = Time.realtimeSinceStartup = Time.deltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            QuitRequested = false;
            Input.ResetInputAxes();
        }

        internal static void ScheduleDestroy(Object target, float due) => pendingDestroys.Add((target, due));

        static List<MonoBehaviour> LiveBehaviours() => GameObject.All.SelectMany(g => g.components).OfType<MonoBehaviour>()
            .Where(b => b.live).OrderBy(b => ExecutionOrder(b.GetType())).ToList();

        static int ExecutionOrder(Type type) => type.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (b.live) SendMessage(b, message, args);
        }

        static void RunCoroutines(Coroutine.Phase phase)
        {
            var running = GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .SelectMany(b => b.coroutines).ToList();
            foreach (var coroutine in running)
                if (coroutine.Ready(phase)) coroutine.Step();
        }

        /// Awakes, enables and disables the behaviours under a game object whose activation has changed.
        internal static void RefreshActivation(GameObject root)
        {
            var behaviours = root.Hierarchy().SelectMany(g => g.components).OfType<Behaviour>()
                .OrderBy(b => ExecutionOrder(b.GetType())).ToList();
            foreach (var b in behaviours)
            {
                if (b.destroyed) continue;
                if (b.gameObject.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    SendMessage(b, "Awake");
                }
                var shouldLive = !b.destroyed && b.gameObject.activeInHierarchy && b.enabledSelf;
                if (shouldLive && !b.live)
                {
                    b.live = true;
                    SendMessage(b, "OnEnable");
                }
                else if (!shouldLive && b.live) Deactivate(b);
            }
        }

        internal static void Deactivate(Behaviour b)
        {
            if (b.live)
            {
                b.live = false;
                SendMessage(b, "OnDisable");
            }
            if (b is MonoBehaviour mb && (!mb.gameObject.activeInHierarchy || mb.destroyed)) mb.StopAllCoroutines();
        }

        /// Calls a message method (public or not, declared on the type or a base type); a returned IEnumerator runs as a coroutine.
        internal static void SendMessage(object target, string message, params object[] args)
        {
            var method = FindMethod(target.GetType(), message, args.Length);
            if (method == null) return;
            try
            {
                var result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            return methods[key] = found;
        }
    }
}
