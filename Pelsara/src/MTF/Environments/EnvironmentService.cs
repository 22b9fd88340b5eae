/*
 * Tracks which environment scene is current and switches by unloading the current scene and
 * additively loading the next one. Scene manager load and unload notifications are mapped back to
 * registry entries. A load is adopted one frame later: the service makes it current, fires the
 * events and runs the callbacks queued for that scene. On start, every loaded environment scene
 * other than the initial one is unloaded, the initial scene is loaded if needed, and readiness is
 * reported. switchingToEnvironmentScene marks a load in flight, so repeated requests join it
 * instead of loading twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.General;
using Pelsara.MTF.Gameplay;
using UnityEngine;
using UnityEngine.SceneManagement;
using Pelsara.Framework.Routines;
using Pelsara.MTF.AssetBundles;
using Pelsara.MTF.Initialization;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.Initialization.Scenes;
using Pelsara.Pooling;

namespace Pelsara.MTF.Environments
{
	[ServiceInterface]
	[TweakableClass("General")]
	[NeedsInitializing]
	[DependsOn(typeof(AssetBundleService))]
	[DependsOn(typeof(SceneLoader))]
	public class EnvironmentService : AutoRegisterService<EnvironmentService>, IAsyncService
	{
		[TweakableField(TweakFlag.ReadOnly)]
		EnvironmentScene currentEnvironmentScene;
		EnvironmentScene initialEnvironmentScene;
		/// <summary>
		/// Set only after Start has unloaded the extra scenes. ReportReady does nothing until then,
		/// so an early load notification cannot report readiness.
		/// </summary>
		bool completedStartSequence;
		/// <summary>
		/// Target of the load in flight, or null. It is cleared by a queued load callback when that
		/// scene is adopted.
		/// </summary>
		EnvironmentScene switchingToEnvironmentScene;

		Events.Event<EnvironmentScene> onBeforeSceneUnloadEvent = new Events.Event<EnvironmentScene>();
		Events.Event onBeforeSceneSwitchEvent = new Events.Event();
		Events.Event onAfterSceneSwitchEvent = new Events.Event();

		/// <summary>
		/// Per-scene callback lists. They run in insertion order and are then cleared when the
		/// scene loads or unloads; the lists themselves are kept and reused.
		/// </summary>
		readonly Dictionary<EnvironmentScene, List<Action>> onSceneLoadCallbacks = new Dictionary<EnvironmentScene, List<Action>>();
		readonly Dictionary<EnvironmentScene, List<Action>> onSceneUnloadCallbacks = new Dictionary<EnvironmentScene, List<Action>>();

		/// <summary>
		/// Shared scratch lists reused by UnloadScene so each unload does not allocate; they are
		/// cleared after use.
		/// </summary>
		private static readonly List<GameObject> rootGameObjectsCache = new List<GameObject>();
		private static readonly List<PoolMember> poolMemberCache = new List<PoolMember>();

		public EnvironmentScene CurrentEnvironmentScene
		{
			get
			{
				return currentEnvironmentScene;
			}
		}

		public event Action<EnvironmentScene> OnBeforeSceneUnloadEvent
		{
			add
			{
				onBeforeSceneUnloadEvent += value;
			}
			remove
			{
				onBeforeSceneUnloadEvent -= value;
			}
		}

		public event Action OnBeforeSceneSwitchEvent
		{
			add
			{
				onBeforeSceneSwitchEvent += value;
			}
			remove
			{
				onBeforeSceneSwitchEvent -= value;
			}
		}

		public event Action OnAfterSceneSwitchEvent
		{
			add
			{
				onAfterSceneSwitchEvent += value;
			}
			remove
			{
				onAfterSceneSwitchEvent -= value;
			}
		}
		
		protected override void Awake()
		{
			base.Awake();
			
			// register existing scenes that are already loaded
			for (int i = 0; i < SceneManager.sceneCount; i++)
			{
				Scene scene = SceneManager.GetSceneAt(i);
				if (scene.isLoaded)
				{
					// Scenes loaded before this service existed get the same handling as later
					// loads, because sceneLoaded is only subscribed afterwards.
					OnSceneLoaded(scene, LoadSceneMode.Additive);
				}
			}

			SceneManager.sceneLoaded += OnSceneLoaded;
			SceneManager.sceneUnloaded += OnSceneUnloaded;
			
			// register environment scenes with the tweak panel
			for (int i = 0; i < EnvironmentScene.Values.Count; i++)
			{
				TweakPanel.RegisterTweakableObject(EnvironmentScene.Values[i]);
			}
		}

		IEnumerator Start()
		{
			// wait for dependencies to be ready
			yield return this.WaitForDependencies();

			// House is the default start scene unless the scheduled interrupting window names its
			// own environment.
			initialEnvironmentScene = EnvironmentScene.House;

			WindowID windowToOpen = InterruptingWindowScheduler.GetWindowToOpen();
			if (windowToOpen != null && windowToOpen.Environment != null)
			{
				initialEnvironmentScene = windowToOpen.Environment;
			}
			
			List<EnvironmentScene> superfluousEnvironmentScenes = new List<EnvironmentScene>();
			currentEnvironmentScene = null;
			// Any loaded environment scene other than the initial one is collected for unloading.
			// If the initial scene is already loaded, it becomes current without being reloaded.
			for (int i = 0; i < SceneManager.sceneCount; i++)
			{
				EnvironmentScene environmentScene = EnvironmentScenes.FindEnvironmentScene(SceneManager.GetSceneAt(i));
				if (environmentScene == null)
				{
					continue;
				}

				if (environmentScene == initialEnvironmentScene)
				{
					currentEnvironmentScene = initialEnvironmentScene;
				}
				else
				{
					superfluousEnvironmentScenes.Add(environmentScene);
				}
			}

			for (int i = 0; i < superfluousEnvironmentScenes.Count; i++)
			{
				// Unloads run one after another, and each is awaited before the next starts.
				yield return SceneManager.UnloadSceneAsync(superfluousEnvironmentScenes[i].Scene);
			}

			//When we have unloaded all the superfluous scenes, we can switch to the scene initial scene
			completedStartSequence = true;
			// If the initial scene was already loaded, no switch happens, so readiness must be
			// reported here. Otherwise OnSceneLoaded reports it once the switch completes.
			if (currentEnvironmentScene != initialEnvironmentScene)
			{
				SwitchEnvironment(initialEnvironmentScene);
			}
			else if (currentEnvironmentScene.Scene.isLoaded)
			{
				ReportReady();
			}
		}

		public IEnumerator WaitForEnvironment(EnvironmentScene newScene)
		{
			bool isLoaded = false;

			if (newScene.IsActive)
			{
				//Stop early as we have already loaded the desired scene
				yield break;
			}
			
			// The load callback flips the flag, and the loop polls once per frame until then. If
			// this scene is already loading, the callback joins that load.
			SwitchEnvironment(newScene, () =>
			{
				isLoaded = true;
			});
			while(!isLoaded)
			{
				yield return null;
			}
		}
		
		public void SwitchEnvironment(EnvironmentScene newScene, Action callback = null)
		{
			// Same scene as current: the call is logged and the callback runs at once, since no
			// load will fire it.
			if (newScene == currentEnvironmentScene)
			{
				Debug.LogError($"Switching to current environment scene {newScene.Name}", newScene);
				if (callback != null)
				{
					callback();
				}
				return;
			}

			// Already loading this scene: the callback joins the queue and no second load starts.
			// For example, two calls for House during one load both get their callbacks one frame
			// after House loads.
			if (newScene == switchingToEnvironmentScene)
			{
				if (callback != null)
				{
					AddSceneLoadCallback(newScene, callback);
				}
				return;
			}

			// Paired with EndLoading in OnSceneLoaded, which only runs when the loaded scene was
			// the target of this switch.
			BeginLoading();

			// unload current environment
			if (currentEnvironmentScene != null)
			{
				// The before-switch event and the unload happen only when the current scene is
				// valid in the scene manager.
				if (currentEnvironmentScene.Scene.IsValid())
				{
					onBeforeSceneSwitchEvent.Dispatch();
					Debug.Log($"Unload environment scene {currentEnvironmentScene.ScenePath}");
					UnloadScene(currentEnvironmentScene);
				}
			}

			// close windows on environment switch
			if (Services.References.WindowService.IsReady)
			{
				IList<Window> openWindows = Services.WindowService.OpenWindows;
				for(int i = 0; i < openWindows.Count; i++)
				{
					WindowID windowID = openWindows[i].ID;
					// Windows with no environment stay open, as do windows tied to the scene being
					// loaded.
					if (windowID.AutoCloseOnEnvironmentSwitch && windowID.Environment != null && windowID.Environment != newScene)
					{
						openWindows[i].Close();
					}
				}
			}

			// load new environment
			AddSceneLoadCallback(newScene, () =>
			{
				// Queued ahead of the caller's callback, so the in-flight marker is already null
				// when caller code runs, and that code can start another switch.
				switchingToEnvironmentScene = null;
			});

			if (callback != null)
			{
				AddSceneLoadCallback(newScene, callback);
			}

			switchingToEnvironmentScene = newScene;
			Debug.Log($"Load environment scene {newScene.ScenePath}");
			// While the splash screen shows, the scene loads synchronously; otherwise it loads
			// asynchronously. In both cases completion arrives through the sceneLoaded
			// notification.
			if (SplashScreen.IsVisible)
			{
				SceneManager.LoadScene(newScene.ScenePath, LoadSceneMode.Additive);
			}
			else
			{
				SceneManager.LoadSceneAsync(newScene.ScenePath, LoadSceneMode.Additive);
			}
		}

		/// <summary>
		/// Fires the before-unload event and clears current if it is this scene. It then queues the
		/// optional callback for the unload notification, despawns pooled objects in the scene, and
		/// starts an asynchronous unload.
		/// </summary>
		void UnloadScene(EnvironmentScene environmentScene, Action callback = null)
		{
			onBeforeSceneUnloadEvent.Dispatch(environmentScene);
			if (environmentScene == currentEnvironmentScene)
			{
				currentEnvironmentScene = null;
			}
			
			if (callback != null)
			{
				AddSceneUnloadCallback(environmentScene, callback);
			}

			environmentScene.Scene.GetRootGameObjects(rootGameObjectsCache);
			for (int i = 0; i < rootGameObjectsCache.Count; i++)
			{
				GameObject gameObject = rootGameObjectsCache[i];

				// despawn spawned objects first to prevent object from being unparented from the original scene 
				gameObject.GetComponentsInChildren(true, poolMemberCache);
				for (int j = 0; j < poolMemberCache.Count; j++)
				{
					PoolMember poolMember = poolMemberCache[j];
					// Only pool members still belonging to this scene are despawned. Members found
					// here that belong to another scene are left alone.
					if (poolMember.gameObject.scene == environmentScene.Scene)
					{
						poolMember.Despawn();
					}
				}
				poolMemberCache.Clear();
			}
			
			SceneManager.UnloadSceneAsync(environmentScene.Scene);
			rootGameObjectsCache.Clear();
		}

		void AddSceneLoadCallback(EnvironmentScene newScene, Action callback)
		{
			// A null callback is logged and dropped rather than stored.
			if (callback == null)
			{
				Debug.LogError($"Can't add a null callback {newScene.Name}", newScene);
				return;
			}

			List<Action> actions;
			if (!onSceneLoadCallbacks.TryGetValue(newScene, out actions))
			{
				actions = new List<Action>();
				onSceneLoadCallbacks[newScene] = actions;
			}
			actions.Add(callback);
		}
		
		void AddSceneUnloadCallback(EnvironmentScene newScene, Action callback)
		{
			if (callback == null)
			{
				Debug.LogError($"Can't add a NULL callback{newScene.Name}", newScene);
				return;
			}

			List<Action> actions;
			if (!onSceneUnloadCallbacks.TryGetValue(newScene, out actions))
			{
				actions = new List<Action>();
				onSceneUnloadCallbacks[newScene] = actions;
			}
			actions.Add(callback);
		}

		void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
		{
			EnvironmentScene environmentScene = EnvironmentScenes.FindEnvironmentScene(scene);
			if (environmentScene == null)
			{
				return;
			}

			// Read before the one-frame wait, because the queued callbacks below clear
			// switchingToEnvironmentScene before EndLoading is decided.
			bool isDesiredEnvironmentScene = environmentScene == switchingToEnvironmentScene;

			// wait one frame before dispatching scene loaded event
			Routine.WaitForNumberOfFrames(1, () =>
			{
				Debug.Log($"Loaded environment scene: {scene.name}");

				// Any loaded environment scene becomes current here, including ones loaded outside
				// a switch.
				currentEnvironmentScene = environmentScene;
				currentEnvironmentScene.DispatchOnLoadedEvent();

				onAfterSceneSwitchEvent.Dispatch();
				
				// report service ready when loading of initial scene is complete
				if (initialEnvironmentScene != null && environmentScene == initialEnvironmentScene && !IsServiceReady)
				{
					// ReportReady itself also requires completedStartSequence.
					ReportReady();
				}

				if (onSceneLoadCallbacks.TryGetValue(environmentScene, out List<Action> actions))
				{
					for(int i = 0; i < actions.Count; i++)
					{
						actions[i]();
					}

					actions.Clear();
				}
				
				if (isDesiredEnvironmentScene)
				{
					EndLoading();
				}
			});
		}
		
		void OnSceneUnloaded(Scene scene)
		{
			// Logs every unloaded scene, including scenes that are not environment scenes, before
			// the registry lookup.
			Debug.Log($"Unloaded environment scene: {scene.name}");
			EnvironmentScene newScene = EnvironmentScenes.FindEnvironmentScene(scene);
			if (newScene == null)
			{
				return;
			}

			// check for duplicate scenes that have the same name
			if (newScene.ScenePath == scene.path)
			{
				newScene.DispatchOnUnloadedEvent();
			}

			// Unload callbacks, such as the one ReloadEnvironment queues, run after the scene's
			// own unloaded event and are then cleared.
			if (onSceneUnloadCallbacks.TryGetValue(newScene, out List<Action> actions))
			{
				for(int i = 0; i < actions.Count; i++)
				{
					actions[i]();
				}

				actions.Clear();
			}
		}
		
		#region IAsyncService
		
		public bool IsServiceReady { get; private set; }

		/// <summary>
		/// Does nothing before the start sequence finishes or once already ready. Otherwise it
		/// reports to both the service locator and the initializer, exactly once.
		/// </summary>
		void ReportReady()
		{
			if (!completedStartSequence)
			{
				return;
			}
			
			if (IsServiceReady)
			{
				return;
			}

			IsServiceReady = true;
			ServiceLocator.Instance.ReportInstanceReady<EnvironmentService>(this);
			Initializer.ReportSystemReady(this);
		}
		#endregion

		void BeginLoading()
		{
			GameState.LoadingEnvironment.Activate(this);
		}
		
		void EndLoading()
		{
			GameState.LoadingEnvironment.Deactivate(this);
		}
		
		/// <summary>
		/// The scene is captured first because UnloadScene clears currentEnvironmentScene. Once
		/// current is null, the later SwitchEnvironment passes the same-scene check and loads the
		/// scene again.
		/// </summary>
		public void ReloadEnvironment()
		{
			EnvironmentScene scene = currentEnvironmentScene;

			UnloadScene(currentEnvironmentScene, () =>
			{
				SwitchEnvironment(scene);
			});
		}
		
		/// <summary>
		/// Unloads without loading a replacement and without entering the loading game state. Does
		/// nothing when no scene is current.
		/// </summary>
		public void UnloadEnvironment()
		{
			if (currentEnvironmentScene == null)
			{
				return;
			}
			
			UnloadScene(currentEnvironmentScene);
		}
	}
	
	/// <summary>
	/// Serializable pair of a scene object reference and its path string.
	/// </summary>
	[Serializable]
	public class SceneReference
	{
		[SerializeField]
		UnityEngine.Object sceneObject;

		[SerializeField]
		string scenePath;
	}
}
