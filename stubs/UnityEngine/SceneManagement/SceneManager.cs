// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (engine: not rebuilt). Loading makes a scene named by the
// given name or path, holding copies of the root prefabs of the SceneContent asset with that path or name (empty without
// one); new game objects go into the active scene, so a host fills a scene by making it active. Loads and unloads finish at once and raise sceneLoaded/sceneUnloaded; unloading destroys
// the scene's objects, a single load unloads every other scene. Objects marked DontDestroyOnLoad are in no loaded scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal sealed class Record
        {
            public string name, path;
            public bool loaded = true;
        }

        internal const int DontDestroyOnLoadHandle = -1;
        static readonly Dictionary<int, Record> records = new Dictionary<int, Record>();
        static readonly List<int> loadedHandles = new List<int>();
        static int lastHandle;
        static int activeHandle;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        public static int sceneCount => LoadedHandles.Count;

        static List<int> LoadedHandles
        {
            get
            {
                if (lastHandle == 0) activeHandle = Add("");
                return loadedHandles;
            }
        }

        internal static int ActiveHandle => LoadedHandles.Count > 0 ? activeHandle : 0;

        internal static Record Find(int handle)
        {
            if (handle == DontDestroyOnLoadHandle) return new Record { name = "DontDestroyOnLoad", path = "" };
            return records.TryGetValue(handle, out var record) ? record : null;
        }

        static int Add(string nameOrPath)
        {
            records[++lastHandle] = new Record { name = Path.GetFileNameWithoutExtension(nameOrPath), path = nameOrPath };
            loadedHandles.Add(lastHandle);
            return lastHandle;
        }

        public static Scene GetSceneAt(int index) => new Scene(LoadedHandles[index]);
        public static Scene GetActiveScene() => new Scene(ActiveHandle);
        public static Scene GetSceneByPath(string scenePath) => new Scene(LoadedHandles.LastOrDefault(h => records[h].path == scenePath));

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            activeHandle = scene.handle;
            return true;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var handle in LoadedHandles.ToList()) Unload(handle);
            var scene = new Scene(Add(sceneName));
            int previousActive = activeHandle;
            activeHandle = scene.handle;
            var content = Object.FindObjectsOfType<SceneContent>().FirstOrDefault(c => c.path == sceneName || c.name == sceneName);
            foreach (var root in content?.roots ?? new GameObject[0]) Object.Instantiate(root).name = root.name;
            if (mode == LoadSceneMode.Additive && loadedHandles.Count > 1) activeHandle = previousActive;
            sceneLoaded?.Invoke(scene, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(sceneName, mode);
            return Completed();
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
            => UnloadSceneAsync(new Scene(LoadedHandles.LastOrDefault(h => records[h].path == sceneName || records[h].name == sceneName)));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded) return null;
            Unload(scene.handle);
            return Completed();
        }

        static void Unload(int handle)
        {
            var scene = new Scene(handle);
            var roots = new List<GameObject>();
            scene.GetRootGameObjects(roots);
            foreach (var root in roots) Object.DestroyImmediate(root);
            records[handle].loaded = false;
            loadedHandles.Remove(handle);
            if (activeHandle == handle) activeHandle = loadedHandles.FirstOrDefault();
            sceneUnloaded?.Invoke(scene);
        }

        static AsyncOperation Completed()
        {
            var operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }

        /// Forgets every scene; the next use starts again with one empty active scene.
        internal static void Reset()
        {
            records.Clear();
            loadedHandles.Clear();
            lastHandle = activeHandle = 0;
        }
    }
}
