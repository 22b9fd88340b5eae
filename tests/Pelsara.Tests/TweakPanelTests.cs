/*
 * Tests the tweak panel against a class whose fields, property and methods carry tweak attributes,
 * and against a plain object given an action by hand. Each entry exposes fields to read and write,
 * a title and runnable actions that report what the panel should do next. Unregistering removes
 * the entry again.
 */
using System;
using System.Linq;
using Pelsara.Framework.TweakPanel;
using Xunit;

public class TweakPanelTests
{
    [TweakableClass(TweakCategories.CHEATS, TitleProperty = nameof(Title))]
    class Wallet
    {
        [TweakableField] int coins = 5;
        [TweakableField(TweakFlag.ReadOnly)] int level = 2;
        [TweakableField] public int Gems { get; private set; }
        string Title => "Wallet " + coins;

        [TweakAction(Caption = "Add coins")]
        void AddCoins(int amount = 10) { coins += amount; }

        [TweakAction(DoAfterAction = DoAfterAction.Close)]
        void Empty() { coins = 0; }
    }

    [Fact]
    public void RegisteredObjectShowsFieldsAndRunsActions()
    {
        var wallet = new Wallet();
        TweakPanel.RegisterTweakableObject(wallet);
        // Registering the same object twice still leaves one entry, as Assert.Single checks.
        TweakPanel.RegisterTweakableObject(wallet);
        var entry = Assert.Single(TweakPanel.GetCategory("Cheats"), o => o.Target == wallet);
        Assert.Equal("Wallet 5", entry.Title);

        var coins = entry.GetField("coins");
        coins.Value = 7;
        // The action runs with its default amount of 10, so 7 becomes 17. An action without
        // DoAfterAction set reports Refresh.
        Assert.Equal(DoAfterAction.Refresh, entry.GetAction("Add coins").Run());
        Assert.Equal(17, coins.Value);
        // Writing a ReadOnly field throws instead of changing it.
        Assert.Throws<InvalidOperationException>(() => entry.GetField("level").Value = 3);
        // Gems has a private setter, yet the panel can still set it.
        entry.GetField("Gems").Value = 4;
        Assert.Equal(4, wallet.Gems);
        Assert.Equal(DoAfterAction.Close, entry.GetAction("Empty").Run());
        Assert.Equal(0, coins.Value);

        TweakPanel.UnregisterTweakableObject(wallet);
        Assert.Null(TweakPanel.Find(wallet));
    }

    [Fact]
    public void AddedActionRegistersItsTarget()
    {
        var target = new object();
        var runs = 0;
        // The target has no TweakableClass attribute; adding an action registers it anyway, under
        // "General".
        TweakPanel.AddTweakAction(target, () => runs++, "Uncomplete");
        var entry = TweakPanel.Find(target);
        Assert.Equal("General", entry.Category);
        Assert.Equal(DoAfterAction.Refresh, entry.Actions.Single().Run());
        Assert.Equal(1, runs);
        Assert.False(TweakPanel.BuildHasTweakPanel);
        // Unregistering returns the static registry to how it was before the test.
        TweakPanel.UnregisterTweakableObject(target);
    }
}
