// The tests' start of the game. As in the player, the shipped assets are loaded once a process and live on, and so do
// the game's singletons (the player data, the pet) and static shortcuts to assets; Engine.Reset only starts a new scene.
using System;
using System.IO;
using System.Reflection;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.MTF;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using UnityEngine;
using Xunit;

static class TestGame
{
    /// A new scene over the shipped data.
    public static void Load()
    {
        Engine.Reset();
        Engine.LoadAssets(Path.Combine(AppContext.BaseDirectory, "Assets"));
    }

    /// A first launch: a new scene, a ready save service on a new save file, and the player data holding a new
    /// player's profile. The player data is made once, so a later start reads a new profile into it through the
    /// game's own load path; tutorials forget the completion they cached from an earlier save.
    public static SaveFileService Start()
    {
        Load();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "pelsara-" + Guid.NewGuid().ToString("N"));
        SaveFileService save = new GameObject("SaveFile").AddComponent<SaveFileService>();
        save.SetReady();
        FieldInfo isComplete = typeof(TutorialID).GetField("isComplete", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (TutorialID tutorial in TutorialID.Values)
            isComplete.SetValue(tutorial, false);
        if (ServiceLocator.Instance.IsServiceReady<PlayerData>())
        {
            save.SetObject("PlayerData", new PlayerData());
            PlayerData.Instance.Initialize();
        }
        Assert.NotNull(PlayerData.Instance);
        for (int i = 0; i < 10 && !ServiceLocator.Instance.IsServiceReady<PlayerData>(); i++)
            Engine.RunFrame();
        Assert.True(ServiceLocator.Instance.IsServiceReady<PlayerData>());
        return save;
    }
}
