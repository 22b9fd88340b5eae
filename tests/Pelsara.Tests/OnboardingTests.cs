using System;
using System.Reflection;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.Framework.UserInterface.Utilities;
using Pelsara.MTF;
using Pelsara.MTF.CareerPaths;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.General;
using Pelsara.MTF.Objectives;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Onboarding;
using Pelsara.MTF.UI.Onboarding.Hints;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Services = Pelsara.Framework.Services.Services;
using static TestGame;

public class OnboardingTests
{
    public OnboardingTests()
    {
        TestGame.Start();
    }

    static bool Played(TutorialID item) => Services.SaveFileService.GetBool("TutorialID/Played/" + item.EnumItemGuid, false);

    /// The given tutorials complete in the save, the windows and the onboarding service, as the core scene holds them;
    /// prepare adds a window's components before the manager takes the windows up.
    static OnboardingService Boot(TutorialID[] played, Action<Window> prepare, params WindowID[] windows)
    {
        foreach (TutorialID tutorial in played)
            Services.SaveFileService.SetBool("TutorialID/Played/" + tutorial.EnumItemGuid, true);
        GameObject root = new GameObject("UI");
        root.SetActive(false);
        root.AddComponent<Canvas>();
        foreach (WindowID id in windows)
        {
            GameObject go = new GameObject(id.Name);
            go.transform.SetParent(root.transform, false);
            Window window = go.AddComponent<Window>();
            Set(window, "id", id);
            foreach (WindowLayer layer in WindowLayer.Values)
                if (layer.Name == (id == WindowID.ThinkingBubbleOverlay ? "Overlay" : "Default")) Set(window, "layer", layer);
            prepare?.Invoke(window);
        }
        WindowManager manager = root.AddComponent<WindowManager>();
        Set(manager, "windowPrefabs", new Window[0]);
        Set(manager, "startupWindows", new WindowID[0]);
        root.SetActive(true);
        OnboardingService onboarding = new GameObject("Onboarding").AddComponent<OnboardingService>();
        Engine.RunFrame();
        return onboarding;
    }

    [Fact]
    public void TutorialsStartWithTheirWindowInSequenceAndCompleteIntoTheSave()
    {
        OnboardingService onboarding = Boot(new TutorialID[0], null, WindowID.RoomWindowIDs.MainRoom, WindowID.Arcade);
        Assert.Same(WindowID.TermsOfService, onboarding.GetWindowToOpen());

        // Petting belongs to the main room but waits for the sequence before it.
        WindowID.RoomWindowIDs.MainRoom.Window.Open();
        Assert.Null(onboarding.ActiveTutorial);

        // The arcade tutorial stands outside the sequence, so it starts with its window.
        TutorialID arcade = TutorialID.Arcade;
        bool completed = false;
        arcade.OnCompleteEvent += () => completed = true;
        WindowID.Arcade.Window.Open();
        Assert.Same(arcade, onboarding.ActiveTutorial);
        Assert.True(arcade.IsActive);
        Assert.True(GameState.Tutorial.IsInState);

        arcade.SetComplete();
        Assert.True(completed);
        Assert.Null(onboarding.ActiveTutorial);
        Assert.True(Played(arcade));

        // A completed tutorial does not start again.
        WindowID.RoomWindowIDs.MainRoom.Window.Open();
        WindowID.Arcade.Window.Open();
        Assert.Null(onboarding.ActiveTutorial);
        Assert.True(onboarding.IsOnboarding);
    }

    [Fact]
    public void ALaterCompletedSequentialTutorialCompletesTheOnesBeforeIt()
    {
        OnboardingService onboarding = Boot(new[] { TutorialID.EggOpening }, null, WindowID.RoomWindowIDs.MainRoom);
        Assert.True(Played(TutorialID.TermsOfServiceGDPR));
        Assert.True(Played(TutorialID.Petting));
        Assert.True(Played(TutorialID.GoBackToHome));
        Assert.False(Played(TutorialID.Arcade));
        // Nothing mandatory is left to open; the tutorials outside the sequence start only with their windows.
        Assert.Null(onboarding.GetWindowToOpen());
    }

    /// The gender and age windows the onboarding opens in turn save the player's choices (the gender also for analytics);
    /// their tutorials complete as the windows close, so the onboarding goes on.
    [Fact]
    public void TheGenderAndAgeWindowsSaveThePlayersChoices()
    {
        var choices = new System.Collections.Generic.Dictionary<WindowID, GameObject>();
        OnboardingService onboarding = Boot(new[] { TutorialID.TermsOfServiceGDPR }, window =>
        {
            // A choice button of the prefab, which also closes its window; the window completes its tutorial on hide.
            Button button = new GameObject("Choice").AddComponent<Button>();
            button.transform.SetParent(window.transform, false);
            Set(button.gameObject.AddComponent<CloseWindowOnClick>(), "targetWindowId", window.ID);
            bool gender = window.ID == WindowID.SelectGender;
            Set(window.gameObject.AddComponent<CompleteTutorialOnHide>(), "tutorialID", gender ? TutorialID.SelectGender : TutorialID.SelectAge);
            if (gender)
            {
                SelectGenderWindow content = window.gameObject.AddComponent<SelectGenderWindow>();
                button.onClick.AddListener(() => content.OnGenderButtonClicked((int)UnityEngine.Analytics.Gender.Female));
            }
            else
            {
                SelectAgeWindow content = window.gameObject.AddComponent<SelectAgeWindow>();
                button.onClick.AddListener(() => content.OnBirthYearButtonClicked(2010));
            }
            choices[window.ID] = button.gameObject;
        }, WindowID.SelectGender, WindowID.SelectAge);

        foreach (WindowID choice in new[] { WindowID.SelectGender, WindowID.SelectAge })
        {
            Assert.Same(choice, onboarding.GetWindowToOpen());
            choice.Window.Open();
            Engine.RunFrame();
            ExecuteEvents.Execute(choices[choice], new PointerEventData(null), ExecuteEvents.pointerClickHandler);
            Engine.RunFrame();
        }
        Assert.True(Played(TutorialID.SelectAge));
        Assert.Equal(UnityEngine.Analytics.Gender.Female, PlayerData.Instance.Gender);
        Assert.Equal(UnityEngine.Analytics.Gender.Female, UnityEngine.Analytics.Analytics.UserGender);
        Assert.Equal(2010, PlayerData.Instance.BirthYear);
    }

    /// The main room holding the hints and the thought bubble overlay with no bubble art, only its picture and button;
    /// the pet with no need. Returns the bubble's picture.
    static Pelsara.MTF.UI.Generic.RawImageOrImage BootHints(Sprite minigameHintIcon, out Button button)
    {
        Button thoughtButton = null;
        Pelsara.MTF.UI.Generic.RawImageOrImage picture = null;
        Boot(new[] { TutorialID.LastMandatoryTutorial, TutorialID.Arcade }, window =>
        {
            if (window.ID == WindowID.RoomWindowIDs.MainRoom)
                Set(window.gameObject.AddComponent<HintsController>(), "minigameHintIcon", minigameHintIcon);
            if (window.ID != WindowID.ThinkingBubbleOverlay)
                return;
            thoughtButton = new GameObject("ThoughtButton").AddComponent<Button>();
            ThinkingBubbleOverlay bubble = window.gameObject.AddComponent<ThinkingBubbleOverlay>();
            Set(bubble, "bubbles", new Image[0]);
            picture = window.gameObject.AddComponent<Pelsara.MTF.UI.Generic.RawImageOrImage>();
            Set(picture, "image", new GameObject("Sprite").AddComponent<Image>());
            Set(picture, "rawImage", new GameObject("Texture").AddComponent<RawImage>());
            Set(bubble, "image", picture);
            Set(bubble, "thinkingButton", thoughtButton);
            Set(bubble, "animation", window.gameObject.AddComponent<UnityEngine.Animation>());
        }, WindowID.RoomWindowIDs.MainRoom, WindowID.RoomWindowIDs.DinnerRoom, WindowID.Arcade, WindowID.ThinkingBubbleOverlay);
        Assert.NotNull(PlayerData.Instance);
        for (int i = 0; i < 10 && !ServiceLocator.Instance.IsServiceReady<ActiveTamagotchi>(); i++)
            Engine.RunFrame();
        Singleton<ActiveTamagotchi>.Instance.Stats.FillAll();
        button = thoughtButton;
        return picture;
    }

    [Fact]
    public void TheMinigameHintShowsInTheMainRoomAndItsThoughtOpensTheArcade()
    {
        Sprite icon = new Sprite { name = "MinigameHint" };
        var picture = BootHints(icon, out Button button);
        // No need, no career: the minigame hint is the one that applies.
        ((CareerPathData)Services.CareerPathService).Reset();

        WindowID.RoomWindowIDs.MainRoom.Window.Open();
        for (int i = 0; i < 70; i++) Engine.RunFrame(1f / 60f);
        Assert.Equal(WindowState.Shown, WindowID.ThinkingBubbleOverlay.Window.State);
        Assert.Same(icon, picture.TextureOrSprite.sprite);

        button.onClick.Invoke();
        for (int i = 0; i < 40; i++) Engine.RunFrame(1f / 60f);
        Assert.Equal(WindowState.Shown, WindowID.Arcade.Window.State);
    }

    /// With a career the pet thinks of one of its requirements, its line clears or its daily gifts, each with
    /// its picture (a thought needs one).
    [Fact]
    public void TheCareerHintShowsTheMinigameOrDailyGiftRequirementWithItsPicture()
    {
        var picture = BootHints(new Sprite { name = "MinigameHint" }, out _);
        Sprite lines = new Sprite { name = "LineClear" }, coins = new Sprite { name = "Coins" };
        Set(Set(MinigameAction.MTLineClear, "icon", lines), "guiTexture", null);
        Set(Set(CurrencyID.Coins, "icon", coins), "iconTexture", null);
        ((CareerPathData)Services.CareerPathService).Reset();
        Services.CareerPathService.StartCareerPath(CareerPath.MametchiPirate);

        WindowID.RoomWindowIDs.MainRoom.Window.Open();
        RunUntil(() => WindowID.ThinkingBubbleOverlay.Window.State == WindowState.Shown, 5f);
        Assert.Contains(picture.TextureOrSprite.sprite, new[] { lines, coins });
    }
}
