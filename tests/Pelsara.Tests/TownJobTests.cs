using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.AssetBundles;
using Pelsara.MTF.Environments;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Gifts;
using Pelsara.MTF.Gameplay.Tamatown.Christmas2018;
using Pelsara.MTF.Initialization.Scenes;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using UnityEngine;
using Xunit;

public class TownJobTests
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    /// J32: a first run starts the gift timer; the present is there once the timer completes.
    [Fact]
    public void DailyGift_BecomesAvailableWhenItsTimerCompletes()
    {
        TestGame.Start();
        GiftsService gifts = new GameObject("Gifts").AddComponent<GiftsService>();
        // The town's environment is up (its asset bundles and scene loader are there).
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Environment").AddComponent<EnvironmentService>());
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Bundles").AddComponent<AssetBundleService>());
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Scenes").AddComponent<SceneLoader>());
        for (int i = 0; i < 10 && PlayerData.Instance.GiftTimer == null; i++)
            Engine.RunFrame();

        Assert.NotNull(PlayerData.Instance.GiftTimer);
        Assert.False(gifts.GiftAvailable);
        Assert.InRange(gifts.NextGiftRemainingTime, 4 * 3600f - 60f, 4 * 3600f);

        PlayerData.Instance.GiftTimer.SetRemainingTime(0f);
        Assert.True(gifts.GiftAvailable);
        Assert.True(gifts.NextGiftRemainingTime <= 0f);

        // The present comes from another unlocked pet than the one at home, the same one until it is given.
        new GameObject("Windows").AddComponent<WindowManager>();
        new GameObject("Onboarding").AddComponent<OnboardingService>();
        for (int i = 0; i < 10 && !ServiceLocator.Instance.IsServiceReady<ActiveTamagotchi>(); i++)
            Engine.RunFrame();
        TamagotchiID home = ActiveTamagotchi.Instance.TamagotchiID;
        TamagotchiID friend = home == TamagotchiID.Futabatchi ? TamagotchiID.Omututchi : TamagotchiID.Futabatchi;
        if (PlayerData.Instance.IsLocked(friend))
            PlayerData.Instance.UnlockTamagotchi(friend);
        TamagotchiID giver = gifts.GiftingTamagotchiID;
        Assert.NotNull(giver);
        Assert.NotEqual(home, giver);
        Assert.NotEqual(TamagotchiID.Egg, giver);
        Assert.False(PlayerData.Instance.IsLocked(giver));
        Assert.Same(giver, gifts.GiftingTamagotchiID);
    }

    /// Asks the tree to check the time, with a time server on this machine answering the given time.
    static void CheckTime(ChristmasTree2018Controller tree, DateTime time)
    {
        int port = ObtainInternetDateTime.TimeServerPort;
        using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        {
            ObtainInternetDateTime.TimeServerPort = ((IPEndPoint)server.Client.LocalEndPoint).Port;
            Task served = Task.Run(async () =>
            {
                UdpReceiveResult request = await server.ReceiveAsync();
                byte[] reply = new byte[48];
                reply[0] = 0x1C;
                ulong seconds = (ulong)((time - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / TimeSpan.TicksPerSecond);
                for (int i = 0; i < 4; i++)
                    reply[40 + i] = (byte)(seconds >> (24 - 8 * i));
                await server.SendAsync(reply, reply.Length, request.RemoteEndPoint);
            });
            // A fresh check each time, as after a reload of the tree.
            typeof(ChristmasTree2018Controller).GetField("timeValid", Fields).SetValue(tree, false);
            typeof(ChristmasTree2018Controller).GetMethod("CheckTime", Fields).Invoke(tree, null);
            served.Wait(5000);
        }
        ObtainInternetDateTime.TimeServerPort = port;
    }

    /// J33: one daily gift a calendar day by the server's date while the event runs; after the end date no gift.
    [Fact]
    public void ChristmasTree_GivesADailyGiftByDateUntilTheEndDate()
    {
        TestGame.Start();
        ChristmasTree2018Controller tree = new GameObject("Tree").AddComponent<ChristmasTree2018Controller>();
        DateTime now = new DateTime(2018, 12, 20, 10, 0, 0, DateTimeKind.Utc);

        CheckTime(tree, now);
        Assert.True(tree.IsEventOngoing);
        Assert.True(tree.TimeToNextGift(GiftTypes.Daily).Value < TimeSpan.Zero);

        tree.SetLastOpenedTime(now.AddHours(-2), GiftTypes.Daily);
        Assert.InRange(tree.TimeToNextGift(GiftTypes.Daily).Value.TotalHours, 13.9, 14.0);
        tree.SetLastOpenedTime(now.AddDays(-1), GiftTypes.Daily);
        Assert.True(tree.TimeToNextGift(GiftTypes.Daily).Value < TimeSpan.Zero);

        CheckTime(tree, new DateTime(2019, 1, 7, 12, 0, 1, DateTimeKind.Utc));
        Assert.False(tree.IsEventOngoing);
        Assert.Null(tree.TimeToNextGift(GiftTypes.Daily));
    }
}
