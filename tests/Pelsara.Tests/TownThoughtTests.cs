using System.Collections;
using System.Reflection;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.Framework.UserInterface.Utilities;
using Pelsara.MTF.AssetBundles;
using Pelsara.MTF.Audio;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Camera.Interaction;
using Pelsara.MTF.Camera.Memories;
using Pelsara.MTF.CareerPaths;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Environments;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Gameplay.Locations.Camera;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Gameplay.Tamatown;
using Pelsara.MTF.Initialization.Scenes;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Memories;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Timelines;
using Pelsara.MTF.UI.CareerProgress;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Memories;
using Pelsara.MTF.UI.Onboarding;
using Pelsara.MTF.UI.Rewards;
using Pelsara.MTF.UI.Tamatown;
using Pelsara.MTF.UI.WindowManager;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;
using Services = Pelsara.Framework.Services.Services;
using static TestGame;

public class TownThoughtTests
{
    /// After a first launch: past the mandatory tutorials, with Mametchi at home and the given windows under one canvas.
    static void Boot(System.Action<Window> prepare, params WindowID[] windows) => Boot<WindowManager>(prepare, windows);

    static void Boot<TManager>(System.Action<Window> prepare, params WindowID[] windows) where TManager : WindowManager
    {
        Services.SaveFileService.SetBool("TutorialID/Played/" + TutorialID.LastMandatoryTutorial.EnumItemGuid, true);
        GameObject root = new GameObject("UI", typeof(Canvas));
        root.SetActive(false);
        foreach (WindowID id in windows)
        {
            GameObject go = new GameObject(id.Name);
            go.transform.SetParent(root.transform, false);
            Window window = go.AddComponent<Window>();
            Set(window, "id", id);
            foreach (WindowLayer layer in WindowLayer.Values)
                if (layer.Name == (id == WindowID.ThinkingBubbleOverlay ? "Overlay" : "Default")) Set(window, "layer", layer);
            prepare(window);
        }
        root.AddComponent<TManager>();
        root.SetActive(true);
        new GameObject("Onboarding").AddComponent<OnboardingService>();
        Assert.NotNull(ActiveTamagotchi.Instance);
        RunUntil(() => ServiceLocator.Instance.IsServiceReady<ActiveTamagotchi>(), 1f);
        if (ActiveTamagotchi.Instance.TamagotchiID != TamagotchiID.Mametchi)
            ActiveTamagotchi.Instance.SetNewTamagotchi(TamagotchiID.Mametchi);
    }

    /// In town the pet thinks of its unplaced town item after the sheet's delay; leaving town ends the thoughts.
    [Fact]
    public void InTownThePetThinksOfTheItemOfItsTownMomentUntilTheTownCloses()
    {
        RawImageOrImage picture = null;
        TestGame.Start();
        Boot(window =>
        {
            if (window.ID == WindowID.NavigationWindowIDs.Tamatown)
            {
                Set(window.gameObject.AddComponent<TamatownWindow>(), "canvasGroup", window.gameObject.AddComponent<CanvasGroup>());
                // Its drag area pans the town's camera way.
                Set(window.GetComponent<TamatownWindow>(), "dragCameraController", new GameObject("Drag").AddComponent<DragCameraController>());
                new GameObject("Locator").AddComponent<LocatorService>().RegisterLocation(CameraID.TownCameraIDs.OutsideHouse, new GameObject("TownCameras", typeof(CameraPositionGroup)).AddComponent<CameraPositionComponent>());
                // The town screen starts and stops the thoughts through its show and hide events.
                var thoughts = new GameObject("Thoughts").AddComponent<TamatownThoughtsService>();
                UnityEvent show = new UnityEvent(), hide = new UnityEvent();
                show.AddListener(thoughts.ShowThoughts);
                hide.AddListener(thoughts.HideThoughts);
                Set(Set(window.gameObject.AddComponent<UnityEventWidget>(), "onShow", show), "onHide", hide);
                return;
            }
            ThinkingBubbleOverlay bubble = window.gameObject.AddComponent<ThinkingBubbleOverlay>();
            Set(bubble, "bubbles", new Image[0]);
            picture = window.gameObject.AddComponent<RawImageOrImage>();
            Set(picture, "image", new GameObject("Sprite").AddComponent<Image>());
            Set(picture, "rawImage", new GameObject("Texture").AddComponent<RawImage>());
            Set(bubble, "image", picture);
            Set(bubble, "thinkingButton", new GameObject("ThoughtButton").AddComponent<Button>());
            Set(bubble, "animation", window.gameObject.AddComponent<UnityEngine.Animation>());
        }, WindowID.NavigationWindowIDs.Tamatown, WindowID.ThinkingBubbleOverlay);
        // The town holds its pets and moments; the football field shows its icon.
        GameObject town = new GameObject("Town");
        Set(Set(town.AddComponent<TamatownTamagotchiService>(), "idleVisualsTransform", town.transform), "walkingVisualsTransform", town.transform);
        town.AddComponent<TamatownMemorableMomentService>();
        Sprite icon = new Sprite { name = "FootballFieldIcon" };
        Set(Set(TownItem.FootballField, "icon", icon), "guiTexture", null);

        // Mametchi's moment needs the field, which unlocks a level ahead: it is what Mametchi thinks of.
        Window bubbleWindow = WindowID.ThinkingBubbleOverlay.Window;
        WindowID.NavigationWindowIDs.Tamatown.Window.Open();
        Run(4f);
        Assert.NotEqual(WindowState.Shown, bubbleWindow.State);
        RunUntil(() => bubbleWindow.State == WindowState.Shown, 3f);
        Assert.Same(icon, picture.TextureOrSprite.sprite);

        WindowID.NavigationWindowIDs.Tamatown.Window.Close();
        Run(1f);
        Assert.NotEqual(WindowState.Shown, bubbleWindow.State);
        Run(30f);
        Assert.NotEqual(WindowState.Shown, bubbleWindow.State);
    }

    /// A ceremony timeline (of a second): binder 0 is the home pet's, three more take welcomers.
    static GameObject Sequence(Transform prefabs, DirectorWrapMode wrapMode, double seconds = 1d)
    {
        var go = new GameObject("Sequence" + wrapMode);
        go.transform.SetParent(prefabs, false);
        var director = go.AddComponent<PlayableDirector>();
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        timeline.fixedDuration = seconds;
        director.playableAsset = timeline;
        director.extrapolationMode = wrapMode;
        director.playOnAwake = false;
        go.AddComponent<TamagotchiWelcomeCeremonySequenceController>();
        for (int i = 0; i < 4; i++)
            go.AddComponent<TamagotchiInSequence>();
        return go;
    }

    /// After a first launch, past the mandatory tutorials with Mametchi at home: the core scene as the game holds it, with
    /// the town's services, the reward and photo windows' content, and the career photo spot and the ceremony as the
    /// town's scene holds them.
    static TamatownWelcomeCeremony Ceremony(out ParticleSystemController confettiController, System.Action<Window> prepare = null)
    {
        TestGame.CoreScene(windows =>
        {
            Services.SaveFileService.SetBool("TutorialID/Played/" + TutorialID.LastMandatoryTutorial.EnumItemGuid, true);
            foreach (Window window in windows)
            {
                if (window.ID == WindowID.TakePhoto)
                    Set(window.gameObject.AddComponent<TakePhotoWindow>(), "photoFrame", window.gameObject.AddComponent<RectTransform>());
                if (window.ID == WindowID.Reward)
                    ScreenTests.Fill(window.gameObject.AddComponent<RewardWindow>());
                prepare?.Invoke(window);
            }
        }, typeof(SceneLoader), typeof(AssetBundleService), typeof(EnvironmentService), typeof(OnboardingService), typeof(TakePhotoService), typeof(LocatorService));
        Assert.NotNull(ActiveTamagotchi.Instance);
        RunUntil(() => ServiceLocator.Instance.IsServiceReady<ActiveTamagotchi>(), 1f);
        if (ActiveTamagotchi.Instance.TamagotchiID != TamagotchiID.Mametchi)
            ActiveTamagotchi.Instance.SetNewTamagotchi(TamagotchiID.Mametchi);
        var photoSpot = new GameObject("CareerMoment01");
        photoSpot.SetActive(false);
        Set(Set(photoSpot.AddComponent<MemorableMomentLocation>(), "memorableMomentLocationID", LocationID.MemorableMomentLocationIDs.CareerMoment01), "camera", photoSpot.AddComponent<MemorableMomentCamera>());
        photoSpot.SetActive(true);

        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var host = new GameObject("WelcomeCeremony");
        host.SetActive(false);
        var ceremony = host.AddComponent<TamatownWelcomeCeremony>();
        var confetti = new GameObject("Confetti");
        confetti.transform.SetParent(host.transform, false);
        confetti.AddComponent<ParticleSystem>();
        confettiController = confetti.AddComponent<ParticleSystemController>();
        Set(ceremony, "confettiParticlesGO", confetti);
        Set(ceremony, "cameraPosition", new GameObject("CeremonyCamera").AddComponent<CameraPositionComponent>());
        Set(ceremony, "careerCeremonyIntroPrefab", Sequence(prefabs.transform, DirectorWrapMode.None));
        Set(ceremony, "careerCeremonyLoopingPrefab", Sequence(prefabs.transform, DirectorWrapMode.Loop));
        host.SetActive(true);
        // Mametchi is done with its pirate career.
        ((CareerPathData)Services.CareerPathService).Reset();
        Services.CareerPathService.StartCareerPath(CareerPath.MametchiPirate);
        return ceremony;
    }

    static void CollectReward() =>
        ((GenericButtonSubprefab)typeof(RewardWindow).GetField("collectButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(RewardWindow.Instance)).Instance.OnPointerClick(null);

    /// A pet sent to town is welcomed by other town pets, gets the send-off coins once, then its career photo; a
    /// later ceremony is welcomed afresh.
    [Fact]
    public void TheWelcomeCeremonyGathersOtherPetsPaysTheSendOffOnceAndEndsWithTheCareerPhoto()
    {
        var ceremony = Ceremony(out ParticleSystemController confettiController);
        // Kuchipatchi, unlocked before, lives in town (its art is a box).
        PlayerData.Instance.UnlockTamagotchi(TamagotchiID.Kuchipatchi);
        SetPetArt((TamagotchiID.Kuchipatchi, new GameObject("KuchipatchiArt", typeof(Animator), typeof(BoxCollider), typeof(TamagotchiBehaviour))));

        int coins = CurrencyID.Coins.PlayerAmount.Value;
        bool done = false;
        IEnumerator Play() { yield return ceremony.PlayEnumerator(); done = true; }
        Routine.Start(Play());
        RunUntil(() => WindowID.Reward.Window.State == WindowState.Shown, 5f);
        // Only Kuchipatchi welcomes: the egg and the pet being welcomed stay out.
        var binders = ceremony.GetComponentsInChildren<TamagotchiInSequence>();
        Assert.Equal(4, binders.Length);
        Assert.StartsWith("KuchipatchiArt", binders[1].BoundTamagotchiGO.name);
        Assert.Null(binders[2].BoundTamagotchiGO);
        Assert.True(confettiController.IsPlaying);
        CollectReward();
        Assert.Equal(coins + 50, CurrencyID.Coins.PlayerAmount.Value);
        Assert.True(Services.CareerPathService.HasReceivedCoinsReward);

        // The career photo follows; the ceremony ends once its flow closes.
        RunUntil(() => WindowID.TakePhoto.Window.State == WindowState.Shown, 5f);
        Assert.False(done);
        TakePhotoWindow.Instance.OnCloseButtonClicked();
        RunUntil(() => done, 2f);

        // A later ceremony, once this one is cleared, is welcomed by the same pet, once.
        ceremony.Clear();
        Routine.Start(ceremony.PlayEnumerator());
        Run(1.5f);
        binders = ceremony.GetComponentsInChildren<TamagotchiInSequence>();
        Assert.StartsWith("KuchipatchiArt", binders[1].BoundTamagotchiGO.name);
        Assert.Null(binders[2].BoundTamagotchiGO);
    }

    /// From the careers window of a completed career the player reaches the send-off in town. Its ceremony goes
    /// on under the window through both rewards and the career photo; leaving sends the pet to town and hatches the new
    /// egg at home, behind the loading overlay.
    [Fact]
    public void ACompletedCareersSendOffPaysBothRewardsUnderItsWindowAndLeavingItHatchesTheNewEggAtHome()
    {
        OpenWindowOnClick toCeremony = null;
        var ceremony = Ceremony(out ParticleSystemController confetti, window =>
        {
            if (window.ID == WindowID.TamatownCareerCeremony)
                window.gameObject.AddComponent<TamatownCareerCeremonyWindow>();
            if (window.ID != WindowID.Careers)
                return;
            // The completed career's button opens the ceremony.
            ScreenTests.Fill(window.gameObject.AddComponent<CareersWindow>());
            toCeremony = window.transform.Find("completedObject").gameObject.AddComponent<OpenWindowOnClick>();
            Set(toCeremony, "targetWindowId", WindowID.TamatownCareerCeremony);
        });
        ((CareerPathData)Services.CareerPathService).CheatCompletion();
        // A player of level three: the send-off pays coins and diamonds.
        PlayerData.Instance.LevelUp();
        PlayerData.Instance.LevelUp();
        int coins = CurrencyID.Coins.PlayerAmount.Value + PlayerLevelSheet.GetSendToTamatownCoinReward(PlayerData.Instance.LevelIndex);
        int diamonds = CurrencyID.Diamonds.PlayerAmount.Value + PlayerLevelSheet.GetSendToTamatownDiamondReward(PlayerData.Instance.LevelIndex);

        WindowID.Careers.Window.Open();
        RunUntil(() => WindowID.Careers.Window.State == WindowState.Shown, 1f);
        Assert.True(toCeremony.isActiveAndEnabled);
        toCeremony.OnPointerClick(null);
        RunUntil(() => !LoadingOverlay.Instance.IsShowing && WindowID.TamatownCareerCeremony.Window.State == WindowState.Shown, 5f);
        Assert.True(EnvironmentScene.Tamatown.IsActive);
        for (int reward = 0; reward < 2; reward++)
        {
            RunUntil(() => WindowID.Reward.Window.State == WindowState.Shown, 5f);
            Assert.Equal(WindowState.Shown, WindowID.TamatownCareerCeremony.Window.State);
            CollectReward();
        }
        Assert.Equal(coins, CurrencyID.Coins.PlayerAmount.Value);
        Assert.Equal(diamonds, CurrencyID.Diamonds.PlayerAmount.Value);
        RunUntil(() => WindowID.TakePhoto.Window.State == WindowState.Shown, 5f);
        TakePhotoWindow.Instance.OnCloseButtonClicked();
        Run(0.5f);
        Assert.Equal(WindowState.Shown, WindowID.TamatownCareerCeremony.Window.State);

        WindowID.TamatownCareerCeremony.Window.GetComponent<TamatownCareerCeremonyWindow>().Leave();
        RunUntil(() => !LoadingOverlay.Instance.IsShowing && WindowID.EggOpening.Window.State == WindowState.Shown, 5f);
        Assert.Equal(TamagotchiID.Egg, ActiveTamagotchi.Instance.TamagotchiID);
        Assert.True(EnvironmentScene.House.IsActive);
        Assert.NotEqual(WindowState.Shown, WindowID.TamatownCareerCeremony.Window.State);
        Assert.Empty(ceremony.GetComponentsInChildren<TamagotchiWelcomeCeremonySequenceController>());
    }

    /// Leaving the send-off during its intro clears the intro and still hatches the new egg; no reward follows.
    [Fact]
    public void LeavingTheSendOffDuringItsIntroClearsItAndStillHatchesTheNewEgg()
    {
        var ceremony = Ceremony(out ParticleSystemController confetti, window =>
        {
            if (window.ID == WindowID.TamatownCareerCeremony)
                window.gameObject.AddComponent<TamatownCareerCeremonyWindow>();
        });
        ((CareerPathData)Services.CareerPathService).CheatCompletion();
        // An intro that outlasts the loading overlay's fades.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        Set(ceremony, "careerCeremonyIntroPrefab", Sequence(prefabs.transform, DirectorWrapMode.None, 10d));
        int coins = CurrencyID.Coins.PlayerAmount.Value;
        WindowID.TamatownCareerCeremony.Window.Open();
        RunUntil(() => !LoadingOverlay.Instance.IsShowing && WindowID.TamatownCareerCeremony.Window.State == WindowState.Shown, 5f);
        Assert.NotEmpty(ceremony.GetComponentsInChildren<TamagotchiWelcomeCeremonySequenceController>());
        Assert.False(confetti.gameObject.activeSelf);

        WindowID.TamatownCareerCeremony.Window.GetComponent<TamatownCareerCeremonyWindow>().Leave();
        RunUntil(() => !LoadingOverlay.Instance.IsShowing && WindowID.EggOpening.Window.State == WindowState.Shown, 5f);
        Assert.NotEqual(WindowState.Shown, WindowID.TamatownCareerCeremony.Window.State);
        Assert.Empty(ceremony.GetComponentsInChildren<TamagotchiWelcomeCeremonySequenceController>());
        Run(5f);
        Assert.NotEqual(WindowState.Shown, WindowID.Reward.Window.State);
        Assert.Equal(coins, CurrencyID.Coins.PlayerAmount.Value);
    }
}
