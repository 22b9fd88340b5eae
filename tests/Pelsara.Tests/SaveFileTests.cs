/*
 * Tests SaveFileService, which keeps typed keys in PlayerPrefs.json under
 * Application.persistentDataPath and tells each ISaveListener before it writes. Pausing saves, a
 * restart in a folder holding only that file reads every type back, and SaveIfDirty writes only
 * after SetDirty. A SaveFileData snapshot restores its keys with their types. The last test
 * follows the cloud path through the service locator: a Google Play Games provider refuses while
 * signed out, then a stored save with more play time is offered, restored and kept current by
 * later saves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames;
using Pelsara.Framework.CloudSaving;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.GameActivities;
using Pelsara.MTF;
using Pelsara.MTF.GameActivities;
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

    static string NewFolder()
    {
        // A unique folder per call, so no test reads another test's save.
        string folder = Path.Combine(Path.GetTempPath(), "pelsara-save-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    static SaveFileService Start(string folder)
    {
        // The path is set before the service is created, so the service reads and writes in that
        // folder.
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
        // 2^40 = 1,099,511,627,776 is beyond int range, so reading it back unchanged shows the
        // long was not narrowed.
        save.SetLong("Big", 1L << 40);
        save.SetBool("Seen", true);
        save.SetDateTime("When", new DateTime(2018, 12, 24, 8, 0, 0));
        save.SetLocalInt("Device", 3);

        Engine.Pause(true);
        Assert.True(listener.Saves > 0);

        // A new device folder with only the saved file: everything is read from disk again.
        string restarted = NewFolder();
        // Only the saved file is copied, so the values below, the local int among them, can come
        // only from disk.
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

        // The first call finds nothing dirty. After SetDirty one save runs, and the third call is
        // clean again, for one save in all.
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

        // The snapshot goes through its JSON form, so each value must come back as the same int,
        // float or string.
        save.RestoreSaveFileData(SaveFileData.FromJsonString(cloud.ToJsonString()));

        Assert.Equal(40, save.GetInt("Coins", 0));
        Assert.Equal(0.25f, save.GetFloat("Volume", 0f));
        Assert.Equal("Kuchipatchi", save.GetString("Name", null));

        // A snapshot with a negative level is refused.
        var broken = new SaveFileData { LevelIndex = -1 };
        broken["Coins"] = 1;
        // The snapshot is refused outright: Coins keeps 40 rather than taking the broken
        // snapshot's 1.
        save.RestoreSaveFileData(broken);
        Assert.Equal(40, save.GetInt("Coins", 0));
    }

    [Fact]
    public void ACloudSaveWithMorePlayTimeIsOfferedAndRestoredOnceSignedIn()
    {
        SaveFileService save = TestGame.Start();
        save.SetInt("Coins", 5);
        var activities = new GameObject("GameActivities");
        activities.SetActive(false);
        // Activities are configured for Android with cloud saving while inactive; activating them
        // registers the ICloudSavingProvider fetched next.
        TestGame.Set(activities.AddComponent<TamagotchiGameActivitiesService>(), "configs",
            new[] { new GameActivitiesConfig { RuntimePlatform = RuntimePlatform.Android, EnableCloudSaving = true } });
        activities.SetActive(true);
        ICloudSavingProvider cloud = ServiceLocator.Instance.GetInstance<ICloudSavingProvider>();
        var cloudService = new GameObject("Cloud").AddComponent<TamagotchiCloudService>();
        bool offered = false, refused = false;
        cloudService.OnCloudSaveDataAvailableEvent += () => offered = true;
        cloudService.OnCloudSaveDataFailureEvent += () => refused = true;
        var results = new List<CloudOperationResult>();
        cloud.OnRetrieveDataEvent += results.Add;
        cloud.OnStoreDataEvent += results.Add;

        // No account signed in: the cloud is refused and the local save stays.
        cloudService.Initialize();
        Assert.True(refused);
        Assert.False(offered);
        Assert.Equal(new[] { CloudOperationResult.NotAuthenticated }, results);

        // Signed in, the saved game holds a save with more play time.
        PlayGamesPlatform.SetAuthenticatedForTest(true);
        // Five more hours of play than the local profile make this the save that gets offered.
        var cloudData = new SaveFileData { LevelIndex = 6, TotalPlayDuration = PlayerData.Instance.TotalPlayDuration + TimeSpan.FromHours(5) };
        cloudData["Coins"] = 900;
        // The first store is refused as an overwrite; after ToggleAllowDataOverwriting(true) the
        // second store succeeds.
        cloud.StoreData(cloudData.ToJsonString(), cloudData.TotalPlayDuration);
        cloud.ToggleAllowDataOverwriting(true);
        cloud.StoreData(cloudData.ToJsonString(), cloudData.TotalPlayDuration);
        cloudService.Initialize();
        Assert.True(offered);
        Assert.Equal(6, cloudService.CloudSaveFileData.LevelIndex);

        cloudService.Restore();
        Assert.False(cloudService.IsCloudSaveRestorable);
        Assert.Equal(900, save.GetInt("Coins", 0));

        // Once chosen, every save goes to the cloud.
        save.SetInt("Coins", 901);
        save.Save();
        cloud.RetrieveData();
        Assert.Equal(901, (int)SaveFileData.FromJsonString(cloud.CachedData)["Coins"]);
        // One result per cloud operation, in order: the signed-out retrieve, the refused store,
        // then four successes.
        Assert.Equal(new[] { CloudOperationResult.NotAuthenticated, CloudOperationResult.NotAllowedToOverwrite, CloudOperationResult.Success,
            CloudOperationResult.Success, CloudOperationResult.Success, CloudOperationResult.Success }, results);
        // The sign-in flag and the provider are global, so they are reset for later tests.
        PlayGamesPlatform.SetAuthenticatedForTest(false);
        ServiceLocator.Instance.Remove<ICloudSavingProvider>();
    }
}
