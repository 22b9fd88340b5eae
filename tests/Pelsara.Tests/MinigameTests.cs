/*
 * Tests how the stack minigame cuts a platform against the one beneath it, and how the AR anchor
 * places content on detected planes. Platform sizes and offsets below are in units where a full
 * platform is 1 wide. The AR test reports planes through the ARKit session interface and watches
 * where the anchored town ends up.
 */
using System.Collections.Generic;
using System.Reflection;
using Pelsara.LaneRacers.Graphics;
using Pelsara.MTF.AR;
using Pelsara.MTF.Minigames.Stack;
using UnityEngine;
using UnityEngine.XR.iOS;
using Xunit;
using static TestGame;

public class MinigameTests
{
    /// A platform whose mesh is half a unit wide, as the stack prefabs: a scale of 2 makes it 1 wide.
    static StackPlatform Platform(GameObject cutoff, GameObject particle, Vector3 position)
    {
        var go = new GameObject("Platform");
        // The host stays inactive while the cutoff and particle fields are set, and is activated
        // only after its position and scale are applied.
        go.SetActive(false);
        var mesh = new GameObject("Mesh");
        mesh.transform.SetParent(go.transform, false);
        mesh.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(0.5f, 0.1f, 0.5f)) };
        mesh.AddComponent<MeshRenderer>();
        mesh.AddComponent<MaterialProperties>();
        var platform = Set(Set(go.AddComponent<StackPlatform>(), "defaultCutoff", cutoff), "particleCut", particle);
        go.transform.position = position;
        go.transform.localScale = new Vector3(2f, 1f, 2f);
        go.SetActive(true);
        return platform;
    }

    [Fact]
    public void StackPlatformStoppedOffCentreIsCutToTheOverlapWithThePlatformBelow()
    {
        TestGame.Load();
        var cutoff = new GameObject("Cutoff");
        cutoff.SetActive(false);
        cutoff.AddComponent<MaterialProperties>();
        cutoff.AddComponent<StackCutoff>();
        var particle = new GameObject("Particle");
        var below = Platform(cutoff, particle, Vector3.zero);
        var top = Platform(cutoff, particle, new Vector3(0f, 0.1f, 0f));

        top.InitializePlatform(below, 0.6f, 1f, null);
        // Fifteen frames of movement. The stop offset is not fixed; any value from 0.05 to 0.55 is
        // accepted.
        for (int i = 0; i < 15; i++)
            Engine.RunFrame();
        top.KillMovement();
        float offset = top.transform.position.x;

        Assert.InRange(offset, 0.05f, 0.55f);
        Assert.Equal(StackPlatform.Placement.Hit, top.PlacementStatus(0.05f));
        // Worked case with an offset of 0.3: the top platform spans −0.2 to 0.8 and the one below
        // spans −0.5 to 0.5. The overlap is 0.7 wide (1 − offset) and centred at 0.15 (offset /
        // 2). The cut-off piece is 0.3 wide and gets a scale of 0.6, twice its width, like the
        // platforms whose scale of 2 makes them 1 unit wide.
        top.CutPlatform();
        Assert.Equal(1f - offset, top.PlatformSize.x, 3);
        Assert.Equal(offset / 2f, top.transform.position.x, 3);
        var piece = Object.FindObjectOfType<StackCutoff>();
        Assert.Equal(2f * offset, piece.transform.localScale.x, 3);
    }

    [Fact]
    public void StackPlatformBesideThePlatformBelowMisses()
    {
        TestGame.Load();
        var below = Platform(new GameObject("Cutoff"), new GameObject("Particle"), Vector3.zero);
        // The top platform has no cutoff or particle, and the miss check runs without them.
        var top = Platform(null, null, new Vector3(0f, 0.1f, 0f));
        // Movement is stopped before any frame runs, so the platform stays at its starting place.
        top.InitializePlatform(below, 1.2f, 1f, null);
        top.KillMovement();

        Assert.Equal(StackPlatform.Placement.Miss, top.PlacementStatus(0.05f));
    }

    [Fact]
    public void ARSetupPlacesTheTownOnTheLargestPlaneUntilItIsFixated()
    {
        TestGame.Load();
        var device = UnityARSessionNativeInterface.GetARSessionNativeInterface();
        // Resets the shared session interface, so no earlier planes remain.
        device.Reset();
        new GameObject("AR").AddComponent<ARService>();
        var town = new GameObject("Town").transform;
        var anchorObject = new GameObject("PlaneAnchor");
        anchorObject.SetActive(false);
        var anchor = Set(anchorObject.AddComponent<PlaneAnchorService>(), "anchoredContent", town);
        anchorObject.SetActive(true);
        var acceptable = new List<bool>();
        anchor.OnPlaneStatusUpdatedEvent += (plane, ok) => acceptable.Add(ok);

        // The 0.2 × 0.2 table is judged not acceptable. The 1 × 1 floor is acceptable, and the
        // town moves to its centre: (1, −1, 3) + (0.5, 0, 0) = (1.5, −1, 3). The table growing to
        // 0.3 raises no further status event and does not move the town.
        device.ReportPlane("table", Matrix4x4.TRS(new Vector3(0f, 0f, 2f), Quaternion.identity, Vector3.one), Vector3.zero, new Vector3(0.2f, 0f, 0.2f));
        device.ReportPlane("floor", Matrix4x4.TRS(new Vector3(1f, -1f, 3f), Quaternion.identity, Vector3.one), new Vector3(0.5f, 0f, 0f), new Vector3(1f, 0f, 1f));
        device.ReportPlane("table", Matrix4x4.TRS(new Vector3(0f, 0f, 2f), Quaternion.identity, Vector3.one), Vector3.zero, new Vector3(0.3f, 0f, 0.3f));
        Assert.Equal(new[] { false, true }, acceptable);
        Assert.Equal(new Vector3(1.5f, -1f, 3f), town.position);

        // The offset (0.5, 0.25) moves the town by 0.5 on x and 0.25 on z, from (1.5, −1, 3) to
        // (2, −1, 3.25).
        anchor.AddOffsetDelta(new Vector2(0.5f, 0.25f));
        anchor.FixateAnchor();
        // Once the anchor is fixated, a larger plane neither moves the town nor adds a status
        // event.
        device.ReportPlane("hall", Matrix4x4.TRS(new Vector3(5f, -1f, 5f), Quaternion.identity, Vector3.one), Vector3.zero, new Vector3(4f, 0f, 4f));
        Assert.Equal(new Vector3(2f, -1f, 3.25f), town.position);
        Assert.True(anchor.IsFixated);
        Assert.Equal(2, acceptable.Count);
    }
}
