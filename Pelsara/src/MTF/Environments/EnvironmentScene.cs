/*
 * Describes one selectable environment scene as a registry entry: a serialized scene path, a
 * minigame flag, and per-scene loaded and unloaded events that the environment service fires
 * through the two Dispatch methods. The static properties resolve well-known entries lazily from
 * two registries looked up by fixed key strings. Each result is cached in a static field after the
 * first non-null lookup. No scene state is stored here: Scene asks the scene manager by path on
 * every read. That is how a subscriber added while the scene is loaded can be called at once.
 */
using System;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using Pelsara.MTF.Initialization.Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Pelsara.MTF.Environments
{
    /// <summary>
    /// Tweak panel entries for this class take their title from the private Title property.
    /// </summary>
    [TweakableClass("General", TitleProperty = "Title")]
    public class EnvironmentScene : EnumItem
    {
        /// <summary>
        /// Folder filter handed to the scene picker attribute below.
        /// </summary>
        private const string IN_FOLDER = "[MyTamagotchiForever]";
        
        /// <summary>
        /// Asset path of the scene. Loaded scenes are mapped back to entries by comparing this
        /// value with Scene.path, so it must equal the path the scene manager reports.
        /// </summary>
        [SerializeField]
        [SceneSelect(BuildScenes = false, InFolder = IN_FOLDER)]
        string scene;
        
        [SerializeField]
        bool isMinigame;
        
        /// <summary>
        /// Lazily filled caches for the static accessors below. A cache stays null, and the lookup
        /// is repeated on the next read, until the registry returns an entry.
        /// </summary>
        static EnvironmentScenes values;
        
        static EnvironmentScene tamatown;
        
        static EnvironmentScene house;
        
        static EnvironmentScene tamatownAR;

        static EnvironmentScene levelMap;

        /// <summary>
        /// Adding a handler while the scene is already loaded also calls it straight away, so late
        /// subscribers do not miss the current load. The handler stays subscribed and is called
        /// again on later dispatches.
        /// </summary>
        public event Action OnLoadedEvent
        {
            add
            {
                onLoadedEvent += value;
                if (Scene.isLoaded)
                {
                    value();
                }
            }
            remove
            {
                onLoadedEvent -= value;
            }
        }

        public event Action OnUnloadedEvent
        {
            add
            {
                onUnloadedEvent += value;
            }
            remove
            {
                onUnloadedEvent -= value;
            }
        }

        private Events.Event onLoadedEvent = new Events.Event();
        private Events.Event onUnloadedEvent = new Events.Event();

        public bool IsMinigame
        {
            get
            {
                return isMinigame;
            }
        }

        /// <summary>
        /// Looked up by path on every read rather than cached, so it reflects the current load
        /// state. For a scene that is not loaded, the scene manager returns an invalid Scene whose
        /// isLoaded is false.
        /// </summary>
        public Scene Scene
        {
            get
            {
                return SceneManager.GetSceneByPath(scene);
            }
        }

        private string Title
        {
            get
            {
                return $"EnvironmentScene: {Name}";
            }
        }
        
        public string ScenePath
        {
            get
            {
                return scene;
            }
        }

        /// <summary>
        /// True only when the environment service reports this exact entry as current. A scene that
        /// has just loaded reads false until the service adopts it one frame later.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return Services.EnvironmentService.CurrentEnvironmentScene == this;
            }
        }

        /// <summary>
        /// Tweak panel button that asks the service to switch to this scene and then closes the
        /// panel.
        /// </summary>
        [TweakAction(DoAfterAction = DoAfterAction.Close)]
        private void SwitchTo()
        {
            Services.EnvironmentService.SwitchEnvironment(this);
        }
        
        /// <summary>
        /// Called by the environment service one frame after this scene loads, right after the
        /// service makes it current.
        /// </summary>
        public void DispatchOnLoadedEvent()
        {
            onLoadedEvent.Dispatch();
        }
        
        /// <summary>
        /// Called by the environment service when the scene manager reports this scene unloaded.
        /// </summary>
        public void DispatchOnUnloadedEvent()
        {
            onUnloadedEvent.Dispatch();
        }

        public override void OnValidate()
        {
            base.OnValidate();
        }

        /// <summary>
        /// The result is cast directly, so a registry of another type stored under this key throws
        /// instead of returning null.
        /// </summary>
        public static EnvironmentScenes Values
        {
            get
            {
                if (values == null)
                {
                    values = (EnvironmentScenes)EnumRegistry.GetEnum("0bb6f6f99c2f26a44b827d2053fbd753");
                }
                return values;
            }
        }

        /// <summary>
        /// Each accessor checks Values first, so a missing registry yields null rather than an
        /// exception. The same pattern repeats for every fixed entry below.
        /// </summary>
        public static EnvironmentScene Tamatown
        {
            get
            {
                if (tamatown == null && Values != null)
                {
                    tamatown = (EnvironmentScene)Values.GetEnumItem("d552f4246e020ef4ab00baf05330da60");
                }
                return tamatown;
            }
        }
        
        public static EnvironmentScene House
        {
            get
            {
                if (house == null && Values != null)
                {
                    house = (EnvironmentScene)Values.GetEnumItem("fd2a542fba7bb13459fa7b0edb8483b7");
                }
                return house;
            }
        }
        
        public static EnvironmentScene TamatownAR
        {
            get
            {
                if (tamatownAR == null && Values != null)
                {
                    tamatownAR = (EnvironmentScene)Values.GetEnumItem("4f719d2501aaefc45a34e2b7bd27c9a8");
                }
                return tamatownAR;
            }
        }

        public static EnvironmentScene LevelMap
        {
            get
            {
                if (levelMap == null && Values != null)
                {
                    levelMap = (EnvironmentScene)Values.GetEnumItem("2131e6ac0a4d3b541ba8fd261824e9df");
                }
                return levelMap;
            }
        }

        /// <summary>
        /// A second registry, separate from the outer one, for minigame scenes. Its own values
        /// field hides the outer cache, so Values inside this class refers to the minigame
        /// registry.
        /// </summary>
        public static class Minigames
        {
            static EnvironmentScenes values;
        
            static EnvironmentScene matchThree;
            
            static EnvironmentScene planetHop;
            
            static EnvironmentScene pianoTiles;
            
            static EnvironmentScene basketball;

            static EnvironmentScene doodlePop;

            static EnvironmentScene stack;

            public static EnvironmentScenes Values
            {
                get
                {
                    if (values == null)
                    {
                        values = (EnvironmentScenes)EnumRegistry.GetEnum("5a3e01e1cff597d42bbdcf092d139039");
                    }
                    return values;
                }
            }

            public static EnvironmentScene MatchThree
            {
                get
                {
                    if (matchThree == null && Values != null)
                    {
                        matchThree = (EnvironmentScene)Values.GetEnumItem("cc9d2e5553cd0d84e9b31141be737630");
                    }
                    return matchThree;
                }
            }
            
            public static EnvironmentScene PlanetHop
            {
                get
                {
                    if (planetHop == null && Values != null)
                    {
                        planetHop = (EnvironmentScene)Values.GetEnumItem("fad6878d7bf06fc47a53f8a85a12d35f");
                    }
                    return planetHop;
                }
            }
            
            public static EnvironmentScene PianoTiles
            {
                get
                {
                    if (pianoTiles == null && Values != null)
                    {
                        pianoTiles = (EnvironmentScene)Values.GetEnumItem("bee8666aa1e5f2b4998bf2e88bab43a7");
                    }
                    return pianoTiles;
                }
            }
            
            public static EnvironmentScene Basketball
            {
                get
                {
                    if (basketball == null && Values != null)
                    {
                        basketball = (EnvironmentScene)Values.GetEnumItem("dc6383b672685324ba575f089203d37e");
                    }
                    return basketball;
                }
            }
            
            public static EnvironmentScene DoodlePop
            {
                get
                {
                    if (doodlePop == null && Values != null)
                    {
                        doodlePop = (EnvironmentScene)Values.GetEnumItem("20f3c5fe1e98c874f86c27777217b5e0");
                    }
                    return doodlePop;
                }
            }
            
            public static EnvironmentScene Stack
            {
                get
                {
                    if (stack == null && Values != null)
                    {
                        stack = (EnvironmentScene)Values.GetEnumItem("29838cda5e2558a48b373c26e960c50e");
                    }
                    return stack;
                }
            }
        }
    }
}
