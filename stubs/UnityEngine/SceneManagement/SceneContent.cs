// Stand-in for a Unity scene file (engine: not rebuilt): the shipped data gives a scene as this asset, its path as the
// build lists it and the prefabs that become its root objects when it loads. A scene without one loads empty.
namespace UnityEngine.SceneManagement
{
    public sealed class SceneContent : ScriptableObject
    {
        [SerializeField] internal string path = "";
        [SerializeField] internal GameObject[] roots = new GameObject[0];
    }
}
