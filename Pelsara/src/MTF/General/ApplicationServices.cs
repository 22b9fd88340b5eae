using System;
using UnityEngine;

namespace Pelsara.MTF.General
{
    /// <summary>
    /// Passes the engine's pause and quit messages on as static events, so plain classes can listen.
    /// One instance is made before the first scene loads and kept across scene loads.
    /// </summary>
    public class ApplicationServices : MonoBehaviour
    {
        public static event Action<bool> OnApplicationPauseEvent;
        public static event Action OnApplicationQuitEvent;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void CreateInstance()
        {
            var gameObject = new GameObject("ApplicationServices");
            DontDestroyOnLoad(gameObject);
            gameObject.AddComponent<ApplicationServices>();
        }

        private void OnApplicationPause(bool paused)
        {
            OnApplicationPauseEvent?.Invoke(paused);
        }

        private void OnApplicationQuit()
        {
            OnApplicationQuitEvent?.Invoke();
        }
    }
}
