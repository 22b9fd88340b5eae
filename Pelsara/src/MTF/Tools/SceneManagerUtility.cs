using UnityEngine.SceneManagement;

namespace Pelsara.MTF.Tools
{
  public static class SceneManagerUtility
  {
    /// <summary>
    /// Loads the scene unless a scene of that name or path is loaded already.
    /// </summary>
    public static void LoadSceneIfNotLoaded(string sceneName, LoadSceneMode mode)
    {
      for (var i = 0; i < SceneManager.sceneCount; i++)
      {
        var scene = SceneManager.GetSceneAt(i);
        if (scene.isLoaded && (scene.name == sceneName || scene.path == sceneName))
        {
          return;
        }
      }

      SceneManager.LoadScene(sceneName, mode);
    }
  }
}
