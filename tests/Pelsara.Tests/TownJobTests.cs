/*
 * Tests the town's daily gift and the Christmas tree event. The gift tests start a new player and
 * report the environment, asset bundle and scene loader services ready so GiftsService can run.
 * The second gift test also builds the town and gift windows and a present prefab, then taps the
 * present and its collect button through a whole sequence. The tree tests answer the game's time
 * request from a UDP server on the loopback address (ServeTime) and force a new time check by
 * reflection (CheckTime), so the event's date rules are checked against chosen times.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.AssetBundles;
using Pelsara.MTF.Audio;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Environments;
using Pelsara.MTF.Environments.Buttons;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Gifts;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.Gameplay.Tamatown.Christmas2018;
using Pelsara.MTF.Initialization.Scenes;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Gifts;
using Pelsara.MTF.UI.Tamatown;
using Pelsara.MTF.UI.WindowManager;
using Pelsara.MTF.Timelines;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TownJobTests
{
    /// <summary>
    /// Binding flags for the tree's private timeValid field and CheckTime method, which CheckTime
    /// below reaches by reflection.
    /// </summary>
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    /// A first run starts the gift timer; the present is there once the timer completes.
    [Fact]
    public void DailyGift_BecomesAvailableWhenItsTimerCompletes()
    {
        TestGame.Start();
        GiftsService gifts = new GameObject("Gifts").AddComponent<GiftsService>();
        // The town's environment is up (its asset bundles and scene loader are there).
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Environment").AddComponent<EnvironmentService>());
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Bundles").AddComponent<AssetBundleService>());
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Scenes").AddComponent<SceneLoader>());
        // Gives the gift service up to ten frames to create the first timer; the assert after
        // fails if it never does.
        for (int i = 0; i < 10 && PlayerData.Instance.GiftTimer == null; i++)
            Engine.RunFrame();

        Assert.NotNull(PlayerData.Instance.GiftTimer);
        Assert.False(gifts.GiftAvailable);
        // The remaining time must lie in the last minute below 4 × 3600 = 14400 s, allowing up to
        // 60 s spent before this read.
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
        // Picks a named pet that is not the one at home: Omututchi when home is Futabatchi,
        // otherwise Futabatchi. Unlocking it if needed ensures an unlocked pet other than home
        // exists to give the gift.
        TamagotchiID friend = home == TamagotchiID.Futabatchi ? TamagotchiID.Omututchi : TamagotchiID.Futabatchi;
        if (PlayerData.Instance.IsLocked(friend))
            PlayerData.Instance.UnlockTamagotchi(friend);
        TamagotchiID giver = gifts.GiftingTamagotchiID;
        Assert.NotNull(giver);
        Assert.NotEqual(home, giver);
        Assert.NotEqual(TamagotchiID.Egg, giver);
        Assert.False(PlayerData.Instance.IsLocked(giver));
        // A second read must return the same object, so the giver stays fixed rather than being
        // drawn on each read.
        Assert.Same(giver, gifts.GiftingTamagotchiID);
    }

    /// A present waited for 1.25 gift intervals pays the first bracket after the tap and collect; the timer restarts.
    [Fact]
    public void DailyGift_TappedPresentPaysItsBracketAndRestartsTheTimer()
    {
        TestGame.Start();
        GiftsService gifts = new GameObject("Gifts").AddComponent<GiftsService>();
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Environment").AddComponent<EnvironmentService>());
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Bundles").AddComponent<AssetBundleService>());
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Scenes").AddComponent<SceneLoader>());
        new GameObject("Onboarding").AddComponent<OnboardingService>();
        new GameObject("Analytics").AddComponent<AnalyticsService>();
        var audio = new GameObject("Audio");
        // The audio manager is set up while inactive so it starts with a mixer. The canvas
        // likewise stays inactive until both windows and the WindowManager are added.
        audio.SetActive(false);
        TestGame.Set(audio.AddComponent<TamagotchiAudioManager>(), "audioMixer", new AudioMixer());
        audio.SetActive(true);
        // The town window and the gift window, as their prefabs hold them.
        var canvas = new GameObject("UI", typeof(Canvas));
        canvas.SetActive(false);
        var town = new GameObject("Tamatown", typeof(RectTransform));
        town.transform.SetParent(canvas.transform, false);
        town.AddComponent<Window>().ID = WindowID.NavigationWindowIDs.Tamatown;
        CanvasGroup group = town.AddComponent<CanvasGroup>();
        TestGame.Set(town.AddComponent<TamatownWindow>(), "canvasGroup", group);
        var giftWindow = new GameObject("DailyGift", typeof(RectTransform));
        giftWindow.transform.SetParent(canvas.transform, false);
        giftWindow.AddComponent<Window>().ID = WindowID.DailyGift;
        var collectPrefab = new GameObject("CollectButton");
        // The collect button is an inactive template that the subprefab builds from. The window's
        // collectButton field holds the subprefab, and the test clicks the instance it made.
        collectPrefab.SetActive(false);
        // The window shows while the gift holds the sequence state, so its button takes clicks then.
        TestGame.Set(collectPrefab.AddComponent<GenericButton>(), "allowClickWhenSequenceIsQueued", true);
        var collect = new GameObject("Collect").AddComponent<GenericButtonSubprefab>();
        TestGame.Set(collect, "prefab", collectPrefab);
        var daily = giftWindow.AddComponent<DailyGiftWindow>();
        TestGame.Set(daily, "giverRawImage", new GameObject("Giver").AddComponent<RawImage>());
        TestGame.Set(daily, "giverNameText", new GameObject("Name").AddComponent<StyledText>());
        TestGame.Set(daily, "coinAmountText", new GameObject("Coins").AddComponent<StyledText>());
        TestGame.Set(daily, "collectButton", collect);
        canvas.AddComponent<WindowManager>();
        canvas.SetActive(true);
        // The present prefab, spawned on the giving pet in town.
        var present = new GameObject("Present");
        // Kept inactive as the prefab the service spawns from. Its three curves are plain 0-to-1
        // ease curves, so the opening animation has values to run on.
        present.SetActive(false);
        present.AddComponent<AudioPlayer>();
        GiftBoxBehaviour box = present.AddComponent<GiftBoxBehaviour>();
        TestGame.Set(box, "rotator", present.transform);
        TestGame.Set(box, "particle", new GameObject("Particle"));
        foreach (string curve in new[] { "shrinkCurve", "suspenseCurve", "explodeCurve" })
            TestGame.Set(box, curve, AnimationCurve.EaseInOut(0f, 0f, 1f, 1f));
        TestGame.Set(gifts, "presentPrefab", present);
        Assert.NotNull(ActiveTamagotchi.Instance);
        TestGame.RunUntil(() => ServiceLocator.Instance.IsServiceReady<ActiveTamagotchi>() && PlayerData.Instance.GiftTimer != null, 1f);
        TamagotchiID friend = ActiveTamagotchi.Instance.TamagotchiID == TamagotchiID.Futabatchi ? TamagotchiID.Omututchi : TamagotchiID.Futabatchi;
        if (PlayerData.Instance.IsLocked(friend))
            PlayerData.Instance.UnlockTamagotchi(friend);

        // Four hours between gifts (the shipped sheet), and five waited: 1.25 intervals.
        PlayerData.Instance.GiftTimer.SetRemainingTime(-3600f);
        // Spawns the present on a new Giver transform, then finds the spawned box in the scene so
        // its click handler can be called directly.
        gifts.SpawnVisual(new GameObject("Giver").transform);
        int coins = CurrencyID.Coins.PlayerAmount.Value;
        GiftBoxBehaviour spawned = UnityEngine.Object.FindObjectOfType<GiftBoxBehaviour>();
        ((IPointerClickHandler)spawned).OnPointerClick(new PointerEventData(null));
        Assert.True(GameState.InSequence.IsInState);
        Assert.False(group.interactable);

        TestGame.RunUntil(() => giftWindow.GetComponent<Window>().State == WindowState.Shown, 5f);
        Assert.False(gifts.GiftAvailable);
        // Collect is clicked on the instance the subprefab built, and frames run until the
        // sequence ends (at most 5 s). The 1.25-interval wait must then have paid exactly 10
        // coins, input must be back, the present hidden and a new four-hour timer running.
        collect.Instance.OnPointerClick(null);
        TestGame.RunUntil(() => !GameState.InSequence.IsInState, 5f);
        Assert.Equal(coins + 10, CurrencyID.Coins.PlayerAmount.Value);
        Assert.True(group.interactable);
        Assert.False(spawned.gameObject.activeSelf);
        Assert.InRange(gifts.NextGiftRemainingTime, 4 * 3600f - 60f, 4 * 3600f);
    }

    /// Asks the tree to check the time, with a time server on this machine answering the given time.
    static void CheckTime(ChristmasTree2018Controller tree, DateTime time)
    {
        // The reset and the check run inside ServeTime, so the request the check sends goes to the
        // local server.
        ServeTime(time, () =>
        {
            // A fresh check each time, as after a reload of the tree.
            typeof(ChristmasTree2018Controller).GetField("timeValid", Fields).SetValue(tree, false);
            typeof(ChristmasTree2018Controller).GetMethod("CheckTime", Fields).Invoke(tree, null);
        });
    }

    /// Does what asks for the time with a time server on this machine answering the given time once.
    static void ServeTime(DateTime time, Action ask)
    {
        // The configured port is kept and put back afterwards, so later time requests go to it
        // again.
        int port = ObtainInternetDateTime.TimeServerPort;
        // Binding to port 0 on loopback lets the system choose a free port, which is read back
        // from the bound socket and handed to ObtainInternetDateTime.
        using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        {
            ObtainInternetDateTime.TimeServerPort = ((IPEndPoint)server.Client.LocalEndPoint).Port;
            // A background task answers exactly one request, so ask can block on the test thread
            // while it waits for the reply.
            Task served = Task.Run(async () =>
            {
                UdpReceiveResult request = await server.ReceiveAsync();
                // A 48-byte reply whose bytes 40 to 43 hold the whole seconds since 1900 UTC, most
                // significant byte first. Shifts of 24, 16, 8 and 0 give that order: 0x01020304
                // seconds is written as 01 02 03 04.
                byte[] reply = new byte[48];
                reply[0] = 0x1C;
                ulong seconds = (ulong)((time - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / TimeSpan.TicksPerSecond);
                for (int i = 0; i < 4; i++)
                    reply[40 + i] = (byte)(seconds >> (24 - 8 * i));
                await server.SendAsync(reply, reply.Length, request.RemoteEndPoint);
            });
            ask();
            // Waits at most 5 s for the reply to be sent; Wait then returns false without
            // throwing, and the using block closes the socket.
            served.Wait(5000);
        }
        ObtainInternetDateTime.TimeServerPort = port;
    }

    /// One daily gift a calendar day by the server's date while the event runs; after the end date no gift.
    [Fact]
    public void ChristmasTree_GivesADailyGiftByDateUntilTheEndDate()
    {
        TestGame.Start();
        ChristmasTree2018Controller tree = new GameObject("Tree").AddComponent<ChristmasTree2018Controller>();
        DateTime now = new DateTime(2018, 12, 20, 10, 0, 0, DateTimeKind.Utc);

        // No gift has been opened yet, so the daily gift is due now, which shows as a negative
        // time to the next gift.
        CheckTime(tree, now);
        Assert.True(tree.IsEventOngoing);
        Assert.True(tree.TimeToNextGift(GiftTypes.Daily).Value < TimeSpan.Zero);

        tree.SetLastOpenedTime(now.AddHours(-2), GiftTypes.Daily);
        // The served time is 10:00 UTC and the last opening two hours before it on the same day.
        // The next gift therefore comes at midnight, 14 hours ahead, asserted with a six-minute
        // margin below.
        Assert.InRange(tree.TimeToNextGift(GiftTypes.Daily).Value.TotalHours, 13.9, 14.0);
        tree.SetLastOpenedTime(now.AddDays(-1), GiftTypes.Daily);
        Assert.True(tree.TimeToNextGift(GiftTypes.Daily).Value < TimeSpan.Zero);

        // At a time after the event's end the event is over, and TimeToNextGift gives null instead
        // of a time.
        CheckTime(tree, new DateTime(2019, 1, 7, 12, 0, 1, DateTimeKind.Utc));
        Assert.False(tree.IsEventOngoing);
        Assert.Null(tree.TimeToNextGift(GiftTypes.Daily));
    }

    /// A gift box prefab as the tree's prefabs hold it: the box under its sub prefab, its button and openable effect.
    static GameObject GiftBox<T>(GameObject prefabs) where T : ChristmasGift2018
    {
        var box = new GameObject(typeof(T).Name);
        box.transform.SetParent(prefabs.transform, false);
        var gift = box.AddComponent<T>();
        TestGame.Set(gift, "environmentButton", box.AddComponent<EnvironmentButton>());
        TestGame.Set(gift, "openableEffectPreFab", new GameObject("Openable"));
        var holder = new GameObject("Giftbox" + typeof(T).Name);
        holder.transform.SetParent(prefabs.transform, false);
        var subPrefab = holder.AddComponent<ChristmasGift2018SubPrefab>();
        TestGame.Set(subPrefab, "prefab", box);
        TestGame.Set(subPrefab, "giftboxAnimator", box.AddComponent<Animator>());
        return holder;
    }

    /// Opening the tree's window asks for the date behind the loading overlay; the day's gift can then be taken.
    [Fact]
    public void ChristmasTree_OpeningItsWindowAsksForTheDate()
    {
        TestGame.Start();
        var canvas = new GameObject("UI", typeof(Canvas));
        canvas.SetActive(false);
        var window = new GameObject("ChristmasTree2018", typeof(RectTransform));
        window.transform.SetParent(canvas.transform, false);
        window.AddComponent<Window>().ID = WindowID.ChristmasTree2018;
        canvas.AddComponent<WindowManager>();
        canvas.SetActive(true);
        var overlay = new GameObject("LoadingOverlay");
        TestGame.Set(overlay.AddComponent<LoadingOverlay>(), "canvasGroup", overlay.AddComponent<CanvasGroup>());
        // The tree with all its tree gifts opened: the daily and the subscriber box wait at their spots.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var host = new GameObject("Tree");
        host.SetActive(false);
        ChristmasTree2018Controller tree = host.AddComponent<ChristmasTree2018Controller>();
        TestGame.Set(tree, "giftSpots", new Transform[0]);
        var clubSpot = new GameObject("TamaClubGiftSpot");
        clubSpot.transform.SetParent(new GameObject("TamaClub").transform, false);
        TestGame.Set(tree, "tamaClubGiftSpot", clubSpot.transform);
        TestGame.Set(tree, "dailyGiftSpot", new GameObject("DailyGiftSpot").transform);
        TestGame.Set(tree, "giftboxDailyPrefab", GiftBox<ChristmasGift2018Daily>(prefabs));
        TestGame.Set(tree, "giftboxSubscriberPrefab", GiftBox<ChristmasGift2018Subscriber>(prefabs));
        foreach (string field in new[] { "environmentButton", "tamatownParticles", "treeLights" })
            TestGame.Set(tree, field, new GameObject(field));
        var treeButton = new GameObject("TreeGiftButton").AddComponent<EnvironmentButton>();
        TestGame.Set(tree, "treeGiftEnvironmentButton", treeButton.gameObject);
        var idle = new GameObject("Idle");
        idle.transform.SetParent(prefabs.transform, false);
        TestGame.Set(tree, "idleSequence", idle.AddComponent<SequenceController>());
        // The tree host is activated only after every field is set, so its Awake and OnEnable see
        // them all.
        host.SetActive(true);

        ServeTime(new DateTime(2018, 12, 20, 10, 0, 0, DateTimeKind.Utc), () =>
        {
            WindowID.ChristmasTree2018.Window.Open();
            // Opening the window inside ServeTime sends its date request to the local server.
            // Frames then run until the overlay has hidden and the window is shown, for at most 3
            // s.
            TestGame.RunUntil(() => !LoadingOverlay.Instance.IsShowing && WindowID.ChristmasTree2018.Window.State == WindowState.Shown, 3f);
        });
        Assert.True(tree.TimeToNextGift(GiftTypes.Daily).Value < TimeSpan.Zero);
        Assert.True(treeButton.IsActive);
    }
}
