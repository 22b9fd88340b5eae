/*
 * Tests the window manager on a canvas root built in code. Private fields of windows and the
 * manager are set by reflection before the root is activated and a frame is run. The first test
 * covers the navigation filter and the load, show, hide and unload order of a window's assets. The
 * second test covers default windows shown alongside another window and the back button's click.
 */
using System;
using System.Collections;
using System.Reflection;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.UI.DefaultWindows;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.WindowManager;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static TestGame;

public class WindowManagerUITests
{
    /// <summary>
    /// Lets navigation through only to the single window ID in Allowed.
    /// </summary>
    class Filter : INavigationFilter
    {
        public WindowID Allowed;
        public bool CanPerformNavigation(WindowID targetWindowID) => targetWindowID == Allowed;
    }

    public class Picture : ILoadable
    {
        public bool IsLoaded { get; private set; }
        public void Load() => IsLoaded = true;
        public void Unload() => IsLoaded = false;
    }

    /// <summary>
    /// Adds its Picture to the load batch. It asserts the picture is loaded by OnWindowLoaded and
    /// records at OnWindowShow whether it was loaded.
    /// </summary>
    public class NeedsPicture : MonoBehaviour, IOnWindowGetLoadables, IOnWindowLoaded, IOnWindowShow
    {
        internal readonly Picture Picture = new Picture();
        public bool LoadedOnShow;
        public void OnGetLoadables(LoadBatch loadBatch) => loadBatch.Add(Picture);
        public void OnWindowLoaded() => Assert.True(Picture.IsLoaded);
        public void OnWindowShow() => LoadedOnShow = Picture.IsLoaded;
    }

    /// <summary>
    /// Creates a child window under root with private id and layer set. If no layer name matches,
    /// as with null, layer is never set.
    /// </summary>
    static Window AddWindow(GameObject root, WindowID id, string layer)
    {
        var go = new GameObject(id.Name);
        go.transform.SetParent(root.transform, false);
        var window = go.AddComponent<Window>();
        Set(window, "id", id);
        foreach (WindowLayer windowLayer in WindowLayer.Values)
            if (windowLayer.Name == layer) Set(window, "layer", windowLayer);
        return window;
    }

    static TamagotchiWindowManager CreateManager(GameObject root)
    {
        // The root is still inactive, so the manager's private lists are filled before activation
        // and the frame run start it.
        var manager = root.AddComponent<TamagotchiWindowManager>();
        Set(manager, "windowPrefabs", new Window[0]);
        Set(manager, "startupWindows", new WindowID[0]);
        root.SetActive(true);
        Engine.RunFrame();
        return manager;
    }

    static GameObject CreateRoot()
    {
        TestGame.Load();
        House();
        var root = new GameObject("UI");
        // Inactive so that components added later get their fields set before they initialise.
        root.SetActive(false);
        root.AddComponent<Canvas>();
        return root;
    }

    [Fact]
    public void FilterBlocksNavigationAndWindowsLoadWhatTheyNeedBeforeShowing()
    {
        var root = CreateRoot();
        var main = AddWindow(root, WindowID.RoomWindowIDs.MainRoom, "Default");
        var dinner = AddWindow(root, WindowID.RoomWindowIDs.DinnerRoom, "Default");
        var hand = AddWindow(root, WindowID.HandOverlay, "Overlay");
        var needs = dinner.gameObject.AddComponent<NeedsPicture>();
        var manager = CreateManager(root);
        // The manager registers itself with the service locator as the window service.
        Assert.Same(manager, ServiceLocator.Instance.GetInstance<IWindowService>());
        manager.Open(main);

        manager.SetNavigationFilter(new Filter { Allowed = WindowID.RoomWindowIDs.MainRoom });
        // DinnerRoom is not the allowed ID, so Open returns null and the window stays hidden.
        Assert.Null(manager.Open(dinner));
        Assert.Equal(WindowState.Hidden, dinner.State);
        // HandOverlay is not the allowed ID either, yet the overlay window still opens.
        Assert.Same(hand, manager.Open(hand));

        manager.SetNavigationFilter(null);
        manager.Open(dinner);
        Assert.Equal(WindowState.Shown, dinner.State);
        // The picture was loaded before OnWindowShow ran.
        Assert.True(needs.LoadedOnShow);

        manager.Open(main);
        // Opening MainRoom hides DinnerRoom, in the same Default layer, and unloads the picture it
        // loaded.
        Assert.Equal(WindowState.Hidden, dinner.State);
        Assert.False(needs.Picture.IsLoaded);
    }

    [Fact]
    public void DefaultWindowsShowWithTheirWindowAndTheBackButtonGoesBack()
    {
        var root = CreateRoot();
        var main = AddWindow(root, WindowID.RoomWindowIDs.MainRoom, "Default");
        var dinner = AddWindow(root, WindowID.RoomWindowIDs.DinnerRoom, "Default");
        // Default windows have no layer: they neither close other windows nor take the focus.
        var buttons = AddWindow(root, WindowID.MainButtons, null);
        var back = AddWindow(root, WindowID.DefaultBackButton, null);

        // The list and its DefaultWindow entry type are private, so an entry naming MainButtons is
        // built and added by reflection.
        var defaults = dinner.gameObject.AddComponent<ShowDefaultWindowsOnShow>();
        var entryType = typeof(ShowDefaultWindowsOnShow).GetNestedType("DefaultWindow", BindingFlags.NonPublic);
        var entry = Activator.CreateInstance(entryType);
        entryType.GetField("windowID").SetValue(entry, WindowID.MainButtons);
        ((IList)typeof(ShowDefaultWindowsOnShow).GetField("defaultWindows", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(defaults)).Add(entry);

        // The back button needs a subprefab pointing at a prefab with a GenericButton. The object
        // clicked below is child 0 of its button transform.
        var buttonPrefab = new GameObject("ButtonPrefab");
        buttonPrefab.AddComponent<GenericButton>();
        var buttonHolder = new GameObject("Button");
        buttonHolder.transform.SetParent(back.transform, false);
        var button = buttonHolder.AddComponent<GenericButtonSubprefab>();
        Set(button, "prefab", buttonPrefab);
        Set(back.gameObject.AddComponent<DefaultBackButton>(), "button", button);
        var manager = CreateManager(root);

        manager.Open(main);
        manager.Open(back);
        manager.Open(dinner);
        // MainButtons shows because DinnerRoom lists it as a default window.
        Assert.Equal(WindowState.Shown, buttons.State);

        var click = new PointerEventData(null);
        // While the button is not interactable, the click is ignored and DinnerRoom stays shown.
        DefaultBackButton.Instance.SetInteractible(false);
        ExecuteEvents.Execute(DefaultBackButton.Instance.GetButtonTransform().GetChild(0).gameObject, click, ExecuteEvents.pointerClickHandler);
        Assert.Equal(WindowState.Shown, dinner.State);

        DefaultBackButton.Instance.SetInteractible(true);
        ExecuteEvents.Execute(DefaultBackButton.Instance.GetButtonTransform().GetChild(0).gameObject, click, ExecuteEvents.pointerClickHandler);
        // An interactable click goes back: DinnerRoom hides and MainRoom, opened before it, shows
        // again.
        Assert.Equal(WindowState.Hidden, dinner.State);
        Assert.Equal(WindowState.Shown, main.State);
    }
}
