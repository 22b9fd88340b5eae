/*
 * Checks that the shipped assets and the core scene hold what the game code reads from them. The
 * first test loads the assets with English text and walks the static registries: windows,
 * costumes, pets, food, currencies, moments, phases, careers and sheets. It asserts that each
 * lookup resolves and that each text is localized, then compares every shipped sheet JSON with the
 * columns of its record type. The other tests build the core scene through TestGame.CoreScene and
 * run frames to check which windows stay shown together, and when the full-screen fade is active.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Pelsara.Framework.Sheets;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.AdGiftBoxes;
using Pelsara.MTF.CareerPaths;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Environments;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Memories;
using Pelsara.MTF.Objectives;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.UI.AdGiftBoxes;
using Pelsara.MTF.UI.Ads;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Windows;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class ShippedDataTests
{
    /// <summary>
    /// Fails on an empty text and on one carrying the not-found marker, so a missing translation
    /// fails here instead of reaching the screen as a key.
    /// </summary>
    static void Shown(string text)
    {
        Assert.False(string.IsNullOrEmpty(text));
        Assert.DoesNotContain(Localization.NO_LOCALIZATION_FOUND_PREFIX, text);
    }

    [Fact]
    public void WindowsNameTheirScenesAndTheCostumesPetModelsTextsAndPricesTheCodeReadsAreShipped()
    {
        TestGame.Load();
        Localization.ChangeLanguage("english", true);

        // Each window that a scene belongs to names it; the rooms show banners.
        foreach (RoomWindowID room in WindowID.RoomWindowIDs.Values)
        {
            Assert.Same(EnvironmentScene.House, room.Environment);
            Assert.True(room.CanShowBannerInWindow);
        }
        Assert.Same(EnvironmentScene.Tamatown, WindowID.NavigationWindowIDs.Tamatown.Environment);
        Assert.Same(EnvironmentScene.LevelMap, WindowID.LevelMap.Environment);
        Assert.Same(EnvironmentScene.TamatownAR, WindowID.ARSetup.Environment);
        Assert.Same(EnvironmentScene.TamatownAR, WindowID.MinigameWindowIDs.HideAndSeek.Environment);
        // HideAndSeek is checked above against the AR scene. Each other minigame window needs a
        // minigame environment whose Name equals its own, and that name is the failure message.
        foreach (RoomWindowID game in WindowID.MinigameWindowIDs.Values)
            if (game != WindowID.MinigameWindowIDs.HideAndSeek)
                Assert.True(game.Environment != null && game.Environment.IsMinigame && game.Environment.Name == game.Name, game.Name);

        // Every costume the code names is in the registry; the plain one has a model of every pet, with what the
        // code looks up on it.
        foreach (PropertyInfo costume in typeof(CostumeItem).GetProperties(BindingFlags.Public | BindingFlags.Static))
            if (costume.PropertyType == typeof(CostumeItem))
                Assert.True(costume.GetValue(null) != null, costume.Name);
        // The plain costume (CostumeItem.None) must give every pet a model with a
        // TamagotchiBehaviour whose Animator and Collider are set.
        foreach (TamagotchiID pet in TamagotchiID.Values)
        {
            GameObject model = CostumeItem.None.GetPrefab(pet);
            Assert.True(model != null, pet.Name);
            TamagotchiBehaviour behaviour = model.GetComponent<TamagotchiBehaviour>();
            Assert.True(behaviour != null && behaviour.Animator != null && behaviour.Collider != null, pet.Name);

            Shown(pet.DisplayName);
            Shown(pet.BiographyDescription);
            Shown(pet.EvolutionHint);
            // Evolution hints are priced in diamonds only, so a zero or negative amount in the
            // data fails with the pet's name.
            Assert.Same(CurrencyID.Diamonds, pet.HintPrice.CurrencyID);
            Assert.True(pet.HintPrice.Amount > 0, pet.Name);
        }

        foreach (FoodItem food in FoodItem.Values)
            Shown(food.DisplayName);
        foreach (FoodCategory category in FoodCategory.Values)
            Shown(category.DisplayName);
        foreach (CurrencyID currency in CurrencyID.Values)
            Shown(currency.GetLocalizedGainTextWithAmount(2));
        foreach (MemorableMoment moment in MemorableMoment.Values)
            Shown(moment.Description);
        foreach (EvolutionPhaseID phase in EvolutionPhaseID.Values)
        {
            Shown(phase.DisplayName);
            Shown(phase.SingularDisplayName);
        }
        var objectives = new List<Objective>();
        foreach (CareerPath career in CareerPath.Values)
        {
            Shown(career.DisplayName);
            career.GenerateRequirements(objectives);
            foreach (Objective objective in objectives)
                Shown(objective.Description);
        }

        // Only the first record of the general sheet is read, and both minigame values in it must
        // be above zero.
        Assert.True(GeneralSheet.Instance[0].MinigamesContinuePriceDiamonds > 0);
        Assert.True(GeneralSheet.Instance[0].MinigamesSleepinessAdRefillLevel > 0f);

        // Each shipped sheet holds every column of its record type (a row may leave a cell empty).
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"), "*Sheet.json"))
        {
            // A sheet file is an object with a "type" string naming its class and a "records"
            // array whose property names are column names.
            JObject sheet = JObject.Parse(File.ReadAllText(file));
            // The column fields sit on the record type T of Sheet<T>, so the class's base type is
            // taken. A class that does not derive directly from Sheet<T> is skipped.
            Type type = typeof(GeneralSheet).Assembly.GetType((string)sheet["type"]).BaseType;
            if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(Sheet<>))
                continue;
            // The set is the union over all records, so a column counts as shipped when any one
            // record has it. For example, records {a, b} and {a, c} ship a, b and c.
            var shipped = new HashSet<string>();
            foreach (JObject record in sheet["records"])
                foreach (JProperty cell in record.Properties())
                    shipped.Add(cell.Name);
            // Public and non-public instance fields are both searched, but only those marked with
            // ColumnAttribute are required.
            foreach (FieldInfo column in type.GetGenericArguments()[0].GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                if (column.GetCustomAttribute<ColumnAttribute>() != null)
                    Assert.True(shipped.Contains(column.Name), Path.GetFileName(file) + ": " + column.Name);
        }
    }

    [Fact]
    public void TheOverlaysShowTogether()
    {
        CoreScene();
        // A tutorial shows its dialog, the hand and the wait for a tap at once; the progress overlays show over them.
        WindowID[] overlays = { WindowID.SpeechDialogOverlay, WindowID.HandOverlay, WindowID.SpeechBubbleOverlay, WindowID.ThinkingBubbleOverlay,
            WindowID.WaitForTap, WindowID.Floater, WindowID.StartupCareerProgressOverlay, WindowID.CareerObjectiveProgressOverlay,
            WindowID.StartupDailyChallengeProgressOverlay, WindowID.ObjectiveProgress };
        // All overlays are opened before any frame runs. Half a second of frames (about 30 at 1/60
        // s) lets their transitions finish, and each must then be Shown, so none of them hid
        // another.
        foreach (WindowID overlay in overlays)
            overlay.Window.Open();
        Run(0.5f);
        foreach (WindowID overlay in overlays)
            Assert.True(overlay.Window.State == WindowState.Shown, overlay.Name);
    }

    [Fact]
    public void ThePrizeWheelStaysShownUnderItsConfirmation()
    {
        // The callback gets the windows while the core scene is still inactive, so the scripts
        // added here are in place before their Awake runs.
        CoreScene(windows =>
        {
            windows.First(window => window.ID == WindowID.VideoGift).gameObject.AddComponent<VideoGiftWindow>();
            // The button template stays inactive, so its GenericButton never starts on the
            // template itself; the subprefab's Instantiate builds the button the confirmation
            // uses.
            var spinPrefab = new GameObject("SpinButton", typeof(GenericButton));
            spinPrefab.SetActive(false);
            var spin = Set(new GameObject("Spin").AddComponent<GenericButtonSubprefab>(), "prefab", spinPrefab);
            spin.Instantiate();
            Set(windows.First(window => window.ID == WindowID.AdGiftBoxConfirmation).gameObject.AddComponent<AdGiftBoxConfirmationWindow>(), "spinButton", spin);
        });
        // The house's gift box, as the room holds it.
        var area = new GameObject("AdGiftBoxArea");
        // The area stays inactive while its two fields are set, so AdGiftBoxArea starts with both
        // in place.
        area.SetActive(false);
        Set(Set(area.AddComponent<AdGiftBoxArea>(), "giftBox", new GameObject("GiftBox")), "waitForSpinObject", new GameObject("WaitForSpin"));
        area.SetActive(true);

        // The wheel's sequence opens the confirmation over the wheel, which it closes only at its end.
        VideoGiftWindow.Instance.StartGiftBoxSequence();
        // RunUntil fails the test if the confirmation is not shown within 2 seconds.
        RunUntil(() => WindowID.AdGiftBoxConfirmation.Window.State == WindowState.Shown, 2f);
        Assert.Equal(WindowState.Shown, WindowID.VideoGift.Window.State);
    }

    [Fact]
    public void TheFullScreenFadeShowsFromItsFadeInUntilItsFadeOutEnds()
    {
        CoreScene();
        FullScreenFade fade = FullScreenFade.Instance;
        Assert.False(fade.isActiveAndEnabled);

        // Each 0.6 s run outlasts its 0.5 s fade by 0.1 s, so the fade has ended before the states
        // are read.
        fade.FadeIn(0.5f);
        Run(0.6f);
        Assert.True(fade.isActiveAndEnabled);
        Assert.True(fade.GetComponent<Image>().isActiveAndEnabled);
        fade.FadeOut(0.5f);
        Run(0.6f);
        Assert.False(fade.isActiveAndEnabled);
    }
}
