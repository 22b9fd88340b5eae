// Stand-in for Unity's UnityEngine.SceneManagement.LoadSceneMode (engine: not rebuilt).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
}
