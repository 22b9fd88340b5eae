// The tests' start of the game. The game's singletons (the player data, the pet), its service locator and the static
// shortcuts to assets are made once a process, as in the player; the assets stay the same objects, read again per test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF;
using Pelsara.MTF.AssetBundles;
using Pelsara.MTF.Environments;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Initialization.Scenes;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Player;
using UnityEngine;
using Xunit;

static class TestGame
{
    /// A new scene over the shipped data as at a start. What the scene before left waiting in the service locator for a
    /// service it never had (a window to open once a window service is ready, a service to start) goes with that scene.
    public static void Load()
    {
        ((IList)typeof(ServiceLocator).GetField("waiting", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ServiceLocator.Instance)).Clear();
        Engine.Reset();
        Engine.LoadAssets(Path.Combine(AppContext.BaseDirectory, "Assets"));
    }

    /// A first launch: a new scene, a ready save service on a new save file, and the player data holding a new
    /// player's profile. The player data is made once, so a later start reads a new profile into it through the
    /// game's own load path.
    public static SaveFileService Start()
    {
        Load();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "pelsara-" + Guid.NewGuid().ToString("N"));
        SaveFileService save = new GameObject("SaveFile").AddComponent<SaveFileService>();
        save.SetReady();
        if (ServiceLocator.Instance.IsServiceReady<PlayerData>())
        {
            save.SetObject("PlayerData", new PlayerData());
            // The game reads a profile once a process, so its lookup of unlocked pets is only ever added to.
            ((IDictionary)typeof(PlayerData).GetField("tamagotchiIdToUnlockedTamagotchi", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PlayerData.Instance)).Clear();
            PlayerData.Instance.Initialize();
        }
        Assert.NotNull(PlayerData.Instance);
        for (int i = 0; i < 10 && !ServiceLocator.Instance.IsServiceReady<PlayerData>(); i++)
            Engine.RunFrame();
        Assert.True(ServiceLocator.Instance.IsServiceReady<PlayerData>());
        return save;
    }

    /// The core scene's shipped part, as examples/Player puts it into the core scene beside its save service (a started
    /// player: its audio and gifts wait on the player data, made once a process), with the given other scripts of the
    /// scene (its scene loader opens no scene over it); its windows are given their content first, as their prefabs would.
    public static void CoreScene(Action<Window[]> content = null, params Type[] scripts)
    {
        Start();
        var core = new GameObject("Core");
        core.SetActive(false);
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("CoreScene"), core.transform);
        foreach (Type script in scripts)
        {
            var go = new GameObject(script.Name);
            go.transform.SetParent(core.transform, false);
            go.AddComponent(script);
        }
        SceneLoader loader = core.GetComponentInChildren<SceneLoader>(true);
        if (loader != null)
            Set(loader, "sceneNames", new List<string>());
        content?.Invoke(core.GetComponentsInChildren<Window>(true));
        core.SetActive(true);
        Engine.RunFrame();
    }

    /// The core scene's environment service, started: it loads the House, where the rooms' windows belong.
    public static EnvironmentService House()
    {
        var core = new GameObject("Core");
        core.SetActive(false);
        Set(core.AddComponent<SceneLoader>(), "sceneNames", new List<string>());
        core.AddComponent<AssetBundleService>();
        var service = core.AddComponent<EnvironmentService>();
        core.SetActive(true);
        RunUntil(() => service.IsServiceReady, 1f);
        return service;
    }

    /// Gives the pets their art in the plain costume, in place of the shipped list (art is blank: the test's prefabs).
    public static void SetPetArt(params (TamagotchiID pet, GameObject prefab)[] arts)
    {
        Type targetType = typeof(CostumeItem).GetNestedType("TargetData", BindingFlags.NonPublic);
        Array targets = Array.CreateInstance(targetType, arts.Length);
        for (int i = 0; i < arts.Length; i++)
            targets.SetValue(Set(Set(Activator.CreateInstance(targetType, true), "tamagotchi", arts[i].pet), "prefab", arts[i].prefab), i);
        Set(CostumeItem.None, "targetDatas", targets);
    }

    /// Sets a serialized field as the scene or prefab would.
    public static T Set<T>(T target, string field, object value)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(target, value);
                return target;
            }
        }
        throw new ArgumentException(field);
    }

    public static void RunUntil(Func<bool> done, float maxSeconds = 30f)
    {
        for (float t = 0f; t < maxSeconds && !done(); t += 1f / 60f)
            Engine.RunFrame();
        Assert.True(done(), "timed out");
    }

    public static void Run(float seconds)
    {
        for (float t = 0f; t < seconds; t += 1f / 60f)
            Engine.RunFrame();
    }
}
