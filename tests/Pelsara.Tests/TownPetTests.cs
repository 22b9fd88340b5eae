using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.AssetBundles;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Camera.Interaction;
using Pelsara.MTF.Environments;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Gameplay.Locations.Camera;
using Pelsara.MTF.Gameplay.Gifts;
using Pelsara.MTF.Gameplay.Tamatown;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Initialization.Scenes;
using Pelsara.MTF.Memories;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.Timelines;
using Pelsara.MTF.UI.Tamatown;
using Pelsara.Splines;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;
using static TestGame;

public class TownPetTests
{
    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// A town visual whose sequence (a 2 second timeline binding the pet) loops when idle and plays once when walking.
    static TamatownTamagotchiVisual Visual(Transform parent, GameObject prefabs, bool idle)
    {
        var sequence = Child(prefabs, "Sequence");
        var director = sequence.AddComponent<PlayableDirector>();
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        timeline.fixedDuration = 2d;
        director.playableAsset = timeline;
        director.extrapolationMode = idle ? DirectorWrapMode.Loop : DirectorWrapMode.None;
        sequence.AddComponent<TamaWalkInTownSequenceController>();
        sequence.AddComponent<TamagotchiInSequence>();
        var visual = Child(parent.gameObject, idle ? "Idle" : "Walking").AddComponent<TamatownTamagotchiVisual>();
        return Set(Set(visual, "townSequencePrefab", sequence), "isIdle", idle);
    }

    /// A first launch whose active pet is the new player's, the one unlocked pet besides the egg: the pet, made once a
    /// process, goes on from the test before.
    static void StartWithTheNewPlayersPet()
    {
        TestGame.Start();
        new GameObject("Windows").AddComponent<WindowManager>();
        new GameObject("Onboarding").AddComponent<OnboardingService>();
        Assert.NotNull(ActiveTamagotchi.Instance);
        RunUntil(() => ServiceLocator.Instance.IsServiceReady<ActiveTamagotchi>(), 1f);
        if (ActiveTamagotchi.Instance.TamagotchiID != TamagotchiID.Mametchi)
            ActiveTamagotchi.Instance.SetNewTamagotchi(TamagotchiID.Mametchi);
    }

    /// In town the active pet walks its path to the screen centre, and the other unlocked pets are dealt to the
    /// town's idle and walking visuals, a walking visual taking the next pet when its walk ends.
    [Fact]
    public void ActivePetWalksItsPathAndTheTownDealsTheOtherPetsToItsVisuals()
    {
        StartWithTheNewPlayersPet();
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Environment").AddComponent<EnvironmentService>());
        new GameObject("Gifts").AddComponent<GiftsService>();
        new GameObject("Moments").AddComponent<TamatownMemorableMomentService>();
        TamagotchiID home = ActiveTamagotchi.Instance.TamagotchiID;
        TamagotchiID[] friends = new[] { TamagotchiID.Lovelitchi, TamagotchiID.Kuromametchi, TamagotchiID.Gozarutchi }.Where(id => id != home).Take(2).ToArray();
        foreach (TamagotchiID friend in friends)
            PlayerData.Instance.UnlockTamagotchi(friend);
        // The plain costume's art of the pets (and of the active pet): a bare pet behaviour.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        SetPetArt(friends.Append(home).Select(id => (id, Child(prefabs, id.ToString()).AddComponent<TamagotchiBehaviour>().gameObject)).ToArray());

        var view = new GameObject("View", typeof(Camera));
        view.transform.position = new Vector3(0f, 1f, -6f);
        view.SetActive(false);
        Set(view.AddComponent<CameraController>(), "aspectCamera", view.AddComponent<AspectCamera>());
        view.SetActive(true);
        new GameObject("Drag").AddComponent<DragCameraController>();
        // The town: the active pet's path along the street in front of the camera, and the town pets' visuals.
        var town = new GameObject("Town");
        town.SetActive(false);
        var street = Child(town, "Street").AddComponent<LinearSpline>();
        street.IsLooping = false;
        street.AddSegment();
        for (int i = 0; i < 2; i++)
            street.SetSplinePoint(i, new SplinePoint { position = new Vector3(20 * i - 10, 0, 0), rotation = Quaternion.identity, scale = Vector3.one });
        var spot = Child(town, "PetPosition");
        spot.transform.position = new Vector3(-5f, 0f, 0f);
        var path = town.AddComponent<ActiveTamagotchiPath>();
        var walker = Set(spot.AddComponent<WalkingController>(), "navMeshAgent", spot.AddComponent<NavMeshAgent>());
        Set(Set(Set(path, "spline", street), "walkingController", walker), "activeTamagotchiPosition", spot.AddComponent<ActiveTamagotchiPosition>());
        Set(path, "cameraPositionGroup", Child(town, "Cameras").AddComponent<CameraPositionGroup>());
        var service = town.AddComponent<TamatownTamagotchiService>();
        Set(Set(service, "idleVisualsTransform", Child(town, "IdleVisuals").transform), "walkingVisualsTransform", Child(town, "WalkingVisuals").transform);
        TamatownTamagotchiVisual idle = Visual(service.IdleVisualsTransform, prefabs, true);
        TamatownTamagotchiVisual walking = Visual(service.WalkingVisualsTransform, prefabs, false);
        // The active pet's visual is there before the town, whose pet position takes it in.
        Assert.NotNull(ActiveTamagotchiVisual.Instance);
        town.SetActive(true);

        // Entering the town: the moments are chosen, then the town pets are dealt; the active pet stands at the centre.
        Services.TamatownMemorableMomentService.UpdateMoments();
        Run(0.1f);
        Assert.Equal(0f, spot.transform.position.x, 1);
        Assert.Contains(idle.CurrentTamagotchiID, friends);
        Assert.Contains(walking.CurrentTamagotchiID, friends);
        Assert.NotSame(idle.CurrentTamagotchiID, walking.CurrentTamagotchiID);
        GameObject walkingPet = walking.CurrentInstance, idlePet = idle.CurrentInstance;
        PlayableDirector walk = walking.GetComponentInChildren<PlayableDirector>();
        Assert.Equal(PlayState.Playing, walk.state);
        Assert.Same(walkingPet, walk.GetComponent<TamagotchiInSequence>().BoundTamagotchiGO);

        // The camera pans along the street: the active pet walks after it. The walk of 2 seconds ends and the walking
        // visual walks again with the pet left; the idle pet stays.
        view.transform.position = new Vector3(1.5f, 1f, -6f);
        TamagotchiID walked = walking.CurrentTamagotchiID;
        Run(0.5f);
        Assert.True(walker.IsMoving);
        Assert.InRange(spot.transform.position.x, 0.2f, 1f);
        RunUntil(() => walkingPet == null, 2f);
        Assert.Same(walked, walking.CurrentTamagotchiID);
        Assert.NotNull(walking.CurrentInstance);
        Assert.True(walk.state == PlayState.Playing && walk.time < 1d);
        Assert.Same(idlePet, idle.CurrentInstance);
        Assert.False(walker.IsMoving);
        Assert.InRange(spot.transform.position.x, 1.4f, 1.6f);
    }

    /// The daily present goes on with its town pet when the pet walks again.
    [Fact]
    public void ThePresentOfAWalkingPetStaysWithItWhenItWalksAgain()
    {
        StartWithTheNewPlayersPet();
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Environment").AddComponent<EnvironmentService>());
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Bundles").AddComponent<AssetBundleService>());
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Scenes").AddComponent<SceneLoader>());
        new GameObject("Moments").AddComponent<TamatownMemorableMomentService>();
        // Lovelitchi, the one other pet, holds the present (a box to tap).
        PlayerData.Instance.UnlockTamagotchi(TamagotchiID.Lovelitchi);
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        SetPetArt((TamagotchiID.Lovelitchi, Child(prefabs, "Lovelitchi").AddComponent<TamagotchiBehaviour>().gameObject));
        Set(new GameObject("Gifts").AddComponent<GiftsService>(), "presentPrefab", Child(prefabs, "Present").AddComponent<BoxCollider>().gameObject);
        RunUntil(() => PlayerData.Instance.GiftTimer != null, 1f);
        PlayerData.Instance.GiftTimer.SetRemainingTime(0f);
        var town = new GameObject("Town");
        town.SetActive(false);
        var service = town.AddComponent<TamatownTamagotchiService>();
        Set(Set(service, "idleVisualsTransform", Child(town, "IdleVisuals").transform), "walkingVisualsTransform", Child(town, "WalkingVisuals").transform);
        TamatownTamagotchiVisual walking = Visual(service.WalkingVisualsTransform, prefabs, false);
        town.SetActive(true);

        Services.TamatownMemorableMomentService.UpdateMoments();
        GameObject pet = walking.CurrentInstance;
        Assert.NotNull(pet.GetComponentInChildren<BoxCollider>());
        RunUntil(() => pet == null, 3f);
        Assert.NotNull(walking.CurrentInstance.GetComponentInChildren<BoxCollider>());
    }

    /// Dragging the town screen pans the camera along the town's camera positions.
    [Fact]
    public void DraggingTheTownScreenPansTheCameraAlongTheTown()
    {
        TestGame.Start();
        var view = new GameObject("View", typeof(Camera));
        view.SetActive(false);
        Set(view.AddComponent<CameraController>(), "aspectCamera", view.AddComponent<AspectCamera>());
        view.SetActive(true);
        // The town's camera positions, from the house along the street.
        var street = new GameObject("TownCameras");
        street.AddComponent<CameraPositionGroup>();
        var house = Child(street, "OutsideHouse").AddComponent<CameraPositionComponent>();
        Child(street, "OutsidePark").transform.localPosition = new Vector3(10f, 0f, 0f);
        street.transform.GetChild(1).gameObject.AddComponent<CameraPositionComponent>();
        new GameObject("Locator").AddComponent<LocatorService>().RegisterLocation(CameraID.TownCameraIDs.OutsideHouse, house);
        CameraController.Instance.SetCameraPosition(house);
        // The town window with its drag area, as its prefab holds them.
        var ui = new GameObject("UI", typeof(Canvas));
        ui.SetActive(false);
        var town = Child(ui, "Tamatown");
        town.AddComponent<Window>().ID = WindowID.NavigationWindowIDs.Tamatown;
        var drag = Child(town, "Drag").AddComponent<DragCameraController>();
        Set(Set(town.AddComponent<TamatownWindow>(), "canvasGroup", town.AddComponent<CanvasGroup>()), "dragCameraController", drag);
        ui.AddComponent<WindowManager>();
        ui.SetActive(true);
        WindowID.NavigationWindowIDs.Tamatown.Window.Open();
        RunUntil(() => WindowID.NavigationWindowIDs.Tamatown.Window.State == WindowState.Shown, 1f);

        // A swipe to the left moves the camera to the right.
        drag.OnBeginDrag(new PointerEventData(null));
        drag.OnDrag(new PointerEventData(null) { delta = new Vector2(-100f, 0f) });
        Engine.RunFrame();
        Assert.True(view.transform.position.x > 0f);
    }
}
