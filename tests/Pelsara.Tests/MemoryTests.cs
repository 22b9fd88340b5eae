/*
 * Runs the memorable-moment photo flow end to end on scenes assembled in code. A photo taken and
 * accepted through the photo windows completes its moment and pays coins, and a completed moment's
 * photo is shared from the album. A placed town item shows its moment in town, and a tap opens the
 * photo camera. A screen capture also round-trips through disk storage. The helpers configure
 * components on inactive hosts and activate them only afterwards, and each canvas receives its
 * WindowManager after all its windows.
 */
using System;
using System.IO;
using System.Reflection;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Audio;
using Pelsara.MTF.Camera.Memories;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Camera.Interaction;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Environments.Buttons;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.Gameplay.Gifts;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Gameplay.Locations.Camera;
using Pelsara.MTF.Gameplay.Photos;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Gameplay.Tamatown;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Memories;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.Timelines;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Memories;
using Pelsara.MTF.UI.PhotoAlbum;
using Pelsara.MTF.UI.Tamatown;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using UnityEngine;
using Xunit;
using static TestGame;

public class MemoryTests
{
    /// <summary>
    /// Sets one field on a component of a fresh, inactive GameObject and only then activates it.
    /// Awake and OnEnable therefore already see the configured value.
    /// </summary>
    static T AddConfigured<T>(string name, string field, object value) where T : Component
    {
        var host = new GameObject(name);
        host.SetActive(false);
        var component = Set(host.AddComponent<T>(), field, value);
        host.SetActive(true);
        return component;
    }

    /// <summary>
    /// Starts the game and makes sure the persistent data folder exists for stored photos. It adds
    /// the camera controller and the photo service, each configured with its own camera, and
    /// returns the photo service so a test can call MakePhoto.
    /// </summary>
    static TexturePhotoService StartPhotos()
    {
        TestGame.Start();
        Directory.CreateDirectory(Application.persistentDataPath);
        var view = new GameObject("View", typeof(Camera));
        view.GetComponent<Camera>().backgroundColor = new Color(1f, 0.5f, 0f, 1f);
        AddConfigured<CameraController>("Cameras", "aspectCamera", view.AddComponent<AspectCamera>());
        return AddConfigured<TexturePhotoService>("Photos", "photoCamera", new GameObject("PhotoCamera", typeof(Camera)).GetComponent<Camera>());
    }

    /// <summary>
    /// Creates a window under the canvas with the given ID and component. When a field name is
    /// given, that field gets part, or a RawImage added to the window itself if part is null.
    /// </summary>
    static void AddWindow<T>(GameObject canvas, WindowID id, string field, Component part) where T : Component
    {
        var window = new GameObject(typeof(T).Name, typeof(RectTransform));
        window.transform.SetParent(canvas.transform, false);
        window.AddComponent<Window>().ID = id;
        var component = window.AddComponent<T>();
        if (field != null) Set(component, field, part ?? window.AddComponent<RawImage>());
    }

    [Fact]
    public void PhotoOfAMomentIsKeptCompletesTheMomentAndPaysItsReward()
    {
        StartPhotos();
        new GameObject("Locator").AddComponent<LocatorService>();
        var spot = new GameObject("FootballField01");
        spot.SetActive(false);
        Set(Set(spot.AddComponent<MemorableMomentLocation>(), "memorableMomentLocationID", LocationID.MemorableMomentLocationIDs.FootballField01), "camera", spot.AddComponent<MemorableMomentCamera>());
        spot.SetActive(true);
        var canvas = new GameObject("UI", typeof(Canvas));
        // The canvas stays inactive while its windows and its WindowManager are added, so all of
        // them are activated together.
        canvas.SetActive(false);
        AddWindow<TakePhotoWindow>(canvas, WindowID.TakePhoto, "photoFrame", canvas.AddComponent<RectTransform>());
        AddWindow<NewPhotoWindow>(canvas, WindowID.NewPhoto, "photoImage", null);
        AddWindow<PhotoAlbumPagesWindow>(canvas, WindowID.PhotoAlbumPages, null, null);
        canvas.AddComponent<WindowManager>();
        canvas.SetActive(true);
        AddConfigured<FullScreenFade>("Fade", "fadeGraphic", canvas.AddComponent<RawImage>());
        var takePhoto = new GameObject("TakePhoto").AddComponent<TakePhotoService>();
        // One frame lets the new services and windows start before the flow begins.
        Engine.RunFrame();

        var moment = MemorableMoment.MemorableMomentMametchi01;
        var coins = CurrencyID.Coins.PlayerAmount;
        int coinsBefore = coins.Value;
        MemorableMoment finished = null;
        // The callback receives the finished moment. It is checked to stay null until the album is
        // closed.
        takePhoto.MakePhotoOf(moment, m => finished = m);
        Engine.RunFrame();
        TakePhotoWindow.Instance.OnPhotoButtonClicked();
        // Ten frames of 0.1 s give the capture one second before the new-photo window is used.
        for (int i = 0; i < 10; i++) Engine.RunFrame(0.1f);
        // Taking the photo alone does not complete the moment. Accepting it opens the album on the
        // new moment, and only closing the album completes the moment, runs the callback and pays
        // the reward.
        Assert.False(moment.IsComplete);
        NewPhotoWindow.Instance.OnAcceptButtonClicked();
        Assert.True(PhotoAlbumPagesWindow.Instance.IsShowingNewMoment);
        Assert.Null(finished);
        PhotoAlbumPagesWindow.Instance.OnCloseButtonClicked();

        Assert.Same(moment, finished);
        Assert.True(moment.IsComplete);
        Assert.True(moment.HasPhoto());
        // The reward expected for this moment is 50 coins.
        Assert.Equal(coinsBefore + 50, coins.Value);
    }

    /// On the album's page a completed moment's share button shares its photo, and the moment keeps that it was shared.
    [Fact]
    public void AlbumShareButtonSharesACompletedMomentsPhoto()
    {
        StartPhotos();
        new GameObject("Analytics").AddComponent<Pelsara.MTF.Analytics.AnalyticsService>();
        // The core scene's share card, with the render texture the scene gives its camera.
        var card = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("CoreScene").transform.Find("PhotoSharingService").gameObject);
        Set(card.GetComponent<PhotoSharingService>(), "renderTexture", new RenderTexture(64, 64, 24));
        var canvas = new GameObject("UI", typeof(Canvas));
        canvas.SetActive(false);
        AddWindow<PhotoAlbumPagesWindow>(canvas, WindowID.PhotoAlbumPages, null, null);
        var album = canvas.GetComponentInChildren<PhotoAlbumPagesWindow>(true);
        // The page's first slot with its share button.
        var slot = new GameObject("Slot", typeof(RawImage));
        slot.transform.SetParent(album.transform, false);
        Set(album, "momentImages", new[] { slot.GetComponent<RawImage>() });
        var share = new GameObject("Share").AddComponent<Button>();
        share.transform.SetParent(slot.transform, false);
        // The button forwards slot index 0, the only entry in momentImages, to the album's share
        // handler.
        share.onClick.AddListener(() => album.OnShareButtonClicked(0));
        canvas.AddComponent<WindowManager>();
        canvas.SetActive(true);
        Engine.RunFrame();
        var moment = MemorableMoment.MemorableMomentMametchi01;
        // Gives the moment a stored 8×8 photo and marks it complete, the state in which the album
        // page shares it. StorePhoto reports success as true.
        Assert.True(moment.StorePhoto(new Texture2D(8, 8)));
        moment.SetComplete();

        PhotoAlbumPagesWindow.Instance.Open(TamagotchiID.Mametchi);
        // Waits, with a limit of 1, until the album window is shown, so the click reaches an open
        // page.
        RunUntil(() => WindowID.PhotoAlbumPages.Window.State == WindowState.Shown, 1f);
        // The click goes through the Button's pointer handler, so the onClick listener wired above
        // does the work instead of a direct call.
        share.OnPointerClick(new PointerEventData(null));

        // Success is read from the player's saved data for this moment.
        Assert.True(PlayerData.MemorableMomentsCollectionData.GetDataForMoment(moment).HasShared);
    }

    /// A moment whose pet is unlocked and whose item is placed shows its pet at the item in town; a tap starts its photo.
    [Fact]
    public void PlacedMomentShowsInTownAndATapStartsItsPhoto()
    {
        StartPhotos();
        new GameObject("Onboarding").AddComponent<OnboardingService>();
        Assert.NotNull(ActiveTamagotchi.Instance);
        // The instance exists at once, but readiness is awaited separately, with a limit of 1.
        RunUntil(() => ServiceLocator.Instance.IsServiceReady<ActiveTamagotchi>(), 1f);
        // The pet, made once a process, goes on from the test before: home is the new player's pet.
        if (ActiveTamagotchi.Instance.TamagotchiID != TamagotchiID.Mametchi)
            ActiveTamagotchi.Instance.SetNewTamagotchi(TamagotchiID.Mametchi);
        new GameObject("Gifts").AddComponent<GiftsService>();
        var audio = new GameObject("Audio");
        audio.SetActive(false);
        Set(audio.AddComponent<TamagotchiAudioManager>(), "audioMixer", new AudioMixer());
        audio.SetActive(true);
        var locator = new GameObject("Locator").AddComponent<LocatorService>();
        // The pet's town position is registered, so the last assertion can see it become active
        // again after the photo is left.
        locator.RegisterLocation(LocationID.TamagotchiPositionTamaTown, new GameObject("PetPosition").AddComponent<ActiveTamagotchiPosition>());
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        // Each prefab is parented under the inactive Prefabs object. It is never active in the
        // hierarchy, so its own components never start.
        GameObject Prefab(string name, params Type[] parts)
        {
            var prefab = new GameObject(name, parts);
            prefab.transform.SetParent(prefabs.transform, false);
            return prefab;
        }
        TownItem field = TownItem.FootballField;
        Set(field, "prefab", Prefab("FootballField"));
        // Places the football field for the player. The TownItemVisual registered at the item's
        // town location is the object whose instance is hidden while the moment runs.
        PlayerData.TownItemPlacement.SetTownItem(field);
        var visual = new GameObject("Playground").AddComponent<TownItemVisual>();
        Set(visual, "townItemLocationID", field.TownLocationID);
        locator.RegisterLocation(field.TownLocationID, visual);
        var spot = new GameObject("FootballField01");
        spot.SetActive(false);
        var button = spot.AddComponent<EnvironmentButton>();
        // This location also links the environment button. The button is expected to be active
        // while the moment waits and inactive once the photo has started.
        Set(Set(Set(spot.AddComponent<MemorableMomentLocation>(), "memorableMomentLocationID", LocationID.MemorableMomentLocationIDs.FootballField01), "camera", spot.AddComponent<MemorableMomentCamera>()), "environmentButton", button);
        spot.SetActive(true);
        var canvas = new GameObject("UI", typeof(Canvas));
        canvas.SetActive(false);
        AddWindow<TakePhotoWindow>(canvas, WindowID.TakePhoto, "photoFrame", canvas.AddComponent<RectTransform>());
        AddWindow<TamatownWindow>(canvas, WindowID.NavigationWindowIDs.Tamatown, "canvasGroup", canvas.AddComponent<CanvasGroup>());
        // The town window's drag area pans the town's camera way.
        Set(canvas.GetComponentInChildren<TamatownWindow>(true), "dragCameraController", new GameObject("Drag").AddComponent<DragCameraController>());
        locator.RegisterLocation(CameraID.TownCameraIDs.OutsideHouse, new GameObject("TownCameras", typeof(CameraPositionGroup)).AddComponent<CameraPositionComponent>());
        canvas.AddComponent<WindowManager>();
        canvas.SetActive(true);
        new GameObject("TakePhoto").AddComponent<TakePhotoService>();
        // The moment's scene: a timeline with one slot for its pet; Mametchi's art is a box with the pet's behaviour.
        var moment = MemorableMoment.MemorableMomentMametchi01;
        var scene = Prefab("MomentScene", typeof(PlayableDirector), typeof(MemorableMomentSequenceController), typeof(TamagotchiInSequence));
        scene.GetComponent<PlayableDirector>().playableAsset = ScriptableObject.CreateInstance<TimelineAsset>();
        Set(moment, "sequencePrefab", scene);
        SetPetArt((TamagotchiID.Mametchi, Prefab("Mametchi", typeof(Animator), typeof(TamagotchiBehaviour), typeof(LinkingBoneTransforms))));
        // Unlocks Mametchi only if it is still locked, so this step works whether or not the pet
        // was unlocked before.
        if (PlayerData.Instance.IsLocked(TamagotchiID.Mametchi))
            PlayerData.Instance.UnlockTamagotchi(TamagotchiID.Mametchi);
        var moments = new GameObject("Moments");
        moments.SetActive(false);
        // Both particle prefabs and the town service's transforms are set while the host is
        // inactive.
        Set(Set(moments.AddComponent<TamatownMemorableMomentService>(), "newMomentParticlePrefab", Prefab("New")), "momentClickParticlePrefab", Prefab("Click"));
        var town = moments.AddComponent<TamatownTamagotchiService>();
        Set(Set(town, "idleVisualsTransform", moments.transform), "walkingVisualsTransform", moments.transform);
        moments.SetActive(true);
        Engine.RunFrame();

        // A new player's pet is Mametchi: its moment is kept for it, the pet hidden in the scene until the tap.
        Services.TamatownMemorableMomentService.UpdateMoments();
        Assert.Same(moment, field.CurrentMemorableMoment);
        Assert.True(TamagotchiID.Mametchi.IsInMemorableMoment);
        Assert.False(visual.TownItemInstance.activeSelf);
        // Finds the scene copy of the sequence prefab. Its bound pet object is a clone of the
        // Mametchi prefab, so the check compares only the start of the name.
        var shown = UnityEngine.Object.FindObjectOfType<MemorableMomentSequenceController>();
        Assert.StartsWith("Mametchi", shown.GetComponent<TamagotchiInSequence>().BoundTamagotchiGO.name);
        Assert.True(button.IsActive);

        // A null event is enough for the button's click handler in this flow.
        button.OnPointerClick(null);
        // Waits, with a limit of 3, for the photo window to be shown. By then the moment's camera
        // position is current and the game state is InSequence.
        RunUntil(() => WindowID.TakePhoto.Window.State == WindowState.Shown, 3f);
        Assert.Same(moment.CameraPosition, Services.CameraController.CurrentPosition);
        Assert.True(GameState.InSequence.IsInState);
        Assert.False(button.IsActive);

        // Leaving the photo without one gives the item and the pet back to the town.
        TakePhotoWindow.Instance.OnCloseButtonClicked();
        // Closing without a photo clears the moment from the item. The item's instance and the
        // pet's town position become active again.
        Assert.Null(field.CurrentMemorableMoment);
        Assert.True(visual.TownItemInstance.activeSelf);
        Assert.True(LocationID.TamagotchiPositionTamaTown.GameObject.activeSelf);
    }

    [Fact]
    public void PhotoOfTheScreenIsStoredOnDiskAndLoadsBackAsTheSameImage()
    {
        var photos = StartPhotos();

        // Captures an 8×4 region at (10, 20) of the screen into a texture. Its PNG bytes are kept
        // for comparison after the reload.
        Texture2D photo = photos.MakePhoto(new Rect(10f, 20f, 8f, 4f));
        byte[] image = photo.EncodeToPNG();
        // Stored as a PNG under the "Moment" group with the filename "moment01". The stored photo
        // is then unloaded before it is looked up by filename and read back.
        Assert.True(PhotoStorageService.Instance.StorePhoto(photo, "Moment", "moment01", out StoredPhoto stored, PhotoImageType.Png));
        stored.UnloadInstantly();

        StoredPhoto found = PhotoStorageService.Instance.FindStoredPhotoWithFilename("moment01");
        Assert.True(found.ExistsOnDisk);
        var loaded = (Texture2D)found.GetTextureInstantly().texture;
        Assert.Equal(8, loaded.width);
        // Byte-equal PNG encodings show that the pixels came back unchanged.
        Assert.Equal(image, loaded.EncodeToPNG());
    }
}
