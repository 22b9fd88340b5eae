// Stand-in for Unity's UnityEngine.SceneManagement.Scene (engine: not rebuilt): a handle to a named container of root
// game objects; name and path stay readable after the scene is unloaded, as in the sceneUnloaded event.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly int handle;

        internal Scene(int handle) { this.handle = handle; }

        public string name => SceneManager.Find(handle)?.name;
        public string path => SceneManager.Find(handle)?.path;
        public bool isLoaded => SceneManager.Find(handle)?.loaded ?? false;
        public bool IsValid() => isLoaded;

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            var self = this;
            rootGameObjects.AddRange(GameObject.All.Where(g => g.transform.parent == null && g.scene == self));
        }

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object other) => other is Scene scene && scene.handle == handle;
        public override int GetHashCode() => handle;
    }
}
