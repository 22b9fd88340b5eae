// Runs once the player data and the save file join the normal build (they need the pet, the items and the
// rest of the game core): remove this #if then.
using System;
using System.IO;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.MTF;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// The player data is made once for the whole test run and may hold assets of an earlier test's load: each
    /// test's save file gets it as a listener and reads a new player's profile into it.
    /// </summary>
    internal static PlayerData ReadyPlayer(SaveFileService save)
    {
        save.SetReady();
        PlayerData player = PlayerData.Instance;
        for (int i = 0; i < 10 && !ServiceLocator.Instance.IsServiceReady<PlayerData>(); i++)
            Engine.RunFrame();
        Assert.True(ServiceLocator.Instance.IsServiceReady<PlayerData>());
        save.RemoveSaveListener(player);
        save.AddSaveListener(player);
        save.SetObject("PlayerData", new PlayerData());
        save.GetObject("PlayerData", ref player);
        return player;
    }

    /// <summary>
    /// Leaves the shared player data with a new profile and no assets, so nothing of the test keeps counting
    /// game events in later tests.
    /// </summary>
    internal static void ReleasePlayer(PlayerData player)
    {
        Engine.Reset();
        var save = new GameObject("SaveFile").AddComponent<SaveFileService>();
        save.SetObject("PlayerData", new PlayerData());
        save.GetObject("PlayerData", ref player);
        Engine.Reset();
    }

    /// <summary>
    /// The item of this test's asset load: the game's static shortcuts may still hold an earlier test's.
    /// </summary>
    static T Loaded<T>(T item) where T : EnumItem
    {
        foreach (var itemsEnum in EnumRegistry.Enums)
        {
            EnumItem loaded = itemsEnum.GetEnumItem(item.EnumItemGuid);
            if (!ReferenceEquals(loaded, null))
                return (T)loaded;
        }
        return null;
    }

    [Fact]
    public void ProfilePaysLevelsUpKeepsItemsPetsAndSettingsAndIsSaved()
    {
        Engine.Reset();
        Engine.LoadAssets(Path.Combine(AppContext.BaseDirectory, "Assets"));
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "pelsara-player-" + Guid.NewGuid().ToString("N"));
        var save = new GameObject("SaveFile").AddComponent<SaveFileService>();
        PlayerData player = ReadyPlayer(save);

        var coins = player.Currencies[Loaded(CurrencyID.Coins)];
        coins.Add(50);
        int held = coins.Value;
        Assert.True(player.Currencies.Pay(Price.Currency(CurrencyID.Coins, 20)));
        Assert.False(player.Currencies.Pay(Price.Currency(CurrencyID.Coins, held)));
        Assert.Equal(held - 20, coins.Value);

        // Surplus XP carries into the next level.
        int level = player.LevelIndex;
        float required = PlayerLevelSheet.Instance[level + 1].XPRequired;
        float surplus = player.LevelXPProgress * required + 30;
        player.AddXP(required + 30);
        Assert.True(player.IsReadyToLevel);
        player.LevelUp();
        Assert.Equal(level + 1, player.LevelIndex);
        Assert.Equal(surplus / PlayerLevelSheet.Instance[level + 2].XPRequired, player.LevelXPProgress, 4);

        FoodItem apple = Loaded(FoodItem.Apple);
        int apples = apple.OwnedCount;
        apple.ItemInInventory.Add(2);
        Assert.Equal(apples + 2, apple.OwnedCount);

        TamagotchiID mametchi = Loaded(TamagotchiID.Mametchi);
        player.UnlockTamagotchi(mametchi);
        Assert.False(player.IsLocked(mametchi));

        int musicChanges = 0;
        PlayerData.Settings.EnableMusic.OnUpdatedEvent += () => musicChanges++;
        PlayerData.Settings.EnableMusic.Set(false);
        PlayerData.Settings.EnableMusic.Set(false);
        Assert.Equal(1, musicChanges);

        save.Save();
        var loaded = new PlayerData();
        save.GetObject("PlayerData", ref loaded);
        Assert.Equal(player.LevelIndex, loaded.LevelIndex);
        Assert.Equal(coins.Value, loaded.Currencies[CurrencyID.Coins].Value);
        Assert.False(loaded.IsLocked(mametchi));

        SaveFileData snapshot = save.GetSaveFileData();
        Assert.Equal(player.LevelIndex, snapshot.LevelIndex);
        Assert.Equal(coins.Value, snapshot.CoinCount);
        ReleasePlayer(player);
    }
}
