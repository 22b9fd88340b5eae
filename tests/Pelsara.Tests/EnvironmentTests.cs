using System.Collections.Generic;
using System.Reflection;
using Pelsara.MTF.AssetBundles;
using Pelsara.MTF.Environments;
using Pelsara.MTF.Initialization.Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EnvironmentTests
{
    [Fact]
    public void SwitchEnvironmentLoadsTheNewSceneOverTheCoreSceneAndUnloadsTheOld()
    {
        TestGame.Load();
        var core = new GameObject("Core");
        core.SetActive(false);
        typeof(SceneLoader).GetField("sceneNames", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(core.AddComponent<SceneLoader>(), new List<string>());
        core.AddComponent<AssetBundleService>();
        var service = core.AddComponent<EnvironmentService>();
        core.SetActive(true);
        for (int i = 0; i < 5; i++) Engine.RunFrame();
        Assert.Same(EnvironmentScene.House, service.CurrentEnvironmentScene);
        Assert.True(service.IsServiceReady);

        bool switched = false, beforeSwitch = false;
        int unloads = 0;
        service.OnBeforeSceneSwitchEvent += () => beforeSwitch = true;
        service.OnBeforeSceneUnloadEvent += scene => unloads++;
        service.SwitchEnvironment(EnvironmentScene.Tamatown, () => switched = true);
        Engine.RunFrame();
        Engine.RunFrame();

        Assert.True(beforeSwitch && switched);
        Assert.Equal(1, unloads);
        Assert.Same(EnvironmentScene.Tamatown, service.CurrentEnvironmentScene);
        Assert.True(EnvironmentScene.Tamatown.Scene.isLoaded);
        Assert.False(EnvironmentScene.House.Scene.isLoaded);
        Assert.True(core.scene.isLoaded);
        Assert.Equal(2, SceneManager.sceneCount);
    }
}
