/*
 * Checks that switching from the house to Tamatown raises the before-switch event, unloads one
 * scene and runs the completion callback. It then expects two scenes loaded: Tamatown and the
 * scene holding the environment service.
 */
using Pelsara.MTF.Environments;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EnvironmentTests
{
    [Fact]
    public void SwitchEnvironmentLoadsTheNewSceneOverTheCoreSceneAndUnloadsTheOld()
    {
        TestGame.Load();
        var service = TestGame.House();
        Assert.Same(EnvironmentScene.House, service.CurrentEnvironmentScene);

        bool switched = false, beforeSwitch = false;
        int unloads = 0;
        service.OnBeforeSceneSwitchEvent += () => beforeSwitch = true;
        service.OnBeforeSceneUnloadEvent += scene => unloads++;
        service.SwitchEnvironment(EnvironmentScene.Tamatown, () => switched = true);
        // Two frames are run before the checks; the switch is expected to have finished within
        // them.
        Engine.RunFrame();
        Engine.RunFrame();

        Assert.True(beforeSwitch && switched);
        Assert.Equal(1, unloads);
        Assert.Same(EnvironmentScene.Tamatown, service.CurrentEnvironmentScene);
        Assert.True(EnvironmentScene.Tamatown.Scene.isLoaded);
        Assert.False(EnvironmentScene.House.Scene.isLoaded);
        Assert.True(service.gameObject.scene.isLoaded);
        // Exactly two scenes remain: the service's own scene and Tamatown.
        Assert.Equal(2, SceneManager.sceneCount);
    }
}
