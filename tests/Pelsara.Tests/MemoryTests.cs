// Runs once the memories, snapshots and environments join the normal build (they need the player data, the
// windows and the services facade, so the whole game): remove this #if then.
using System.IO;
using System.Reflection;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Camera.Memories;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Gameplay.Photos;
using Pelsara.MTF.Memories;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Memories;
using Pelsara.MTF.UI.PhotoAlbum;
using UnityEngine.UI;
using UnityEngine;
using Xunit;
using static TestGame;

public class MemoryTests
{
    static T AddConfigured<T>(string name, string field, object value) where T : Component
    {
        var host = new GameObject(name);
        host.SetActive(false);
        var component = Set(host.AddComponent<T>(), field, value);
        host.SetActive(true);
        return component;
    }

    static TexturePhotoService StartPhotos()
    {
        TestGame.Start();
        Directory.CreateDirectory(Application.persistentDataPath);
        var view = new GameObject("View", typeof(Camera));
        view.GetComponent<Camera>().backgroundColor = new Color(1f, 0.5f, 0f, 1f);
        AddConfigured<CameraController>("Cameras", "aspectCamera", view.AddComponent<AspectCamera>());
        return AddConfigured<TexturePhotoService>("Photos", "photoCamera", new GameObject("PhotoCamera", typeof(Camera)).GetComponent<Camera>());
    }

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
        canvas.SetActive(false);
        AddWindow<TakePhotoWindow>(canvas, WindowID.TakePhoto, "photoFrame", canvas.AddComponent<RectTransform>());
        AddWindow<NewPhotoWindow>(canvas, WindowID.NewPhoto, "photoImage", null);
        AddWindow<PhotoAlbumPagesWindow>(canvas, WindowID.PhotoAlbumPages, null, null);
        canvas.AddComponent<WindowManager>();
        canvas.SetActive(true);
        AddConfigured<FullScreenFade>("Fade", "fadeGraphic", canvas.AddComponent<RawImage>());
        var takePhoto = new GameObject("TakePhoto").AddComponent<TakePhotoService>();
        Engine.RunFrame();

        var moment = MemorableMoment.MemorableMomentMametchi01;
        var coins = CurrencyID.Coins.PlayerAmount;
        int coinsBefore = coins.Value;
        MemorableMoment finished = null;
        takePhoto.MakePhotoOf(moment, m => finished = m);
        Engine.RunFrame();
        TakePhotoWindow.Instance.OnPhotoButtonClicked();
        for (int i = 0; i < 10; i++) Engine.RunFrame(0.1f);
        Assert.False(moment.IsComplete);
        NewPhotoWindow.Instance.OnAcceptButtonClicked();
        Assert.True(PhotoAlbumPagesWindow.Instance.IsShowingNewMoment);
        Assert.Null(finished);
        PhotoAlbumPagesWindow.Instance.OnCloseButtonClicked();

        Assert.Same(moment, finished);
        Assert.True(moment.IsComplete);
        Assert.True(moment.HasPhoto());
        Assert.Equal(coinsBefore + 50, coins.Value);
    }

    [Fact]
    public void PhotoOfTheScreenIsStoredOnDiskAndLoadsBackAsTheSameImage()
    {
        var photos = StartPhotos();

        Texture2D photo = photos.MakePhoto(new Rect(10f, 20f, 8f, 4f));
        byte[] image = photo.EncodeToPNG();
        Assert.True(PhotoStorageService.Instance.StorePhoto(photo, "Moment", "moment01", out StoredPhoto stored, PhotoImageType.Png));
        stored.UnloadInstantly();

        StoredPhoto found = PhotoStorageService.Instance.FindStoredPhotoWithFilename("moment01");
        Assert.True(found.ExistsOnDisk);
        var loaded = (Texture2D)found.GetTextureInstantly().texture;
        Assert.Equal(8, loaded.width);
        Assert.Equal(image, loaded.EncodeToPNG());
    }
}
