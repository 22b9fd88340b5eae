/*
 * Runs one player profile through coins, levels, food, pet unlocks and settings, then saves it and
 * reads it back. TestGame.Start returns the save service, and PlayerData.Instance is the profile
 * that each step changes. Later checks therefore see the results of earlier ones, and the save at
 * the end must hold the level, coins and unlock made before it.
 */
using Pelsara.MTF;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void ProfilePaysLevelsUpKeepsItemsPetsAndSettingsAndIsSaved()
    {
        SaveFileService save = TestGame.Start();
        PlayerData player = PlayerData.Instance;

        var coins = player.Currencies[CurrencyID.Coins];
        coins.Add(50);
        int held = coins.Value;
        Assert.True(player.Currencies.Pay(Price.Currency(CurrencyID.Coins, 20)));
        // held is the balance before the first payment, so after paying 20 this payment of held is
        // refused and the balance stays put: with 50 held, 30 remain.
        Assert.False(player.Currencies.Pay(Price.Currency(CurrencyID.Coins, held)));
        Assert.Equal(held - 20, coins.Value);

        // Surplus XP carries into the next level.
        int level = player.LevelIndex;
        float required = PlayerLevelSheet.Instance[level + 1].XPRequired;
        // Progress is a fraction of the next level's requirement. With 100 required and progress
        // 0.2, 20 XP are held; adding 130 gives 150, and the level-up leaves 50, read against the
        // following requirement, such as 50 / 200 = 0.25.
        float surplus = player.LevelXPProgress * required + 30;
        player.AddXP(required + 30);
        Assert.True(player.IsReadyToLevel);
        player.LevelUp();
        Assert.Equal(level + 1, player.LevelIndex);
        Assert.Equal(surplus / PlayerLevelSheet.Instance[level + 2].XPRequired, player.LevelXPProgress, 4);

        FoodItem apple = FoodItem.Apple;
        int apples = apple.OwnedCount;
        apple.ItemInInventory.Add(2);
        Assert.Equal(apples + 2, apple.OwnedCount);

        TamagotchiID mametchi = TamagotchiID.Mametchi;
        player.UnlockTamagotchi(mametchi);
        Assert.False(player.IsLocked(mametchi));

        int musicChanges = 0;
        PlayerData.Settings.EnableMusic.OnUpdatedEvent += () => musicChanges++;
        PlayerData.Settings.EnableMusic.Set(false);
        // Setting the same value again raises no update, so the counter stays at one.
        PlayerData.Settings.EnableMusic.Set(false);
        Assert.Equal(1, musicChanges);

        save.Save();
        // A fresh PlayerData filled from the "PlayerData" key shows what the save wrote, apart
        // from the live instance.
        var loaded = new PlayerData();
        save.GetObject("PlayerData", ref loaded);
        Assert.Equal(player.LevelIndex, loaded.LevelIndex);
        Assert.Equal(coins.Value, loaded.Currencies[CurrencyID.Coins].Value);
        Assert.False(loaded.IsLocked(mametchi));

        SaveFileData snapshot = save.GetSaveFileData();
        Assert.Equal(player.LevelIndex, snapshot.LevelIndex);
        Assert.Equal(coins.Value, snapshot.CoinCount);
    }
}
