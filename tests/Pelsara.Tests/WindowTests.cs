/*
 * These tests check the window system by driving a headless game loop through TestGame. Each test
 * builds a UI hierarchy in code, opens and closes windows through the IWindowService fetched from
 * the service locator, and advances frames with Engine.RunFrame or Run so that animations can
 * finish. A Recorder on each window logs every lifecycle callback, so the tests can assert the
 * exact order of those callbacks. Nonpublic fields are filled through Set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.Framework.UserInterface.Utilities;
using UnityEngine;
using Xunit;
using static TestGame;

public class WindowTests
{
    /// <summary>
    /// Each callback appends one fixed word to Log, in the order the window receives it, repeats
    /// included. A test can then compare the whole sequence at once.
    /// </summary>
    public class Recorder : MonoBehaviour, IOnWindowShow, IOnWindowShown, IOnWindowHide, IOnWindowHidden, IOnWindowFocus, IOnWindowUnfocus
    {
        public readonly List<string> Log = new List<string>();
        public void OnWindowShow() { Log.Add("Show"); }
        public void OnWindowShown() { Log.Add("Shown"); }
        public void OnWindowHide() { Log.Add("Hide"); }
        public void OnWindowHidden() { Log.Add("Hidden"); }
        public void OnWindowFocus() { Log.Add("Focus"); }
        public void OnWindowUnfocus() { Log.Add("Unfocus"); }
    }

    /// <summary>
    /// xUnit creates a new instance for each test, so TestGame.Load runs before every test.
    /// </summary>
    public WindowTests()
    {
        TestGame.Load();
    }

    /// <summary>
    /// Searches WindowLayer.Values linearly by name. An unknown name yields null, and that null is
    /// stored as the window's layer.
    /// </summary>
    static WindowLayer Layer(string name)
    {
        foreach (var layer in WindowLayer.Values) if (layer.Name == name) return (WindowLayer)layer;
        return null;
    }

    // Builds the UI as the game's prefab holds it: a canvas with the windows as children and the manager on top.
    static IWindowService CreateUI(params (WindowID id, string layer, float animation)[] windows)
    {
        var root = new GameObject("UI");
        // Keeping the root inactive defers the components' Awake until the root is activated at
        // the end. The manager and windows therefore initialize only after every field below has
        // been set.
        root.SetActive(false);
        root.AddComponent<Canvas>();
        foreach (var (id, layer, animation) in windows)
        {
            var go = new GameObject(id.Name);
            go.transform.SetParent(root.transform, false);
            var window = go.AddComponent<Window>();
            Set(window, "id", id);
            Set(window, "layer", Layer(layer));
            go.AddComponent<Recorder>();
            // An animation time of zero or less adds no animation controller, so the window shows
            // and hides within the same call, as the first two tests expect.
            if (animation <= 0f) continue;
            var controller = go.AddComponent<WidgetAnimationController>();
            // A zero-length array of the nonpublic nested WidgetAnimationData type is built by
            // reflection. The controller then holds no clips, while its total show and hide
            // durations are set to the requested time.
            var empty = Array.CreateInstance(typeof(WidgetAnimationController).GetNestedType("WidgetAnimationData", BindingFlags.NonPublic), 0);
            Set(controller, "showAnimations", empty);
            Set(controller, "hideAnimations", empty);
            Set(controller, "totalShowDuration", animation);
            Set(controller, "totalHideDuration", animation);
        }
        // The manager is added after all windows are children of the root, with empty prefab and
        // startup lists.
        var manager = root.AddComponent<WindowManager>();
        Set(manager, "windowPrefabs", new Window[0]);
        Set(manager, "startupWindows", new WindowID[0]);
        root.SetActive(true);
        // One frame runs before the service is looked up, so any setup done in Start has already
        // run.
        Engine.RunFrame();
        return ServiceLocator.Instance.GetInstance<IWindowService>();
    }

    /// <summary>
    /// Creates a standalone button of type T aimed at the target window. Tests then call
    /// OnPointerClick(null) directly, passing no event data.
    /// </summary>
    static T Click<T>(WindowID target) where T : MonoBehaviour
    {
        var button = new GameObject("Button").AddComponent<T>();
        Set(button, "targetWindowId", target);
        return button;
    }

    [Fact]
    public void OpenCloseAndBackThroughHistory()
    {
        var service = CreateUI((WindowID.RoomWindowIDs.MainRoom, "Default", 0f), (WindowID.RoomWindowIDs.DinnerRoom, "Default", 0f), (WindowID.Settings, "Popup", 0f));
        Assert.True(service.IsServiceReady);
        // Main is opened through the Window itself rather than the service. The asserts show this
        // still sets focus and history.
        var main = WindowID.RoomWindowIDs.MainRoom.Window;
        main.Open();
        Assert.Equal(WindowState.Shown, main.State);
        Assert.Same(main, service.FocussedWindow);

        Click<OpenWindowOnClick>(WindowID.RoomWindowIDs.DinnerRoom).OnPointerClick(null);
        var dinner = service.GetWindow(WindowID.RoomWindowIDs.DinnerRoom);
        var settings = service.Open(WindowID.Settings);
        // Dinner shares main's Default layer, so opening it hides main, but main stays in history.
        // Settings sits on Popup, so dinner stays shown and only loses focus.
        Assert.False(main.gameObject.activeSelf);
        Assert.Equal(WindowState.Shown, dinner.State);
        Assert.Same(settings, service.FocussedWindow);
        Assert.Same(dinner, service.PreviousFocussedWindow);
        Assert.Equal(new[] { main, dinner, settings }, ((WindowManager)service).HistoryStack);

        Assert.Same(dinner, service.NavigateBack());
        Assert.Same(dinner, service.FocussedWindow);
        Assert.Same(main, service.NavigateBack());
        Assert.Equal(WindowState.Shown, main.State);
        Assert.Same(main, service.FocussedWindow);
        Assert.Equal(new[] { main }, ((WindowManager)service).HistoryStack);
        // Without animation, Unfocus follows Hidden on the final back step. In the animated test
        // it falls between Hide and Hidden.
        Assert.Equal(new[] { "Show", "Shown", "Focus", "Unfocus", "Focus", "Hide", "Hidden", "Unfocus" }, dinner.GetComponent<Recorder>().Log);
    }

    [Fact]
    public void OpeningALowerLayerClosesTheWindowsAbove()
    {
        var service = CreateUI((WindowID.RoomWindowIDs.MainRoom, "Default", 0f), (WindowID.RoomWindowIDs.BedRoom, "Default", 0f),
            (WindowID.Settings, "Popup", 0f), (WindowID.Floater, "Overlay", 0f));
        var main = service.Open(WindowID.RoomWindowIDs.MainRoom);
        var settings = service.Open(WindowID.Settings);
        var floater = service.Open(WindowID.Floater);

        // Opening a Default window closes the Popup window above it, yet the closed windows stay
        // in history ahead of bed.
        var bed = service.Open(WindowID.RoomWindowIDs.BedRoom);
        Assert.Equal(WindowState.Hidden, main.State);
        Assert.Equal(WindowState.Hidden, settings.State);
        // The overlay layer ignores history, so it is not closed from below and never enters history.
        Assert.Equal(WindowState.Shown, floater.State);
        Assert.Same(floater, service.FocussedWindow);
        Assert.Equal(new[] { main, settings, bed }, ((WindowManager)service).HistoryStack);

        // Closing the overlay by button returns focus to bed, the only window still open.
        Click<CloseWindowOnClick>(WindowID.Floater).OnPointerClick(null);
        Assert.Same(bed, service.FocussedWindow);
        Assert.Equal(new[] { bed }, service.OpenWindows);
    }

    [Fact]
    public void AnimatedShowAndHideWaitForTheAnimation()
    {
        var service = CreateUI((WindowID.Reward, "Popup", 0.5f));
        var reward = service.Open(WindowID.Reward);
        Assert.True(reward.gameObject.activeSelf);
        Assert.Equal(WindowState.Hidden, reward.State);
        Assert.Null(service.FocussedWindow);
        // With 0.5 s durations, 20 frames of 0.02 s reach 0.4 s and the window is still Hidden.
        // Ten more frames reach 0.6 s, and it becomes Shown and focused. While the show animation
        // runs, the object is active but nothing is focused.
        for (var i = 0; i < 20; i++) Engine.RunFrame(0.02f);
        Assert.Equal(WindowState.Hidden, reward.State);
        for (var i = 0; i < 10; i++) Engine.RunFrame(0.02f);
        Assert.Equal(WindowState.Shown, reward.State);
        Assert.Same(reward, service.FocussedWindow);

        service.Close(WindowID.Reward);
        Assert.True(reward.gameObject.activeSelf);
        // The object stays active through the hide animation and is deactivated after 30 frames,
        // or 0.6 s.
        for (var i = 0; i < 30; i++) Engine.RunFrame(0.02f);
        Assert.False(reward.gameObject.activeSelf);
        Assert.Equal(new[] { "Show", "Shown", "Focus", "Hide", "Unfocus", "Hidden" }, reward.GetComponent<Recorder>().Log);
    }

    [Fact]
    public void AWindowReopenedDuringItsHideAnimationIsShownOnce()
    {
        var service = CreateUI((WindowID.Reward, "Popup", 0.5f));
        var reward = service.Open(WindowID.Reward);
        Run(1f);
        service.Close(WindowID.Reward);
        Run(0.2f);
        // The window is reopened 0.2 s into its 0.5 s hide. The log shows no Hidden in between,
        // and the second Show, Shown and Focus each appear once.
        service.Open(WindowID.Reward);
        Run(1f);
        Assert.True(reward.gameObject.activeSelf);
        Assert.Equal(new[] { "Show", "Shown", "Focus", "Hide", "Unfocus", "Show", "Shown", "Focus" }, reward.GetComponent<Recorder>().Log);
    }

    [Fact]
    public void AnInstantHideClearsTheShownParameterOfAnAnimatorWidget()
    {
        var go = new GameObject("Widget");
        var animator = go.AddComponent<Animator>();
        var widget = go.AddComponent<AnimatorWidget>();
        Set(widget, "isShownAnimatorParameter", "IsShown");
        // Show sets the animator bool named by isShownAnimatorParameter, and Hide(true) must clear
        // it.
        widget.Show();
        Assert.True(animator.GetBool("IsShown"));
        widget.Hide(true);
        Assert.False(animator.GetBool("IsShown"));
    }
}
