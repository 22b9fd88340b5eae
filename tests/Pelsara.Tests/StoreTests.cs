/*
 * Tests the store's purchase paths using UnityPurchasing's test hooks. StartStore starts a new
 * player, adds analytics, an alert window wired with its texts and buttons, and the StoreService.
 * It then runs one frame and requires the store to be available. The tests check that declined and
 * unsigned purchases grant nothing, and that owning the starter pack ends its offer and counts as
 * the coin doubler. They also check that granting a validated purchase adds coins, diamonds, food
 * and the bundle's costume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Player;
using Pelsara.MTF.Store;
using Pelsara.MTF.UI.Alert;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static TestGame;

public class StoreTests
{
    static (StoreService, PlayerData) StartStore()
    {
        TestGame.Start();
        PlayerData player = PlayerData.Instance;
        new GameObject("Analytics").AddComponent<AnalyticsService>();

        var alertObject = new GameObject("Alert");
        var alert = alertObject.AddComponent<AlertWindowIconButtons>();
        foreach (var field in new[] { "titleText", "messageText" })
            Set(alert, field, new GameObject(field).AddComponent<StyledText>());
        foreach (var field in new[] { "waitingIcon", "okButton", "yesButton", "noButton" })
            Set(alert, field, new GameObject(field));
        // OnWindowInitialized is called directly with the alert's Window, and only after all its
        // text and button fields are set.
        alert.OnWindowInitialized(alertObject.AddComponent<Window>());

        var store = new GameObject("Store").AddComponent<StoreService>();
        Engine.RunFrame();
        Assert.True(store.IsAvailable);
        return (store, player);
    }

    [Fact]
    public void UnpaidAndUnverifiedPurchasesEndRefusedAndGrantNothing()
    {
        var (store, player) = StartStore();
        CurrencyStoreItem pack = StoreItem.DiamondsPack20;
        int diamonds = player.Currencies[pack.CurrencyID].Value;
        var failures = new List<PurchaseFailureReason>();
        bool granted = false;

        // This purchase comes before any product is marked paid, so the store answers
        // PaymentDeclined. Failure reasons are collected in call order and compared as one
        // sequence below.
        pack.Purchase(() => granted = true, failures.Add);
        // Even a purchase the store answers as paid carries an unsigned receipt, which the validator refuses.
        UnityPurchasing.SetPaidForTest(pack.ProductID);
        pack.Purchase(() => granted = true, failures.Add);
        UnityPurchasing.SetPaidForTest(StoreItem.MySubscriptionForever.ProductID);
        StoreItem.MySubscriptionForever.Purchase(() => granted = true, failures.Add);

        Assert.Equal(new[] { PurchaseFailureReason.PaymentDeclined, PurchaseFailureReason.SignatureInvalid, PurchaseFailureReason.SignatureInvalid }, failures);
        Assert.False(granted);
        Assert.Equal(diamonds, player.Currencies[pack.CurrencyID].Value);
        Assert.False(StoreItem.MySubscriptionForever.Subscribed);
        Assert.False(player.HasPaidOffAds);
        Assert.False(store.IsPurchasing);

        // Starting at Failed means the assertion only passes if the callback ran and reported
        // NothingToRestore.
        var restored = RestorePurchasesResult.Failed;
        store.RestorePurchases((result, count) => restored = result);
        Assert.Equal(RestorePurchasesResult.NothingToRestore, restored);
    }

    [Fact]
    public void OwningTheStarterPackCountsAsTheCoinDoublerAndEndsTheOffer()
    {
        var (_, player) = StartStore();
        // Sets the offer's first show time, which the check below needs before the offer counts as
        // showable.
        player.SetStarterPackFirstShowDateTime();
        Assert.True(StarterPackStoreItem.CanShowStarterPackStoreItem());
        Assert.False(StoreItem.CoinDoubler.IsOwned);

        player.SetProductPurchased(StoreItem.StarterPack.ProductID);
        Assert.True(StoreItem.CoinDoubler.IsOwned);
        Assert.False(StarterPackStoreItem.CanShowStarterPackStoreItem());
        Assert.Equal(TimeSpan.Zero, StarterPackStoreItem.GetStarterPackAvailableTime());
    }

    [Fact]
    public void PaidPacksGrantTheirCoinsDiamondsFoodAndCostume()
    {
        var (_, player) = StartStore();
        int coins = player.Currencies[CurrencyID.Coins].Value, diamonds = player.Currencies[CurrencyID.Diamonds].Value;
        // Food is compared as the total owned count over all items, so any item the pack adds
        // raises it.
        int food = FoodItem.Values.Sum(item => item.OwnedCount);

        // The stand-in store's receipts are unsigned and the validator refuses them, so the test pays itself: the
        // store's grant of a validated purchase.
        StoreItem.StarterPack.OnPurchaseSuccessful();
        Assert.True(player.Currencies[CurrencyID.Coins].Value > coins);
        Assert.True(player.Currencies[CurrencyID.Diamonds].Value > diamonds);
        Assert.True(FoodItem.Values.Sum(item => item.OwnedCount) > food);

        coins = player.Currencies[CurrencyID.Coins].Value;
        StoreItem.Christmas2018Bundle.OnPurchaseSuccessful();
        Assert.True(player.Currencies[CurrencyID.Coins].Value > coins);
        // The costume is reached through ICostumeFromStoreItem, and the bundle's grant must have
        // made it owned.
        Assert.True(((ICostumeFromStoreItem)StoreItem.Christmas2018Bundle).CostumeItem.IsOwned);
    }
}
