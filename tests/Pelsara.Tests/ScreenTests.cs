// Game screens: one test per job (ad gift box, costumes, level map, town item shop, evolution tree
// and pet info).
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.SubPrefab;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.AdGiftBoxes;
using Pelsara.MTF.Ads;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.AppsFlyerAnalytics;
using Pelsara.MTF.Audio;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Camera.Interaction;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Memories;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Social.Facebook;
using Pelsara.MTF.UI.Activities;
using Pelsara.MTF.UI.AdGiftBoxes;
using Pelsara.MTF.UI.Ads;
using Pelsara.MTF.UI.Alert;
using Pelsara.MTF.UI.Currencies;
using Pelsara.MTF.UI.EvolutionTree;
using Pelsara.MTF.UI.FashionStore;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Leveling;
using Pelsara.MTF.UI.Leveling.LevelMap;
using Pelsara.MTF.UI.Rewards;
using Pelsara.MTF.UI.TownItemShop;
using Pelsara.MTF.Unlocking;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static TestGame;

/// <summary>
/// Tests share the static prefabs root and the game's singletons. Each test builds its own scene
/// through StartGameCore, CreateUI and the helpers below, then drives a screen by clicks and
/// frames.
/// </summary>
public class ScreenTests
{
    // ---------------------------------------------------------------- building the screens
    // The screens are built as their prefabs hold them: each serialized reference gets an object
    // of its type (Fill), sub prefabs get prefabs of theirs, and scene services stand beside.

    static Transform prefabs;

    /// Data, a ready save file with its player, and an onboarding with no tutorial running.
    static void StartGameCore()
    {
        // Starts the game data and save file; RunUntil below then advances frames until
        // ActiveTamagotchi reports ready.
        TestGame.Start();
        new GameObject("Onboarding").AddComponent<OnboardingService>();
        Assert.NotNull(ActiveTamagotchi.Instance);
        RunUntil(() => ServiceLocator.Instance.IsServiceReady<ActiveTamagotchi>(), 1f);
        var audio = new GameObject("Audio");
        // The audio object is inactive while the manager gets its mixer, so the manager starts
        // with the mixer set.
        audio.SetActive(false);
        Set(audio.AddComponent<TamagotchiAudioManager>(), "audioMixer", new AudioMixer());
        audio.SetActive(true);
        // Prefabs sit under an inactive root: they get no messages, their copies are active.
        var root = new GameObject("Prefabs");
        root.SetActive(false);
        // Reassigned on every call, so each test's prefabs sit under a fresh inactive root.
        prefabs = root.transform;
    }

    static GameObject Child(Component parent, string name)
    {
        var child = new GameObject(name);
        // A RectTransform replaces the plain Transform so UI code can lay the child out. SetParent
        // with false keeps the child's local position, rotation and scale.
        child.AddComponent<RectTransform>();
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// Gives every unset serialized reference of the behaviour a fresh child holding it; a sub
    /// prefab gets a prefab of its type, filled the same way.
    internal static T Fill<T>(T behaviour, int depth = 0) where T : Component
    {
        // Walks from the concrete type up to, but not including, MonoBehaviour. DeclaredOnly
        // returns each level's own fields, private ones included; GetFields on the derived type
        // alone would leave out private fields of base classes.
        for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                Type fieldType = field.FieldType;
                bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
                // Skips fields Unity would not serialize, fields not of a UnityEngine.Object type
                // and fields already holding an object. Casting to Object makes the null check use
                // Unity's comparison, so a destroyed object counts as unset.
                if (!serialized || !typeof(Object).IsAssignableFrom(fieldType) || field.GetValue(behaviour) as Object != null)
                    continue;
                if (fieldType == typeof(GameObject))
                    field.SetValue(behaviour, Child(behaviour, field.Name));
                else if (fieldType == typeof(Transform) || fieldType == typeof(RectTransform))
                    field.SetValue(behaviour, Child(behaviour, field.Name).transform);
                else if (typeof(Component).IsAssignableFrom(fieldType) && (!fieldType.IsAbstract || fieldType == typeof(Graphic)) && depth < 5)
                {
                    // Graphic is abstract, so it gets an Image. Other abstract types are left
                    // null, as is every component field once depth reaches 5, which stops types
                    // that refer to each other from nesting without end.
                    Component component = Child(behaviour, field.Name).AddComponent(fieldType == typeof(Graphic) ? typeof(Image) : fieldType);
                    // A sub prefab gets a prefab of its instance type. Other types from the game's
                    // Pelsara namespaces are filled one level deeper, and library types keep their
                    // defaults.
                    if (component is SubPrefab)
                        Set(component, "prefab", PrefabFor(fieldType, depth));
                    else if (fieldType.Namespace != null && fieldType.Namespace.StartsWith("Pelsara"))
                        Fill(component, depth + 1);
                    field.SetValue(behaviour, component);
                }
            }
        return behaviour;
    }

    static GameObject PrefabFor(Type subPrefabType, int depth)
    {
        Type type = subPrefabType;
        // Climbs base types to the closed SubPrefab<T>; a type with no such base would run
        // BaseType to null and throw.
        while (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(SubPrefab<>))
            type = type.BaseType;
        // T is what the sub prefab makes. GameObject gives a bare prefab; any other T is added to
        // the prefab and filled one level deeper.
        Type instanceType = type.GetGenericArguments()[0];
        var prefab = new GameObject(instanceType.Name);
        prefab.AddComponent<RectTransform>();
        // Under the inactive prefabs root, the prefab itself receives no messages.
        prefab.transform.SetParent(prefabs, false);
        if (instanceType != typeof(GameObject))
            Fill(prefab.AddComponent(instanceType), depth + 1);
        return prefab;
    }

    /// A scene object holding a filled behaviour, woken once it is filled.
    static T Make<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        // The object stays inactive until it is filled, so the behaviour first runs with every
        // reference in place.
        go.SetActive(false);
        T behaviour = Fill(go.AddComponent<T>());
        go.SetActive(true);
        return behaviour;
    }

    static WindowLayer Layer(string name)
    {
        foreach (var layer in WindowLayer.Values)
            if (layer.Name == name)
                return (WindowLayer)layer;
        // null when no layer has that name.
        return null;
    }

    /// <summary>
    /// Windows in this set go on the Popup layer; every other window gets Default.
    /// </summary>
    static readonly HashSet<WindowID> Popups = new HashSet<WindowID>
    {
        WindowID.AlertIconButtons, WindowID.Reward, WindowID.LevelNodePopup, WindowID.NotEnoughDiamonds,
        WindowID.AdGiftBoxConfirmation, WindowID.AdGiftBoxRespin, WindowID.TamagotchiInfo,
    };

    /// The UI as the game's prefab holds it: a canvas with the windows and the window manager on
    /// top (the framework's, which loads nothing before a window shows: the pictures of the pets
    /// are snapshots of models). Each window's behaviour is filled before the UI wakes up.
    static IWindowService CreateUI(params (WindowID id, Type behaviour)[] windows)
    {
        var root = new GameObject("UI");
        root.SetActive(false);
        root.AddComponent<Canvas>();
        foreach (var (id, behaviour) in windows)
        {
            var go = new GameObject(id.Name);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(root.transform, false);
            Set(go.AddComponent<Window>(), "id", id);
            Set(go.GetComponent<Window>(), "layer", Layer(Popups.Contains(id) ? "Popup" : "Default"));
            // A null behaviour leaves a bare Window, enough for a window that only has to open.
            if (behaviour != null)
                Fill(go.AddComponent(behaviour));
        }
        var manager = root.AddComponent<WindowManager>();
        // With no prefabs and no startup windows, the manager works with the windows already under
        // the root.
        Set(manager, "windowPrefabs", new Window[0]);
        Set(manager, "startupWindows", new WindowID[0]);
        root.SetActive(true);
        // One frame lets the woken UI start; the window service is then read back from the
        // locator.
        Engine.RunFrame();
        return ServiceLocator.Instance.GetInstance<IWindowService>();
    }


    static object Get(object target, string field)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            // Checks each type from the most derived up, so private fields of base classes are
            // reached. The first match wins, and a name found nowhere throws ArgumentException.
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (info != null)
                return info.GetValue(target);
        }
        throw new ArgumentException(field);
    }

    /// Clicks the game button behind a button field (a sub prefab, or a price button holding one).
    static void Click(object button)
    {
        if (button is SubPrefab subPrefab)
        {
            subPrefab.Instantiate();
            // The sub prefab is instantiated first, and the object it made is taken from its
            // Instance property by reflection.
            button = subPrefab.GetType().GetProperty("Instance").GetValue(subPrefab);
        }
        if (button is PriceButton priceButton)
        {
            // A price button is clicked through its inner button field, which may itself be a sub
            // prefab.
            Click(Get(priceButton, "button"));
            return;
        }
        ((GenericButton)button).OnPointerClick(null);
    }

    static bool IsShown(object widget)
    {
        // Reads activeSelf, the object's own flag, so a widget counts as shown even if a parent is
        // inactive.
        return (widget as GameObject ?? ((Component)widget).gameObject).activeSelf;
    }

    /// An active pet model with an animator, as the prefab of the pet in an outfit.
    static GameObject PetPrefab(string name)
    {
        var prefab = new GameObject(name);
        prefab.transform.SetParent(prefabs, false);
        // The behaviour's animator is set to the Animator added to the same object.
        Set(prefab.AddComponent<TamagotchiBehaviour>(), "animator", prefab.AddComponent<Animator>());
        return prefab;
    }

    static void SetPrefab(CostumeItem costume, GameObject prefab)
    {
        // Only the first entry of the costume's targetDatas gets the prefab.
        Set(((Array)Get(costume, "targetDatas")).GetValue(0), "prefab", prefab);
    }

    static int Coins => PlayerData.Instance.Currencies[CurrencyID.Coins].Value;

    static int Diamonds => PlayerData.Instance.Currencies[CurrencyID.Diamonds].Value;

    // ---------------------------------------------------------------- evolution tree and pet info

    static EvolutionTreeTamagotchiGUI Tile(TamagotchiID pet)
    {
        // Finds the tile whose private tamagotchi field matches the pet; null when none does.
        return Array.Find(Object.FindObjectsOfType<EvolutionTreeTamagotchiGUI>(), tile => (TamagotchiID)Get(tile, "tamagotchi") == pet);
    }

    [Fact]
    public void EvolutionTreeShowsEveryPetAndATappedLockedPetsInfoSellsItsHintForDiamonds()
    {
        StartGameCore();
        CreateUI((WindowID.EvolutionTree, typeof(EvolutionTreeWindow)), (WindowID.TamagotchiInfo, typeof(TamagotchiInfoWindow)), (WindowID.NotEnoughDiamonds, null));
        TamagotchiID pet = TamagotchiID.Kuchipatchi;

        WindowID.EvolutionTree.Window.Open();
        RunUntil(() => WindowID.EvolutionTree.Window.State == WindowState.Shown);
        foreach (TamagotchiID shown in new[] { TamagotchiID.Mametchi, pet })
            Assert.Equal(shown.IsLocked, ((RawImage)Get(Tile(shown), "avatarOldSchoolRawImage")).gameObject.activeSelf);
        Assert.True(pet.IsLocked);

        ((UnityEngine.EventSystems.IPointerClickHandler)Tile(pet)).OnPointerClick(null);
        RunUntil(() => WindowID.TamagotchiInfo.Window.State == WindowState.Shown);
        TamagotchiInfoWindow info = TamagotchiInfoWindow.Instance;
        var buyHint = (TextGenericButton)Get(info, "buyHintButton");
        var hint = (Component)Get(info, "evolutionHintText");
        Assert.True(IsShown(buyHint));
        Assert.False(IsShown(hint));

        // Too few diamonds: nothing is bought and the not-enough-diamonds window opens instead.
        PlayerData.Instance.Currencies[CurrencyID.Diamonds].Set(4);
        buyHint.OnPointerClick(null);
        RunUntil(() => WindowID.NotEnoughDiamonds.Window.State == WindowState.Shown);
        Assert.False(PlayerData.Instance.IsEvolutionHintBought(pet));

        PlayerData.Instance.Currencies[CurrencyID.Diamonds].Set(7);
        // The info window is opened again for the pet before the second purchase.
        info.Open(pet);
        RunUntil(() => WindowID.TamagotchiInfo.Window.State == WindowState.Shown);
        buyHint.OnPointerClick(null);
        // The hint leaves 2 of the 7 diamonds, so it costs 5; the 4 held at the first attempt fell
        // short.
        Assert.Equal(2, Diamonds);
        Assert.True(PlayerData.Instance.IsEvolutionHintBought(pet));
        Assert.False(IsShown(buyHint));
        Assert.True(IsShown(hint));
    }

    // ---------------------------------------------------------------- costumes

    [Fact]
    public void ClothingShopSellsAnUnlockedOutfitAndPutsItOnThePetItIsShownOn()
    {
        StartGameCore();
        CreateUI((WindowID.NavigationWindowIDs.ClothingShop, typeof(ClothingShopWindow)));
        var visual = new GameObject("ShopPet").AddComponent<TamagotchiVisual>();
        // The shop shows outfits on whatever visual is registered at this location.
        new GameObject("Locator").AddComponent<LocatorService>().RegisterLocation(LocationID.Tamatown.ClothingShopTamagotchiVisual, visual);
        SetPetArt((TamagotchiID.Mametchi, PetPrefab("Mametchi")));
        SetPrefab(CostumeItem.MametchiPirate, PetPrefab("MametchiPirate"));
        SetPrefab(CostumeItem.MametchiDetective, PetPrefab("MametchiDetective"));

        // Outfits of an unlocked pet are open unless an album page holds them back.
        Assert.False(PlayerData.Instance.IsLocked(TamagotchiID.Mametchi));
        Assert.False(CostumeItem.MametchiPirate.IsLocked);
        Assert.True(CostumeItem.MametchiDetective.IsLocked);
        Assert.False(CostumeItem.MametchiPirate.IsOwned);

        ClothingShopWindow shop = ClothingShopWindow.Instance;
        shop.OpenWithCostume(TamagotchiID.Mametchi, CostumeItem.MametchiPirate);
        RunUntil(() => WindowID.NavigationWindowIDs.ClothingShop.Window.State == WindowState.Shown);
        var action = (OutfitActionButton)Get(shop, "outfitActionButton");
        Assert.Equal(CostumeItem.MametchiPirate, shop.CostumeItem);
        // The visual holds a copy of the pirate prefab, named by Unity with the (Clone) suffix.
        Assert.Equal("MametchiPirate(Clone)", visual.CurrentInstance.name);
        Assert.True(IsShown(Get(action, "buyButton")));

        PlayerData.Instance.Currencies[CurrencyID.Coins].Set(200);
        Click(Get(action, "buyButton"));
        // The purchase leaves 50 of the 200 coins, so the pirate outfit costs 150, and buying it
        // also puts it on the pet.
        Assert.Equal(50, Coins);
        Assert.True(CostumeItem.MametchiPirate.IsOwned);
        Assert.Equal(CostumeItem.MametchiPirate, PlayerData.Instance.GetUnlockedTamagotchi(TamagotchiID.Mametchi).CostumeItem);
        Assert.True(IsShown(Get(action, "wearingObject")));

        // Back to no outfit, which is always owned: wearing it takes the pirate off.
        Click(Get(shop, "prevButtonSubPrefab"));
        Assert.Equal(CostumeItem.None, shop.CostumeItem);
        Assert.True(IsShown(Get(action, "wearButton")));
        Click(Get(action, "wearButton"));
        Assert.Equal(CostumeItem.None, PlayerData.Instance.GetUnlockedTamagotchi(TamagotchiID.Mametchi).CostumeItem);

        // Back past the superhero, the locked detective offers its lock to be skipped for diamonds instead of a sale.
        Click(Get(shop, "prevButtonSubPrefab"));
        // Stepping back from the pirate goes through None and the superhero to the detective.
        Assert.Equal(CostumeItem.MametchiSuperhero, shop.CostumeItem);
        Click(Get(shop, "prevButtonSubPrefab"));
        Assert.Equal(CostumeItem.MametchiDetective, shop.CostumeItem);
        Assert.True(IsShown(Get(action, "unlockButton")));
        Assert.False(IsShown(Get(action, "buyButton")));
    }

    // ---------------------------------------------------------------- level map and level-up

    static LevelNode LevelNode(Transform parent, int index)
    {
        var node = Fill(Child(parent, "Node" + index).AddComponent<LevelNode>());
        ((GameObject)Get(node, "buttonMesh")).AddComponent<MeshRenderer>();
        // Nodes are spaced 2 units apart on x.
        node.transform.position = new Vector3(index * 2f, 0f, 0f);
        return node;
    }

    [Fact]
    public void LevelMapLevelsUpAReadyPlayerShowsTheRewardsAndPaysTheCoinsAfterThePopup()
    {
        StartGameCore();
        new GameObject("Facebook").AddComponent<TamagotchiFacebookService>();
        Make<FullScreenFade>("Fade");
        Make<CameraController>("Camera");
        // The level map's camera slides along two positions.
        var cameraGroup = new GameObject("LevelMapCameras").AddComponent<CameraPositionGroup>();
        Child(cameraGroup, "Left").AddComponent<CameraPositionComponent>();
        Child(cameraGroup, "Right").AddComponent<CameraPositionComponent>().transform.localPosition = new Vector3(10f, 0f, 0f);
        new GameObject("Locator").AddComponent<LocatorService>().RegisterLocation(LocationID.CameraIDs.LevelMap, cameraGroup);
        var map = new GameObject("LevelMap");
        // The map stays inactive until its node list is set.
        map.SetActive(false);
        var nodes = map.AddComponent<LevelNodesController>();
        Set(nodes, "levelNodes", new[] { LevelNode(map.transform, 0), LevelNode(map.transform, 1), LevelNode(map.transform, 2) });
        map.SetActive(true);
        CreateUI((WindowID.LevelMap, typeof(LevelMapWindow)), (WindowID.LevelNodePopup, typeof(LevelNodePopupWindow)));
        Assert.Equal(LevelNodeState.Current, Get(nodes.GetLevelNodeOrLast(0), "currentState"));
        Assert.Equal(LevelNodeState.Locked, Get(nodes.GetLevelNodeOrLast(1), "currentState"));

        // Exactly the XP for level 1 makes the player ready to level, but does not raise the
        // level.
        PlayerData.Instance.AddXP(PlayerLevelSheet.Instance[1].XPRequired);
        Assert.True(PlayerData.Instance.IsReadyToLevel);
        int coins = Coins;
        WindowID.LevelMap.Window.Open();
        var banner = (LevelUpRewardGUI)Get(LevelMapWindow.Instance, "levelRewardGUI");
        RunUntil(() => IsShown(Get(LevelMapWindow.Instance, "levelUpFlowUI")));
        // Opening the map moves node 0 to Unlocked and node 1 to Current while LevelIndex is still
        // 0.
        Assert.Equal(LevelNodeState.Unlocked, Get(nodes.GetLevelNodeOrLast(0), "currentState"));
        Assert.Equal(LevelNodeState.Current, Get(nodes.GetLevelNodeOrLast(1), "currentState"));
        Assert.Equal(0, PlayerData.Instance.LevelIndex);

        // The banner waits for a tap (taps while it pops in do not count); then the popup shows the
        // unlocks of level 1 and the level is raised and paid once the popup's animation is over.
        Run(0.6f);
        ((UnityEngine.EventSystems.IPointerClickHandler)banner).OnPointerClick(null);
        var popup = LevelNodePopupWindow.Instance;
        RunUntil(() => IsShown(Get(popup, "closeButton")) && PlayerData.Instance.LevelIndex == 1);
        var rewards = (LevelRewardGUIs)Get(popup, "levelRewardGUIs");
        Assert.Equal(Unlockables.GetUnlockablesForLevel(1).Count, rewards.Items.Count);
        // Once the level reaches 1, the coin reward of level 1 has been added.
        Assert.Equal(coins + PlayerLevelSheet.GetCoinReward(1), Coins);
        Assert.True(GameState.InSequence.IsInState);

        WindowID.LevelNodePopup.Window.Close();
        // Closing the popup ends the sequence state and returns the map to its normal UI.
        RunUntil(() => !GameState.InSequence.IsInState);
        Assert.True(IsShown(Get(LevelMapWindow.Instance, "normalFlowUI")));
        Assert.False(PlayerData.Instance.IsReadyToLevel);
    }

    // ---------------------------------------------------------------- town item shop

    [Fact]
    public void TownItemShopUnlocksWithTheLevelThenSellsAndPlacesTheDecorationItShows()
    {
        StartGameCore();
        Make<CameraController>("Camera");
        Make<TamatownMemorableMomentService>("Moments");
        var locator = new GameObject("Locator").AddComponent<LocatorService>();
        locator.RegisterLocation(LocationID.TamagotchiPositionTamaTown, new GameObject("PetPosition").AddComponent<ActiveTamagotchiPosition>());
        var spot = new GameObject("Playground");
        // The spot stays inactive while its fields are set, including a camera position child for
        // the shop to frame.
        spot.SetActive(false);
        var visual = Fill(spot.AddComponent<TownItemVisual>());
        Set(visual, "townItemLocationID", TownItemLocationID.Playground);
        Set(visual, "shopCameraPosition", Child(visual, "ShopCamera").AddComponent<CameraPositionComponent>());
        spot.transform.position = new Vector3(0f, 0f, 10f);
        spot.SetActive(true);
        locator.RegisterLocation(TownItemLocationID.Playground, visual);
        TownItem field = TownItem.FootballField;
        // PetPrefab gives the football field a model prefab to show.
        Set(field, "prefab", PetPrefab("FootballField"));
        CreateUI((WindowID.TownItemShop, typeof(TownItemShopWindow)));
        var shop = WindowID.TownItemShop.Window.GetComponent<TownItemShopWindow>();
        var action = (LevelUnlockableItemActionButton)Get(shop, "actionButton");

        // A new player's town has nothing placed: the shop shows the spot's first item, which below its level can only
        // have its lock skipped.
        WindowID.TownItemShop.Window.Open();
        RunUntil(() => WindowID.TownItemShop.Window.State == WindowState.Shown);
        // A new player's level is below the field's level, so only the unlock button shows.
        Assert.True(field.IsLocked);
        Assert.True(IsShown(Get(action, "unlockButton")));
        Assert.False(IsShown(Get(action, "buyButton")));

        // One level up, the field is no longer locked and can be bought.
        PlayerData.Instance.LevelUp();
        shop.ShowTownItem(field);
        Assert.True(IsShown(Get(action, "buyButton")));
        PlayerData.Instance.Currencies[CurrencyID.Coins].Set(150);
        Click(Get(action, "buyButton"));

        // The purchase leaves 50 of the 150 coins, so the field costs 100, and buying it places it
        // at once.
        Assert.Equal(50, Coins);
        Assert.True(field.IsOwned);
        Assert.True(field.IsPlaced);
        Assert.Equal(field, shop.AppliedItem);
        Assert.True(IsShown(Get(action, "inUseObject")));
        WindowID.TownItemShop.Window.Close();
        RunUntil(() => WindowID.TownItemShop.Window.State == WindowState.Hidden);
        // Once the shop is hidden, the playground visual shows the bought field.
        Assert.Equal(field, visual.TownItem);
        // The pet, hidden while the shop framed the spot, is back in town.
        Assert.True(LocationID.TamagotchiPositionTamaTown.GameObject.activeSelf);
    }

    // ---------------------------------------------------------------- ad gift box

    static AdGiftBoxArea StartAdGiftBox(NetworkReachability network)
    {
        StartGameCore();
        // The reachability passed in decides whether the ad flow can go online.
        Application.internetReachability = network;
        // The ad network stand-in keeps its videos between tests: start with none.
        Set(IronSource.Agent, "rewardedVideos", 0);
        new GameObject("Analytics").AddComponent<AnalyticsService>();
        new GameObject("AppsFlyer").AddComponent<AppsFlyerService>();
        new GameObject("Ads").AddComponent<AdsService>();
        Make<AdGiftBoxFlowerVisual>("Flower");
        CreateUI((WindowID.AdGiftBox, typeof(AdGiftBoxWindow)), (WindowID.VideoGift, typeof(VideoGiftWindow)),
            (WindowID.AdGiftBoxConfirmation, typeof(AdGiftBoxConfirmationWindow)), (WindowID.AdGiftBoxRespin, typeof(AdGiftBoxRespinWindow)),
            (WindowID.Reward, typeof(RewardWindow)), (WindowID.AlertIconButtons, typeof(AlertWindowIconButtons)));
        // The gift box area is made only after the windows it opens exist.
        return Make<AdGiftBoxArea>("GiftBox");
    }

    [Fact]
    public void AdGiftBoxTurnsAWatchedVideoIntoAWheelSpinWhoseRewardIsGivenOnCollect()
    {
        var box = StartAdGiftBox(NetworkReachability.ReachableViaLocalAreaNetwork);

        Assert.False(AdGiftBoxWindow.Instance.IsAdGiftBoxAvailable);
        IronSource.Agent.AddRewardedVideo();
        // The box is offered only while a rewarded video is available.
        Assert.True(AdGiftBoxWindow.Instance.IsAdGiftBoxAvailable);

        WindowID.AdGiftBox.Window.Open();
        RunUntil(() => WindowID.AdGiftBox.Window.State == WindowState.Shown);
        Click(Get(AdGiftBoxWindow.Instance, "watchVideoButton"));
        RunUntil(() => WindowID.AdGiftBoxConfirmation.Window.State == WindowState.Shown);
        // The gift box window is hidden while the confirmation shows.
        Assert.Equal(WindowState.Hidden, WindowID.AdGiftBox.Window.State);
        Assert.True(box.IsWaitingForSpin);

        // Balances are taken before the spin, so the checks below measure only what collecting
        // adds.
        int coins = Coins, diamonds = Diamonds, apples = FoodItem.Apple.OwnedCount, tortillas = FoodItem.Tortilla.OwnedCount;
        Click(Get(AdGiftBoxConfirmationWindow.Instance, "spinButton"));
        RunUntil(() => WindowID.Reward.Window.State == WindowState.Shown);
        VideoGiftRewardsRecord reward = VideoGiftWindow.Instance.LastReward;
        // Nothing is given before the player collects it.
        Assert.Equal(coins, Coins);
        Click(Get(RewardWindow.Instance, "collectButton"));
        Assert.Equal(coins + reward.Coins, Coins);
        Assert.Equal(diamonds + reward.Diamonds, Diamonds);
        // Only the reward's first food slot is checked; a food not named there keeps its count.
        Assert.Equal(apples + (reward.FoodItemReward1 == FoodItem.Apple ? reward.FoodItemCount1 : 0), FoodItem.Apple.OwnedCount);
        Assert.Equal(tortillas + (reward.FoodItemReward1 == FoodItem.Tortilla ? reward.FoodItemCount1 : 0), FoodItem.Tortilla.OwnedCount);

        // One more spin is offered for another video; turning it down puts the box away.
        RunUntil(() => WindowID.AdGiftBoxRespin.Window.State == WindowState.Shown);
        Click(Get(AdGiftBoxRespinWindow.Instance, "closeButton"));
        // Both the video gift window and the box are put away.
        RunUntil(() => WindowID.VideoGift.Window.State == WindowState.Hidden && !box.IsShowing);
    }

    [Fact]
    public void AdGiftBoxOfflineShowsTheConnectionErrorAndKeepsTheVideoAndTheOffer()
    {
        StartAdGiftBox(NetworkReachability.NotReachable);
        IronSource.Agent.AddRewardedVideo();
        WindowID.AdGiftBox.Window.Open();
        RunUntil(() => WindowID.AdGiftBox.Window.State == WindowState.Shown);

        Click(Get(AdGiftBoxWindow.Instance, "watchVideoButton"));
        RunUntil(() => WindowID.AlertIconButtons.Window.State == WindowState.Shown);
        AlertWindowIconButtons.Instance.OnOkClicked();
        // Half a second of frames lets the alert finish closing before the offer is checked.
        Run(0.5f);

        // No video was used up and no wheel started: the offer stays open for another try.
        Assert.True(AdGiftBoxWindow.Instance.IsAdGiftBoxAvailable);
        Assert.Equal(WindowState.Shown, WindowID.AdGiftBox.Window.State);
        Assert.Equal(WindowState.Hidden, WindowID.VideoGift.Window.State);
        Assert.True(((CanvasGroup)Get(AdGiftBoxWindow.Instance, "canvasGroup")).interactable);
    }
}
