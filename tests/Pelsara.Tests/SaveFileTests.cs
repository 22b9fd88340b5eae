using System;
using System.IO;
using Pelsara.Framework.CloudSaving;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.MTF;
using Pelsara.MTF.Player;
using Pelsara.MTF.Player.Cloud;
using UnityEngine;
using Xunit;

public class SaveFileTests
{
    class Listener : ISaveListener
    {
        public int Saves;
        public void OnBeforeSave() { Saves++; }
    }

    class Cloud : ICloudSavingProvider
    {
        public string Stored;
        public event Action<CloudOperationResult> OnRetrieveDataEvent;
        public event Action<CloudOperationResult> OnStoreDataEvent;
        public string CachedData { get; set; }
        public void RetrieveData() { OnRetrieveDataEvent(CloudOperationResult.Success); }
        public void StoreData(string saveDataJson, TimeSpan totalPlayedTime) { Stored = saveDataJson; }
        public void ClearData() { CachedData = null; }
        public void ToggleAllowDataOverwriting(bool allowOverwrite) { }
    }

    static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "pelsara-save-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    static SaveFileService Start(string folder)
    {
        TestGame.Load();
        Application.persistentDataPath = folder;
        return new GameObject("SaveFile").AddComponent<SaveFileService>();
    }

    [Fact]
    public void TypedKeysAreSavedOnPauseAndReadAfterARestart()
    {
        string folder = NewFolder();
        SaveFileService save = Start(folder);
        var listener = new Listener();
        save.AddSaveListener(listener);
        save.SetInt("Coins", 12);
        save.SetFloat("Volume", 0.5f);
        save.SetLong("Big", 1L << 40);
        save.SetBool("Seen", true);
        save.SetDateTime("When", new DateTime(2018, 12, 24, 8, 0, 0));
        save.SetLocalInt("Device", 3);

        Engine.Pause(true);
        Assert.True(listener.Saves > 0);

        // A new device folder with only the saved file: everything is read from disk again.
        string restarted = NewFolder();
        File.Copy(Path.Combine(folder, "PlayerPrefs.json"), Path.Combine(restarted, "PlayerPrefs.json"));
        save = Start(restarted);
        Assert.Equal(12, save.GetInt("Coins", 0));
        Assert.Equal(0.5f, save.GetFloat("Volume", 0f));
        Assert.Equal(1L << 40, save.GetLong("Big", 0));
        Assert.True(save.GetBool("Seen", false));
        Assert.Equal(new DateTime(2018, 12, 24, 8, 0, 0), save.GetDateTime("When", DateTime.MinValue));
        Assert.Equal(3, save.GetLocalInt("Device", 0));
    }

    [Fact]
    public void SavesOnlyWhenDirty()
    {
        SaveFileService save = Start(NewFolder());
        var listener = new Listener();
        save.AddSaveListener(listener);

        save.SaveIfDirty();
        save.SetDirty();
        save.SaveIfDirty();
        save.SaveIfDirty();

        Assert.Equal(1, listener.Saves);
    }

    [Fact]
    public void ACloudSnapshotRestoresTrackedKeysWithTheirTypes()
    {
        SaveFileService save = Start(NewFolder());
        var cloud = new SaveFileData { LevelIndex = 4, TotalPlayDuration = TimeSpan.FromMinutes(90) };
        cloud["Coins"] = 40;
        cloud["Volume"] = 0.25f;
        cloud["Name"] = "Kuchipatchi";

        save.RestoreSaveFileData(SaveFileData.FromJsonString(cloud.ToJsonString()));

        Assert.Equal(40, save.GetInt("Coins", 0));
        Assert.Equal(0.25f, save.GetFloat("Volume", 0f));
        Assert.Equal("Kuchipatchi", save.GetString("Name", null));

        // A snapshot with a negative level is refused.
        var broken = new SaveFileData { LevelIndex = -1 };
        broken["Coins"] = 1;
        save.RestoreSaveFileData(broken);
        Assert.Equal(40, save.GetInt("Coins", 0));
    }

    [Fact]
    public void ACloudSaveWithMorePlayTimeIsOfferedAndRestored()
    {
        SaveFileService save = TestGame.Start();
        save.SetInt("Coins", 5);
        PlayerData player = PlayerData.Instance;

        var cloudData = new SaveFileData { LevelIndex = 6, TotalPlayDuration = player.TotalPlayDuration + TimeSpan.FromHours(5) };
        cloudData["Coins"] = 900;
        var cloud = new Cloud { CachedData = cloudData.ToJsonString() };
        ServiceLocator.Instance.RegisterInstance<ICloudSavingProvider>(cloud);
        var cloudService = new GameObject("Cloud").AddComponent<TamagotchiCloudService>();
        bool offered = false;
        cloudService.OnCloudSaveDataAvailableEvent += () => offered = true;

        cloudService.Initialize();
        Assert.True(offered);
        Assert.True(cloudService.IsCloudSaveRestorable);
        Assert.Equal(6, cloudService.CloudSaveFileData.LevelIndex);

        cloudService.Restore();
        Assert.False(cloudService.IsCloudSaveRestorable);
        Assert.Equal(900, save.GetInt("Coins", 0));

        // Once chosen, every save goes to the cloud.
        save.Save();
        Assert.Equal(900, (int)SaveFileData.FromJsonString(cloud.Stored)["Coins"]);
        ServiceLocator.Instance.Remove<ICloudSavingProvider>();
    }
}
