// Runs once the player data and the save file join the normal build (they need the pet, the items and the
// rest of the game core): remove this #if then.
#if PLAYER_IN_BUILD
using System;
using System.IO;
using Pelsara.Framework.Core.ServiceLocator;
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
    [Fact]
    public void ProfilePaysLevelsUpKeepsItemsPetsAndSettingsAndIsSaved()
    {
        Engine.Reset();
        Engine.LoadAssets(Path.Combine(AppContext.BaseDirectory, "Assets"));
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "pelsara-player-" + Guid.NewGuid().ToString("N"));
        var save = new GameObject("SaveFile").AddComponent<SaveFileService>();
        save.SetReady();
        PlayerData player = PlayerData.Instance;
        for (int i = 0; i < 10 && !ServiceLocator.Instance.IsServiceReady<PlayerData>(); i++)
            Engine.RunFrame();
        Assert.True(ServiceLocator.Instance.IsServiceReady<PlayerData>());

        var coins = player.Currencies[CurrencyID.Coins];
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

        int apples = FoodItem.Apple.OwnedCount;
        FoodItem.Apple.ItemInInventory.Add(2);
        Assert.Equal(apples + 2, FoodItem.Apple.OwnedCount);

        Assert.False(player.IsLocked(TamagotchiID.StarterTamagotchi));
        if (player.IsLocked(TamagotchiID.Mametchi))
            player.UnlockTamagotchi(TamagotchiID.Mametchi);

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
        Assert.False(loaded.IsLocked(TamagotchiID.Mametchi));

        SaveFileData snapshot = save.GetSaveFileData();
        Assert.Equal(player.LevelIndex, snapshot.LevelIndex);
        Assert.Equal(coins.Value, snapshot.CoinCount);
    }
}
#endif
