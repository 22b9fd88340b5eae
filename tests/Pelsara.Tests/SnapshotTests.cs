/*
 * Checks the snapshot system in a hand-built scene: CreateSnapshotSystem places a camera spot
 * under a pivot, plus a SnapshotSystem holding a renderer template with two cameras. One test
 * loads a SnapshotTexture of a pet and uses a Probe, called before the shot, to see where the pet
 * sits while rendered and that it is put back. The other test acquires a renderer, streams to it,
 * releases it, and checks that the pool hands the same renderer back with its camera off.
 */
using System.Reflection;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Snapshots;
using Pelsara.MTF.Snapshots.Camera;
using Pelsara.MTF.Visuals.Lighting;
using UnityEngine;
using Xunit;
using static TestGame;

public class SnapshotTests
{
    /// <summary>
    /// Records the layer and parent the object has when the snapshot calls it. The starting -1
    /// shows that no shot happened.
    /// </summary>
    public class Probe : MonoBehaviour, IOnBeforeSnapshot
    {
        public int LayerInShot = -1;
        public Transform ParentInShot;
        public void OnBeforeSnapshot() { LayerInShot = gameObject.layer; ParentInShot = transform.parent; }
    }

    /// The snapshot spot under its pivot (returned) and the snapshot system with its renderer template, as the core
    /// scene holds them.
    static Transform CreateSnapshotSystem()
    {
        TestGame.Load();
        new GameObject("Locator").AddComponent<LocatorService>();
        new GameObject("Lighting").AddComponent<LightingController>();
        var pivot = new GameObject("Pivot");
        var spot = new GameObject("DefaultSpot");
        // The spot and the system are built while inactive, so their serialized fields are set
        // before their Awake runs on activation.
        spot.SetActive(false);
        spot.transform.SetParent(pivot.transform, false);
        Set(spot.AddComponent<SnapshotCameraPositionReporter>(), "snapshotCameraLocationID", SnapshotCameraLocationID.Default);
        spot.SetActive(true);

        var system = new GameObject("Snapshots");
        system.SetActive(false);
        var template = new GameObject("Renderer");
        template.transform.SetParent(system.transform, false);
        var renderer = template.AddComponent<SnapshotRenderer>();
        foreach (var field in new[] { "snapshotCamera", "fullscreenCamera" })
        {
            var camera = new GameObject(field, typeof(Camera));
            camera.transform.SetParent(template.transform, false);
            Set(renderer, field, camera.AddComponent<AspectCamera>());
        }
        Set(system.AddComponent<SnapshotSystem>(), "template", renderer);
        system.SetActive(true);
        return pivot.transform;
    }

    [Fact]
    public void SnapshotTextureRendersTheObjectAtTheCameraSpotAndPutsItBack()
    {
        var pivot = CreateSnapshotSystem();

        var pet = new GameObject("Pet");
        var probe = pet.AddComponent<Probe>();
        ILoadableTexture snapshot = new SnapshotTexture(pet, SnapshotCameraLocationID.Default, Resources.Load<LightingConfiguration>("Lighting/DefaultSnapshot"), SnapshotSize.Small);
        Loader.Load(snapshot);

        // Small gives 128 by 128 pixels. During the shot the pet is on the snapshot layer under
        // the spot's pivot; afterwards it is back at the root, on the default layer, and active.
        Assert.Equal(128, snapshot.Texture.texture.width);
        Assert.Equal(128, snapshot.Texture.texture.height);
        Assert.Equal(Layers.SNAPSHOT, probe.LayerInShot);
        Assert.Same(pivot, probe.ParentInShot);
        Assert.Null(pet.transform.parent);
        Assert.Equal(Layers.DEFAULT, pet.layer);
        Assert.True(pet.activeSelf);

        Loader.Unload(snapshot);
        Assert.False(snapshot.IsLoaded);
    }

    [Fact]
    public void ARendererReleasedFromItsStreamStopsDrawing()
    {
        CreateSnapshotSystem();
        IRendererInstance renderer = SnapshotSystem.Acquire();
        renderer.StreamPrefab(new GameObject("Pet"), SnapshotCameraLocationID.Default, SnapshotSize.Small, new RenderTexture(128, 128, 16));
        var camera = ((SnapshotRenderer)renderer).transform.Find("snapshotCamera").GetComponent<Camera>();
        Assert.True(camera.enabled);

        SnapshotSystem.Release(renderer);
        // Release returns the renderer to the pool, so the next Acquire hands out the same
        // instance. Its camera, found by the name CreateSnapshotSystem gave it, is disabled.
        Assert.Same(renderer, SnapshotSystem.Acquire());
        Assert.False(camera.enabled);
    }
}
