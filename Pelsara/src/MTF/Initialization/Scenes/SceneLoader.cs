/*
 * Loads the configured scenes additively when the game starts, makes one of them active once it
 * has loaded, then reports ready to the Initializer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelsara.MTF.General;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Pelsara.MTF.Initialization.Scenes
{
    [NeedsInitializing]
    public class SceneLoader : SingletonBehaviour<SceneLoader>
    {
        private const string IN_FOLDER = "[MyTamagotchiForever]";

        [SerializeField]
        [SceneSelect(BuildScenes = false, InFolder = IN_FOLDER)]
        private List<string> sceneNames;

        [SerializeField]
        [SceneSelect(BuildScenes = false, InFolder = IN_FOLDER)]
        private string activeScene;

        public bool IsReady { get; private set; }

        private IEnumerator Start()
        {
            for (var i = 0; i < sceneNames.Count; i++)
            {
                var sceneName = sceneNames[i];
                // Names are compared as scene paths, and a scene that is already open is not
                // loaded a second time.
                if (!SceneManager.GetSceneByPath(sceneName).isLoaded)
                {
                    Debug.Log($"Load scene {sceneName}");
                    SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
                }
            }

            if (!string.IsNullOrEmpty(activeScene))
            {
                var scene = SceneManager.GetSceneByPath(activeScene);
                // An additive LoadScene finishes in a later frame, so the coroutine yields each
                // frame until the active scene has loaded, because SetActiveScene needs a loaded
                // scene.
                while (!scene.isLoaded)
                {
                    yield return null;
                }

                SceneManager.SetActiveScene(SceneManager.GetSceneByPath(activeScene));
            }

            // Reporting may run the Initializer's ready callbacks at once, and those callbacks
            // would still see IsReady as false.
            Initializer.ReportSystemReady(this);
            IsReady = true;
        }

        private void OnValidate()
        {
            // Editor check that the active scene is also in the load list.
            if (!string.IsNullOrEmpty(activeScene) && !sceneNames.Contains(activeScene))
            {
                Debug.LogError($"Active scene should be one of the scenes that are loaded");
            }
        }
    }
}
