/*
 * Tracks start-up systems and signals when all of them are ready. On first use it scans its own
 * assembly for classes marked with NeedsInitializing and records each one as not ready. Systems
 * then call ReportSystemReady, and every report rechecks the whole table. When no entry is still
 * false, OnReady creates the single Initializer, runs the callbacks queued through WaitFor and
 * dispatches the initialization-finished event. It also hooks the application's low-memory
 * notification, after which OnGUI draws a large red warning whenever it is called.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Utilities;
using Pelsara.MTF.General;
using Pelsara.MTF.Tools;
using UnityEngine;
using UnityEngine.Assertions;

namespace Pelsara.MTF.Initialization
{
    [DefaultExecutionOrder(-99)]
    public class Initializer : ISingleton
    {
        /// <summary>
        /// Maps each system type to whether it has reported ready; entries come from the scan, or
        /// from reports of types the scan did not find.
        /// </summary>
        private static readonly Dictionary<Type, bool> initializationSystems = new Dictionary<Type, bool>();
        private static readonly List<Action> waitForCallbacks = new List<Action>();

        private static bool isInitializedSelf;
        private static bool isLowOnMemory;
        private static GUIStyle lowMemoryGUIStyle;

        private static Initializer initializer;
        private static Application.LowMemoryCallback lowMemoryCallback;

        /// <summary>
        /// Runs before the first scene loads; if the scan finds no marked types the table is empty,
        /// so CheckSystemsReady finds everything ready and OnReady runs at once.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void OnBeforeLoadScene()
        {
            Initialize();
            CheckSystemsReady();
        }

        /// <summary>
        /// Only when the development setting asks for it, adds the splash scene on top of the
        /// loaded scene, unless it is already loaded.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void OnAfterSceneLoad()
        {
            if (!DevelopmentSettings.LoadDefaultScenesOnPlay)
            {
                return;
            }

            SceneManagerUtility.LoadSceneIfNotLoaded(SplashScreen.SPLASHSCREEN_SCENENAME, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }

        private static void Initialize()
        {
            // Both the load hook and every ReportSystemReady call this, so the guard keeps the
            // scan and the low-memory subscription to a single run.
            if (isInitializedSelf)
            {
                return;
            }

            UnityToSystemLog.Initialize();

            Loader.DebugLogging = DevelopmentSettings.LogLoadingEvents;

            if (lowMemoryCallback == null)
            {
                lowMemoryCallback = OnLowMemory;
            }

            Application.lowMemory += lowMemoryCallback;

            // Makes failed UnityEngine.Assertions checks throw instead of only logging.
            Assert.raiseExceptions = true;

            var allTypes = typeof(Initializer).Assembly.GetTypes();
            foreach (var type in allTypes)
            {
                // The ContainsKey check keeps a type that reported ready before the scan at true
                // rather than resetting it to false.
                if (type.GetCustomAttributes(typeof(NeedsInitializingAttribute), false).Length > 0 && !initializationSystems.ContainsKey(type))
                {
                    initializationSystems[type] = false;
                }
            }

            isInitializedSelf = true;
        }

        private static void OnGUI()
        {
            if (!isLowOnMemory)
            {
                return;
            }

            GUILayout.BeginVertical();

            GUILayout.FlexibleSpace();

            if (lowMemoryGUIStyle == null)
            {
                // Font size scales with screen width, so a 1080-pixel-wide screen gives a
                // 108-point label.
                var guiStyle = new GUIStyle(GUIStyle.none)
                {
                    alignment = TextAnchor.MiddleCenter,
                    fontSize = (int) (Screen.width * 0.1f),
                    fontStyle = FontStyle.Bold
                };

                lowMemoryGUIStyle = guiStyle;

                lowMemoryGUIStyle.normal.textColor = Color.red;
            }

            GUILayout.Label("MEMORY LOW", lowMemoryGUIStyle);

            GUILayout.FlexibleSpace();

            GUILayout.EndVertical();
        }

        private static void OnLowMemory()
        {
            Debug.LogWarning("Low Memory!");
            isLowOnMemory = true;
        }

        public static void ReportSystemReady(object obj)
        {
            ReportSystemReady(obj.GetType());
        }

        /// <summary>
        /// Marks the type ready even if it was never scanned; every report rechecks all systems, but
        /// OnReady runs only once.
        /// </summary>
        public static void ReportSystemReady(Type type)
        {
            Initialize();

            initializationSystems[type] = true;
            Log("Reporting system " + type.Name + " ready.");

            CheckSystemsReady();
        }

        private static void CheckSystemsReady()
        {
            var allSystemsReady = true;
            // Example: with Preloader and SceneLoader scanned, Preloader's report logs that it is
            // still waiting for SceneLoader; SceneLoader's later report finds both true and starts
            // OnReady.
            foreach (var type in initializationSystems.Keys)
            {
                if (!initializationSystems[type])
                {
                    allSystemsReady = false;
                    Log("Still waiting for " + type.Name);
                }
            }

            // initializer is set only by OnReady, so later reports never run it a second time.
            if (allSystemsReady && initializer == null)
            {
                OnReady();
            }
        }

        private static void OnReady()
        {
            Log("All initialization done... Starting game!");

            initializer = new Initializer();

            for (int i = 0; i < waitForCallbacks.Count; i++)
            {
                waitForCallbacks[i]();
            }

            Events.Core.OnInitializationFinished.Dispatch();
        }

        public static Initializer Instance => initializer;

        public static void WaitFor(Action callback)
        {
            if (initializer != null)
            {
                callback();
            }

            waitForCallbacks.Add(callback);
        }

        private static void Log(string message, params object[] parameters)
        {
            // Always logs in player builds; in the editor it logs only when the development
            // setting is on.
            if (!Application.isEditor || DevelopmentSettings.LogInitializationEvents)
            {
                Debug.LogFormat(message, parameters);
            }
        }
    }
}
