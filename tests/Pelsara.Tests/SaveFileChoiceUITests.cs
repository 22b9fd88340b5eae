/*
 * Builds a small UI by hand, a settings window and a save file choice popup with a cloud panel and
 * a local panel, and checks that choosing the local save ends the choice. While the popup is the
 * window manager's navigation filter, opening settings returns null. Clicking the local panel's
 * select button makes the save service ready, drops the cloud save and lets settings open.
 */
using System;
using System.IO;
using System.Reflection;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF;
using Pelsara.MTF.Player;
using Pelsara.MTF.Player.Cloud;
using Pelsara.MTF.UI.CloudSaving;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.WindowManager;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static TestGame;

public class SaveFileChoiceUITests
{
    /// <summary>
    /// Serialized fields are set by reflection through Set. The layer is the WindowLayer whose Name
    /// matches, and it stays unset when none does.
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

    /// <summary>
    /// The panel's only child is the Select holder; the click below walks to the button under it,
    /// which comes from buttonPrefab.
    /// </summary>
    static SaveFileGUI AddPanel(Window window, GameObject buttonPrefab)
    {
        var panel = new GameObject("Panel");
        panel.transform.SetParent(window.transform, false);
        var button = new GameObject("Select");
        button.transform.SetParent(panel.transform, false);
        var select = button.AddComponent<TextGenericButtonSubprefab>();
        Set(select, "prefab", buttonPrefab);
        var gui = panel.AddComponent<SaveFileGUI>();
        Set(gui, "selectButton", select);
        return gui;
    }

    [Fact]
    public void ChoosingTheLocalSaveKeepsItLiftsTheFilterAndDropsTheCloudSave()
    {
        TestGame.Load();
        // A fresh temporary folder per run keeps save files from earlier runs from being read.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "pelsara-choice-" + Guid.NewGuid().ToString("N"));
        var save = new GameObject("SaveFile").AddComponent<SaveFileService>();
        var cloud = new GameObject("Cloud").AddComponent<TamagotchiCloudService>();

        var root = new GameObject("UI");
        // The root stays inactive until every field is set, so nothing under it wakes with empty
        // references.
        root.SetActive(false);
        root.AddComponent<Canvas>();
        // A window of no scene of its own (a room would load the House first).
        var settings = AddWindow(root, WindowID.Settings, "Default");
        var choiceWindow = AddWindow(root, WindowID.SaveFileChoice, "Popup");
        var buttonPrefab = new GameObject("ButtonPrefab");
        buttonPrefab.AddComponent<TextGenericButton>();
        var cloudPanel = AddPanel(choiceWindow, buttonPrefab);
        var localPanel = AddPanel(choiceWindow, buttonPrefab);
        var choice = choiceWindow.gameObject.AddComponent<SaveFileChoiceWindow>();
        Set(choice, "cloudSaveFileGUI", cloudPanel);
        Set(choice, "localSaveFileGUI", localPanel);
        var manager = root.AddComponent<TamagotchiWindowManager>();
        // With empty arrays, the manager builds no windows from prefabs and opens none at
        // start-up.
        Set(manager, "windowPrefabs", new Window[0]);
        Set(manager, "startupWindows", new WindowID[0]);
        root.SetActive(true);
        // One frame lets the woken manager and windows start before the filter is applied.
        Engine.RunFrame();

        // As while the choice shows (showing it needs the whole game): nothing else may open
        // until a save is chosen.
        manager.SetNavigationFilter(choice);
        choiceWindow.gameObject.SetActive(true);
        Assert.Null(manager.Open(settings));

        ExecuteEvents.Execute(localPanel.transform.GetChild(0).GetChild(0).gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
        Assert.True(save.IsServiceReady);
        Assert.False(cloud.IsCloudSaveRestorable);
        Assert.Null(cloud.CloudSaveFileData);
        Assert.Same(settings, manager.Open(settings));
    }
}
