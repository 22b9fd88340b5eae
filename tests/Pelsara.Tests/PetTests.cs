/*
 * Drives the pet's simulation through the test engine. Every test starts a game with a window
 * manager and onboarding, then takes the one shared ActiveTamagotchi. It evolves the pet to the
 * wanted kind and runs a frame so the cached needs refresh. Needs are tested by moving stats
 * forward in time, by setting them through StatType, and by round trips through the save file
 * service. The interaction tests build just enough of the scene by hand (pet art, camera, windows,
 * house slots). They call the pointer handler interfaces directly, without an event system.
 * Because the pet lives across tests, many tests undo what they change: fill types, event handlers
 * and the objects they create.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF;
using Pelsara.MTF.Activities.Bathing;
using Pelsara.MTF.Activities.Eating;
using Pelsara.MTF.Activities.Eating.Visuals;
using Pelsara.MTF.Activities.Sleeping;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Environments;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.DayNightSwitching;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.UI.Activities.Bathing;
using Pelsara.MTF.UI.Activities.Sleeping;
using Pelsara.MTF.UI.DefaultWindows;
using Pelsara.MTF.UI.HouseItemShop;
using Pelsara.MTF.UI.Onboarding;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static TestGame;

public class PetTests
{
    /// A first launch with the house scene's windows and onboarding; the pet, made once a process, goes on from the
    /// test before.
    public PetTests()
    {
        // xUnit makes a new PetTests for each test, so this setup runs before every test.
        TestGame.Start();
        // Needs only decrease once onboarding (and the window manager it needs) is up.
        new GameObject("Windows").AddComponent<WindowManager>();
        new GameObject("Onboarding").AddComponent<OnboardingService>();
        Assert.NotNull(ActiveTamagotchi.Instance);
        // The assert above only shows that the instance exists; this waits up to ten frames for it
        // to report ready.
        for (int i = 0; i < 10 && !ServiceLocator.Instance.IsServiceReady<ActiveTamagotchi>(); i++)
            Engine.RunFrame();
    }

    /// <summary>
    /// Returns the shared pet as the given kind, evolving it only when it differs, so tests can run
    /// in any order. After one frame every need must lie in 0..1, so a need left out of range by an
    /// earlier test fails here.
    /// </summary>
    static ActiveTamagotchi Pet(TamagotchiID tamagotchiID)
    {
        ActiveTamagotchi pet = ActiveTamagotchi.Instance;
        if (pet.TamagotchiID != tamagotchiID)
            pet.Evolution.EvolveTo(tamagotchiID);
        // The needs bars read every need each frame; values are cached for the frame.
        Engine.RunFrame();
        for (int i = 0; i < StatType.Values.Count; i++)
            Assert.InRange(StatType.Values[i].Value, 0f, 1f);
        return pet;
    }

    /// The house scene is loaded and Mametchi's art is a box with the pet's behaviour and animator.
    static ActiveTamagotchiVisual Visual()
    {
        // Mametchi comes first because the art made below is registered only for Mametchi.
        Pet(TamagotchiID.Mametchi);
        // Art and environment are made only when no visual exists; tests that destroy the visual
        // get new art on their next call.
        if (!ActiveTamagotchiVisual.HasInstance())
        {
            GameObject art = new GameObject("MametchiArt", typeof(Animator), typeof(BoxCollider), typeof(TamagotchiBehaviour));
            art.transform.position = Vector3.down * 1000f;
            SetPetArt((TamagotchiID.Mametchi, art));
            EnvironmentService environment = new GameObject("Environment").AddComponent<EnvironmentService>();
            // Reporting the environment ready through the locator lets anything waiting on
            // EnvironmentService go on.
            ServiceLocator.Instance.ReportInstanceReady(environment);
        }
        return ActiveTamagotchiVisual.Instance;
    }

    [Fact]
    public void StatsDrainAndRechargeOverUtcTime()
    {
        ActiveTamagotchi pet = Pet(TamagotchiID.Mametchi);
        Stat hunger = pet.Stats[StatType.Hunger];
        // Full hunger drained for half of the sheet's six hours leaves 1 - 3/6 = 0.5.
        hunger.SetValue(1f);
        // The shipped sheet empties hunger in 6 hours and recharges sleepiness in 8.
        hunger.GoForwardInTime(3 * 3600);
        Stat sleepiness = pet.Stats[StatType.Sleepiness];
        sleepiness.SetValue(0.25f);
        // Recharging makes the stat rise with time: 0.25 + 2/8 = 0.5 after two of the eight hours.
        sleepiness.SetFillType(StatFillType.Recharging);
        sleepiness.GoForwardInTime(2 * 3600);
        // One frame refreshes the cached values before they are read.
        Engine.RunFrame();

        Assert.Equal(0.5f, hunger.Value, 2);
        Assert.Equal(0.5f, sleepiness.Value, 2);
        // The rest of the recharge is 0.5 of eight hours: 4 × 3600 = 14400 seconds.
        Assert.Equal(4 * 3600f, sleepiness.GetRemainingRechargeTime(), 0);
        // Sleepiness goes back to draining because the pet is shared with later tests.
        sleepiness.SetFillType(StatFillType.Draining);
    }

    [Fact]
    public void AStatReadFromTheSaveTellsOfItsNewValue()
    {
        ActiveTamagotchi pet = Pet(TamagotchiID.Mametchi);
        // The hunger stat is written to the save and read into a new Stat, so OnValueSet and
        // SetValue are checked on a deserialized object, not the live one.
        Pelsara.Framework.Services.Services.SaveFileService.SetObject("Stat", pet.Stats[StatType.Hunger]);
        Stat loaded = null;
        Pelsara.Framework.Services.Services.SaveFileService.GetObject("Stat", ref loaded);
        bool told = false;
        loaded.OnValueSet += () => told = true;
        loaded.SetValue(0.5f);

        Assert.True(told);
        Assert.Equal(0.5f, loaded.Value, 3);
    }

    [Fact]
    public void AnEggsNeedsDoNotDrain()
    {
        ActiveTamagotchi pet = Pet(TamagotchiID.Egg);
        StatType.Hunger.SetValue(0.6f);
        // Ten hours would more than empty a draining hunger stat; the egg must still hold 0.6.
        pet.Stats[StatType.Hunger].GoForwardInTime(10 * 3600);
        Engine.RunFrame();

        Assert.Equal(0.6f, StatType.Hunger.Value, 3);

        // Read back from the save, as after a restart, the need is the same on each read in a frame.
        Pelsara.Framework.Services.Services.SaveFileService.SetObject("Stat", pet.Stats[StatType.Hunger]);
        Stat loaded = null;
        Pelsara.Framework.Services.Services.SaveFileService.GetObject("Stat", ref loaded);
        Engine.RunFrame();
        Assert.Equal(0.6f, loaded.Value, 3);
        Assert.Equal(0.6f, loaded.Value, 3);
    }

    [Fact]
    public void EvolutionWaitsForThePhaseTimerAndFollowsTheFoodPoints()
    {
        ActiveTamagotchi pet = Pet(TamagotchiID.Mametchi);
        // Starting a new pet makes it an egg, which is why OnEvolved later reports Egg as the
        // former kind.
        pet.StartNewTamagotchi();
        // Hatching takes the baby phase's 0.05 hours.
        Assert.False(pet.Evolution.CanEvolve());
        // 0.05 hours is 180 seconds; the 170 lower bound allows for time passed since the start.
        Assert.InRange(pet.Evolution.EvolutionRemainingTime, 170f, 180f);

        // Finishing the timer by hand skips the wait, so CanEvolve turns true.
        pet.Evolution.CompleteEvolveTimer();
        Assert.True(pet.Evolution.CanEvolve());
        // Futabatchi earns 3 points per fruit, Puchitchi none.
        pet.Evolution.AddPointsOnFoodGiven(FoodItem.Apple, 0.5f);
        // 3 points per fruit at a 0.5 factor gives 1.5.
        Assert.Equal(1.5f, pet.Evolution.TamagotchiEvolutionPoints[TamagotchiID.Futabatchi]);
        TamagotchiID evolvedFrom = null;
        Action<TamagotchiID, TamagotchiID> onEvolved = (from, to) => evolvedFrom = from;
        Events.Game.Evolution.OnEvolved += onEvolved;
        // Futabatchi has the most points, so it wins over Puchitchi, which has none.
        pet.Evolution.EvolveTo(pet.Evolution.GetTamagotchiWithMostPoints());
        // The handler is removed right away so later tests' evolutions don't write to this test's
        // local.
        Events.Game.Evolution.OnEvolved -= onEvolved;

        Assert.Equal(TamagotchiID.Egg, evolvedFrom);
        Assert.Equal(TamagotchiID.Futabatchi, pet.TamagotchiID);
        // Evolving clears the points, and CanEvolve is false again until the next timer ends.
        Assert.Empty(pet.Evolution.TamagotchiEvolutionPoints);
        Assert.False(pet.Evolution.CanEvolve());
    }

    [Fact]
    public void WithoutPointsThePhasesDefaultPetIsNext()
    {
        ActiveTamagotchi pet = Pet(TamagotchiID.Puchitchi);
        pet.Evolution.CompleteEvolveTimer();

        // With no points at all, the choice falls back to Hinatchi, this phase's default.
        Assert.Equal(TamagotchiID.Hinatchi, pet.Evolution.GetTamagotchiWithMostPoints());
    }

    /// The bedroom's house slots, each holding an animated piece of furniture, as the house scene's locations hold them.
    static Array BedroomSlots(params int[] slots)
    {
        // Location and HouseItemPrefab are non-public nested types, so they are found by
        // reflection and filled field by field with Set.
        Type locationType = typeof(HouseItemEnvironmentLocations).GetNestedType("Location", BindingFlags.NonPublic);
        Type itemType = typeof(HouseItemEnvironmentLocations).GetNestedType("HouseItemPrefab", BindingFlags.NonPublic);
        // One location for each slot number, in the order given.
        Array locations = Array.CreateInstance(locationType, slots.Length);
        for (int i = 0; i < slots.Length; i++)
        {
            Array items = Array.CreateInstance(itemType, 1);
            // Each slot holds one furniture prefab with an Animator and an AnimatorProvider; the
            // sleep test later reads the bed's Animator.
            items.SetValue(Set(Activator.CreateInstance(itemType), "prefab", new GameObject("Furniture" + slots[i], typeof(Animator), typeof(AnimatorProvider))), 0);
            // Every location is in the bedroom; GetSpawnedItemAtLocation looks items up by this
            // room and slot number.
            object location = Set(Set(Activator.CreateInstance(locationType), "roomWindowID", WindowID.RoomWindowIDs.BedRoom), "slot", slots[i]);
            locations.SetValue(Set(Set(location, "items", items), "anchor", new GameObject("Anchor" + slots[i]).transform), i);
        }
        return locations;
    }

    /// By night sleepiness recharges; a rested pet wakes by itself, in the open bedroom too, which leaves its
    /// night screen.
    [Fact]
    public void NightRechargesSleepinessAndARestedPetWakesUp()
    {
        // Visual runs first so the pet's art exists before the sleep systems are made.
        Visual();
        ActiveTamagotchi pet = Pet(TamagotchiID.Mametchi);
        DayNightSwitcher switcher = new GameObject("DayNight").AddComponent<DayNightSwitcher>();
        SleepingService sleeping = new GameObject("Sleeping").AddComponent<SleepingService>();
        ShowAtDayNight sun = new GameObject("Sun").AddComponent<ShowAtDayNight>();
        // The test starts in day so the switch to night can be seen.
        switcher.SetToDayInstantly();
        // The bedroom's bed (slot 2) and nightstand (slot 3), its sleeping corner and dream bubble, and the hand overlay.
        var house = new GameObject("House");
        // Components added to an inactive object wake only when it is activated, so the locations
        // and night stand are in place first.
        house.SetActive(false);
        Set(house.AddComponent<HouseItemEnvironmentLocations>(), "locations", BedroomSlots(2, 3));
        new GameObject("NightStand").transform.SetParent(house.transform, false);
        // The NightStand goes on the child object, not on the house itself.
        house.transform.GetChild(0).gameObject.AddComponent<NightStand>();
        house.AddComponent<SleepingArea>();
        house.SetActive(true);
        var root = new GameObject("UI", typeof(Canvas));
        // The UI root stays inactive until the WindowManager is added, so the window components
        // first wake with the whole UI.
        root.SetActive(false);
        var bedroom = new GameObject("BedRoom");
        bedroom.transform.SetParent(root.transform, false);
        Set(bedroom.AddComponent<Window>(), "id", WindowID.RoomWindowIDs.BedRoom);
        bedroom.AddComponent<ShowDefaultWindowsOnShow>();
        var dream = new GameObject("Dream");
        dream.SetActive(false);
        Set(bedroom.AddComponent<SleepingWindow>(), "dreamBubble", dream.AddComponent<DreamBubble>());
        var hand = new GameObject("Hand");
        hand.transform.SetParent(root.transform, false);
        Set(hand.AddComponent<Window>(), "id", WindowID.HandOverlay);
        Set(Set(hand.AddComponent<HandOverlay>(), "normalHand", new GameObject("NormalHand")), "christmasHand", new GameObject("ChristmasHand"));
        root.AddComponent<WindowManager>();
        root.SetActive(true);
        // One frame runs Start on the new components before sleep begins.
        Engine.RunFrame();

        // At sleepiness 0.1, GoToSleep is expected to succeed, turn the day to night and set
        // sleepiness to recharging.
        StatType.Sleepiness.SetValue(0.1f);
        Assert.True(sleeping.GoToSleep());
        Assert.False(PlayerData.Instance.IsDay);
        Assert.Equal(StatFillType.Recharging, pet.Stats[StatType.Sleepiness].FillType);
        WindowID.RoomWindowIDs.BedRoom.Window.Open();
        // A second of frames lets the switch to night play out before its results are read.
        Run(1f);
        // By night the sun has moved down out of view, and the bed is open for sleeping.
        Assert.Equal(-2f, sun.transform.localPosition.y, 3);
        // Slot 2 is the bed passed to BedroomSlots above.
        Animator bed = HouseItemEnvironmentLocations.Instance.GetSpawnedItemAtLocation(WindowID.RoomWindowIDs.BedRoom, 2).GetComponent<Animator>();
        Assert.Equal((int)BedState.OpenSleeping, bed.GetInteger("BedSequence"));

        // Eight hours, a full recharge on the shipped sheet, refill sleepiness from 0.1; the pet
        // should then wake and the day come back.
        pet.Stats[StatType.Sleepiness].GoForwardInTime(8 * 3600);
        Run(1f);
        Assert.True(PlayerData.Instance.IsDay);
        Assert.Equal(0f, sun.transform.localPosition.y, 3);
        Assert.Equal((int)BedState.OpenSitting, bed.GetInteger("BedSequence"));
        // The switcher, sleeping service and house are destroyed because each test adds its own.
        UnityEngine.Object.Destroy(switcher.gameObject);
        UnityEngine.Object.Destroy(sleeping.gameObject);
        UnityEngine.Object.Destroy(house);
    }

    [Fact]
    public void DroppingsShowWithUrgencyAndCleaningPaysCoins()
    {
        ActiveTamagotchi pet = Pet(TamagotchiID.Mametchi);
        // Clearing first keeps droppings left by earlier tests out of this test.
        pet.Droppings.Clear();
        // At full urgency no dropping shows.
        StatType.Urgency.SetValue(1f);
        Engine.RunFrame();
        Assert.False(pet.Droppings.IsDroppingVisible(0));

        // The shipped sheet shows dropping 0 below urgency 0.3 and dropping 1 below 0.15.
        StatType.Urgency.SetValue(0.2f);
        Engine.RunFrame();
        Assert.True(pet.Droppings.IsDroppingVisible(0));
        Assert.False(pet.Droppings.IsDroppingVisible(1));

        // Only an increase in coins is checked, not the exact amount paid.
        int coins = Pelsara.MTF.Currencies.CurrencyID.Coins.PlayerAmount.Value;
        pet.Droppings.ReportDroppingClicked(0);
        Assert.True(Pelsara.MTF.Currencies.CurrencyID.Coins.PlayerAmount.Value > coins);
        // A cleaned spot stays clean while its respawn timer runs.
        Assert.False(pet.Droppings.IsDroppingVisible(0));
    }

    [Fact]
    public void FoodDraggedOntoThePetIsEaten()
    {
        ActiveTamagotchiVisual visual = Visual();
        UnityEngine.Camera camera = new GameObject("Camera").AddComponent<UnityEngine.Camera>();
        // The camera sits at z = -5 looking along +z, so screen points map onto the pet and the
        // plate's z = 0 plane.
        camera.transform.position = new Vector3(0f, 0f, -5f);
        Plate plate = new GameObject("Plate", typeof(BoxCollider)).AddComponent<Plate>();
        plate.transform.SetParent(new GameObject("Table").transform);
        plate.Initialize(new Plane(Vector3.back, Vector3.zero));
        // One apple is added so the plate has one to give; the count after eating is compared with
        // the count after adding.
        FoodItem.Apple.ItemInInventory.Add(1);
        int owned = FoodItem.Apple.OwnedCount;
        plate.AddFoodItem(FoodItem.Apple);
        StatType.Hunger.SetValue(0.2f);
        FoodItem eaten = null;
        Action<FoodItem> onEaten = food => eaten = food;
        Events.Game.Activities.Eating.OnEaten += onEaten;

        // The pointer sits on the centre of the pet's collider, so a drag that ends there drops
        // the food on the pet.
        PointerEventData pointer = new PointerEventData(null) { pressEventCamera = camera, position = camera.WorldToScreenPoint(visual.TamagotchiBehaviour.Collider.bounds.center) };
        ((IBeginDragHandler)plate).OnBeginDrag(pointer);
        ((IEndDragHandler)plate).OnEndDrag(pointer);
        Events.Game.Activities.Eating.OnEaten -= onEaten;

        Assert.Equal(FoodItem.Apple, eaten);
        Assert.Equal(owned - 1, FoodItem.Apple.OwnedCount);
        // Eating adds the sheet's FillHunger for an apple to the 0.2 set above.
        Assert.Equal(0.2f + FoodSheet.Instance[FoodItem.Apple].FillHunger, StatType.Hunger.Value, 3);
        UnityEngine.Object.DestroyImmediate(camera.gameObject);
        // Destroying the visual makes the next Visual call build new art.
        UnityEngine.Object.DestroyImmediate(visual.gameObject);
    }

    [Fact]
    public void TappingAndRubbingThePetMakeItHappier()
    {
        ActiveTamagotchiVisual visual = Visual();
        // Starting at 0.2 keeps the expected sums in range, such as 0.2 plus the tap increase.
        StatType.Happiness.SetValue(0.2f);
        int taps = ActiveTamagotchiVisual.TapCount;
        ((IPointerClickHandler)visual).OnPointerClick(new PointerEventData(null));
        Assert.Equal(taps + 1, ActiveTamagotchiVisual.TapCount);
        // One tap must add exactly the sheet's per-tap increase.
        float tapped = 0.2f + GeneralSheet.Happiness.IncreasePerTap;
        Assert.Equal(tapped, StatType.Happiness.Value, 3);

        float rubEnd = -1f;
        Action<float> onRubEnd = value => rubEnd = value;
        Events.Game.Activities.Petting.OnRubEnd += onRubEnd;
        // Each drag step moves 20 pixels sideways, the same delta each time.
        PointerEventData drag = new PointerEventData(null) { delta = new Vector2(20f, 0f) };
        ((IBeginDragHandler)visual).OnBeginDrag(drag);
        // Each step drags once and then runs a frame, so rubbing time builds up from the frames
        // between drags.
        for (int i = 0; i < 60; i++)
        {
            ((IDragHandler)visual).OnDrag(drag);
            Engine.RunFrame();
        }
        ((IEndDragHandler)visual).OnEndDrag(drag);
        Events.Game.Activities.Petting.OnRubEnd -= onRubEnd;

        // About a second of rubbing at the sheet's rate per second.
        Assert.InRange(StatType.Happiness.Value - tapped, 0.5f * GeneralSheet.Happiness.IncreasePerRubSecond, GeneralSheet.Happiness.IncreasePerRubSecond);
        // OnRubEnd passes the happiness value at the end of the rub.
        Assert.Equal(StatType.Happiness.Value, rubEnd);
        UnityEngine.Object.DestroyImmediate(visual.gameObject);
    }

    /// The shower head prefab, as the scene data sets it; it wakes up when shown.
    static ShowerHead ShowerHeadPrefab()
    {
        GameObject shower = new GameObject("Shower", typeof(AudioPlayer));
        // The fields below are set while the object is inactive, so they are all in place before
        // ShowerHead's Awake runs.
        shower.SetActive(false);
        ParticleSystem water = new GameObject("Water").AddComponent<ParticleSystem>();
        Rigidbody2D chainEnd = new GameObject("ChainEnd").AddComponent<Rigidbody2D>();
        water.transform.SetParent(shower.transform);
        chainEnd.transform.SetParent(shower.transform);
        ShowerHead showerHead = shower.AddComponent<ShowerHead>();
        Set(showerHead, "particleSystem", water);
        Set(showerHead, "endChainRigidbody", chainEnd);
        Set(showerHead, "targetTransform", chainEnd.transform);
        // The head may move half a unit from its start in x and in y, and not at all in z.
        Set(showerHead, "positionRange", new Vector3(0.5f, 0.5f, 0f));
        Set(showerHead, "showShowerHeadRevealAudio", new AudioKeyReference());
        Set(showerHead, "showShowerHeadRunningAudio", new AudioKeyReference());
        return showerHead;
    }

    [Fact]
    public void ShowerHeadSpraysWhileDraggedWithinItsRange()
    {
        Pet(TamagotchiID.Mametchi);
        GameObject cameraObject = new GameObject("GameCamera", typeof(UnityEngine.Camera));
        cameraObject.transform.position = new Vector3(0f, 0f, -5f);
        CameraController cameraController = new GameObject("CameraController").AddComponent<CameraController>();
        // The controller gets the game camera through its aspectCamera field.
        Set(cameraController, "aspectCamera", cameraObject.AddComponent<AspectCamera>());
        ShowerHead showerHead = ShowerHeadPrefab();
        GameObject shower = showerHead.gameObject;
        ParticleSystem water = shower.GetComponentInChildren<ParticleSystem>(true);
        Rigidbody2D chainEnd = shower.GetComponentInChildren<Rigidbody2D>(true);
        int grabbed = 0, moved = 0, released = 0;
        // Each callback counts its calls; a single drag must grab, move and release once each.
        showerHead.Show(() => grabbed++, () => moved++, () => released++);
        // The water plays before any drag but must not emit until the head is dragged.
        water.Play();
        Assert.False(water.isEmitting);

        UnityEngine.Camera camera = cameraObject.GetComponent<UnityEngine.Camera>();
        // The pointer aims at (2, 0.25) in world space on the z = 0 plane, so only x lies outside
        // the range.
        PointerEventData pointer = new PointerEventData(null) { position = camera.WorldToScreenPoint(new Vector3(2f, 0.25f, 0f)) };
        ((IBeginDragHandler)showerHead).OnBeginDrag(pointer);
        ((IDragHandler)showerHead).OnDrag(pointer);
        Assert.True(water.isEmitting);
        Assert.True(showerHead.IsDragging);
        // Pulled two units right, the head stops at its half unit of range.
        Assert.Equal(0.5f, chainEnd.transform.position.x, 3);
        Assert.Equal(0.25f, chainEnd.transform.position.y, 3);

        ((IEndDragHandler)showerHead).OnEndDrag(pointer);
        Assert.False(water.isEmitting);
        Assert.Equal((1, 1, 1), (grabbed, moved, released));
        UnityEngine.Object.Destroy(cameraController.gameObject);
        UnityEngine.Object.Destroy(cameraObject);
        UnityEngine.Object.Destroy(shower);
    }

    [Fact]
    public void ABathFoamsRinsesAndCleansThePetInOrder()
    {
        ActiveTamagotchiVisual visual = Visual();
        Vector3 pet = visual.TamagotchiBehaviour.Collider.bounds.center;
        // Dirty starts at 0, and the test expects 1 once the bath is done.
        StatType.Dirty.SetValue(0f);
        GameObject cameraObject = new GameObject("GameCamera", typeof(UnityEngine.Camera));
        // The camera sits 5 units in front of the pet, so screen points near the pet map back to
        // it.
        cameraObject.transform.position = pet + new Vector3(0f, 0f, -5f);
        CameraController cameraController = new GameObject("CameraController").AddComponent<CameraController>();
        Set(cameraController, "aspectCamera", cameraObject.AddComponent<AspectCamera>());
        // The bathing window as its prefab holds it: the soap on its holder beside the pet, the shower head above it.
        GameObject canvas = new GameObject("UI", typeof(Canvas));
        canvas.SetActive(false);
        GameObject bath = new GameObject("Bathing");
        bath.transform.SetParent(canvas.transform, false);
        // Here the window ID is set through its property, not by reflection.
        bath.AddComponent<Window>().ID = WindowID.Bathing;
        Transform soapHolder = new GameObject("SoapHolder").transform;
        soapHolder.SetParent(bath.transform);
        // The soap holder sits 1.5 units right of the pet and 1 unit nearer the camera.
        soapHolder.position = pet + new Vector3(1.5f, 0f, -1f);
        Draggable soap = new GameObject("Soap", typeof(BoxCollider)).AddComponent<Draggable>();
        soap.transform.SetParent(soapHolder, false);
        GameObject showerHolder = new GameObject("ShowerHead");
        showerHolder.transform.SetParent(bath.transform);
        showerHolder.transform.position = pet + new Vector3(0f, 2f, 0f);
        // ShowerHeadSubPrefab gets the inactive prefab built by ShowerHeadPrefab to make its
        // Instance from.
        ShowerHeadSubPrefab showerHeadSubPrefab = Set(showerHolder.AddComponent<ShowerHeadSubPrefab>(), "prefab", ShowerHeadPrefab().gameObject);
        BathingWindow bathingWindow = bath.AddComponent<BathingWindow>();
        Set(bathingWindow, "soap", soap);
        Set(bathingWindow, "showerHead", showerHeadSubPrefab);
        canvas.AddComponent<WindowManager>();
        canvas.SetActive(true);
        var bathing = new List<string>();
        // note skips a name equal to the last one, so repeated Foaming or Rinsing events are
        // recorded once and the list shows only the order of the phases.
        Action<string> note = name => { if (bathing.Count == 0 || bathing[bathing.Count - 1] != name) bathing.Add(name); };
        Action onGrabSoap = () => note("GrabSoap"), onReadyToRinse = () => note("ReadyToRinse"), onClean = () => note("Clean");
        // DropSoap and ReleaseShower carry a progress value, which goes into the name so the list
        // can check that it is 1 at each end.
        Action<float> onFoaming = progress => note("Foaming"), onDropSoap = progress => note("DropSoap " + progress);
        Action<float> onRinsing = progress => note("Rinsing"), onReleaseShower = progress => note("ReleaseShower " + progress);
        Events.Game.Activities.Bathing.OnGrabSoap += onGrabSoap;
        Events.Game.Activities.Bathing.OnFoaming += onFoaming;
        Events.Game.Activities.Bathing.OnDropSoap += onDropSoap;
        Events.Game.Activities.Bathing.OnReadyToRinse += onReadyToRinse;
        Events.Game.Activities.Bathing.OnRinsing += onRinsing;
        Events.Game.Activities.Bathing.OnReleaseShower += onReleaseShower;
        Events.Game.Activities.Bathing.OnClean += onClean;

        WindowID.Bathing.Window.Open();
        Engine.RunFrame();
        // The shower head stays hidden until foaming is done.
        Assert.False(showerHeadSubPrefab.Instance.gameObject.activeSelf);
        // The soap rubbed to and fro over the pet, until its foam is full.
        UnityEngine.Camera camera = cameraObject.GetComponent<UnityEngine.Camera>();
        // The soap is dragged 0.2 units to either side of the pet, 1 unit nearer the camera,
        // switching sides every frame for 120 frames.
        PointerEventData pointer = new PointerEventData(null) { pressEventCamera = camera, position = camera.WorldToScreenPoint(pet + new Vector3(0.2f, 0f, -1f)) };
        ((IBeginDragHandler)soap).OnBeginDrag(pointer);
        for (int i = 0; i < 120; i++)
        {
            pointer.position = camera.WorldToScreenPoint(pet + new Vector3(i % 2 == 0 ? 0.2f : -0.2f, 0f, -1f));
            ((IDragHandler)soap).OnDrag(pointer);
            Engine.RunFrame();
        }
        ((IEndDragHandler)soap).OnEndDrag(pointer);
        // Full foam brings out the shower head.
        Assert.True(showerHeadSubPrefab.Instance.gameObject.activeSelf);
        // The shower head moved to and fro over the pet rinses one foam a move.
        ((IBeginDragHandler)showerHeadSubPrefab.Instance).OnBeginDrag(pointer);
        // No frames run between these moves; each move does its rinsing by itself.
        for (int i = 0; i < 60; i++)
        {
            pointer.position = camera.WorldToScreenPoint(pet + new Vector3(i % 2 == 0 ? 0.2f : -0.2f, 2f, 0f));
            ((IDragHandler)showerHeadSubPrefab.Instance).OnDrag(pointer);
        }
        ((IEndDragHandler)showerHeadSubPrefab.Instance).OnEndDrag(pointer);
        Events.Game.Activities.Bathing.OnGrabSoap -= onGrabSoap;
        Events.Game.Activities.Bathing.OnFoaming -= onFoaming;
        Events.Game.Activities.Bathing.OnDropSoap -= onDropSoap;
        Events.Game.Activities.Bathing.OnReadyToRinse -= onReadyToRinse;
        Events.Game.Activities.Bathing.OnRinsing -= onRinsing;
        Events.Game.Activities.Bathing.OnReleaseShower -= onReleaseShower;
        Events.Game.Activities.Bathing.OnClean -= onClean;

        // A missing or out-of-order phase fails here, and DropSoap 1 and ReleaseShower 1 show that
        // both progress values reached 1.
        Assert.Equal(new[] { "GrabSoap", "Foaming", "DropSoap 1", "ReadyToRinse", "Rinsing", "ReleaseShower 1", "Clean" }, bathing);
        Assert.Equal(1f, StatType.Dirty.Value);
        UnityEngine.Object.Destroy(canvas);
        UnityEngine.Object.Destroy(cameraController.gameObject);
        UnityEngine.Object.Destroy(cameraObject);
        UnityEngine.Object.DestroyImmediate(visual.gameObject);
    }

    [Fact]
    public void ASavedPetLoadsBackWithItsNeedsAndPoints()
    {
        ActiveTamagotchi pet = Pet(TamagotchiID.Futabatchi);
        StatType.Hunger.SetValue(0.3f);
        pet.Evolution.AddPointsOnFoodGiven(FoodItem.Apple, 1f);
        ((ISaveListener)pet).OnBeforeSave();

        // A new instance is filled from the save under the Tamagotchi key that OnBeforeSave wrote
        // above.
        ActiveTamagotchi loaded = new ActiveTamagotchi();
        Pelsara.Framework.Services.Services.SaveFileService.GetObject("Tamagotchi", ref loaded);
        Assert.Equal(TamagotchiID.Futabatchi, loaded.TamagotchiID);
        Assert.Equal(0.3f, loaded.Stats[StatType.Hunger].Value, 3);
        // An apple at factor 1 given to a Futabatchi gives Omututchi 3 points, and the loaded pet
        // must keep them.
        Assert.Equal(3f, loaded.Evolution.TamagotchiEvolutionPoints[TamagotchiID.Omututchi]);
    }

    [Fact]
    public void FirstLaunchGivesMametchiAndSendingToTownStartsAnEgg()
    {
        ActiveTamagotchi pet = Pet(TamagotchiID.Mametchi);
        // A first launch unlocks Mametchi for the player.
        Assert.True(PlayerData.Instance.GetUnlockedTamagotchi(TamagotchiID.Mametchi) != null);
        StatType.Hunger.SetValue(0.2f);
        // Low hunger and some points make the reset after sending to town visible.
        pet.Evolution.AddPointsOnFoodGiven(FoodItem.Apple, 1f);

        TamagotchiID sent = null;
        Action<TamagotchiID> onSent = id => sent = id;
        Events.Game.Tamagotchi.OnSentToTown += onSent;
        pet.SendToTown();
        Events.Game.Tamagotchi.OnSentToTown -= onSent;
        // A frame refreshes the new egg's cached needs before they are read.
        Engine.RunFrame();

        Assert.Equal(TamagotchiID.Mametchi, sent);
        Assert.Equal(TamagotchiID.Egg, pet.TamagotchiID);
        // The new egg starts with full hunger and no evolution points.
        Assert.Equal(1f, StatType.Hunger.Value);
        Assert.Empty(pet.Evolution.TamagotchiEvolutionPoints);
    }
}
