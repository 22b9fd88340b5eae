// The game starts as examples/Player starts it, through the game's own start sequence. The sequence runs once a
// process (its initializer and start events are static), so the player runs in a process of its own.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Onboarding;
using Xunit;

public class StartTests
{
    [Fact]
    public void OnAFreshSaveTheStartOpensTheFirstTutorialsWindow()
    {
        TestGame.Load();
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
        start.ArgumentList.Add(Path.Combine(Path.GetTempPath(), "pelsara-start-" + Guid.NewGuid().ToString("N")));
        // Then the first room, and a popup over it.
        start.ArgumentList.Add(WindowID.RoomWindowIDs.MainRoom.Name);
        start.ArgumentList.Add(WindowID.Reward.Name);
        using Process player = Process.Start(start);
        var warnings = player.StandardError.ReadToEndAsync();
        string output = player.StandardOutput.ReadToEnd();
        player.WaitForExit();

        Assert.Equal(0, player.ExitCode);
        // The session starts at the splash's close, once the save and the player data are ready.
        Assert.Contains("Session started", warnings.Result);
        Assert.Contains("First window open: " + TutorialID.Values[0].WindowID.Name, output);
        // The core scene holds the game camera, the full-screen fade and the loading overlay.
        Assert.Contains("Game camera: Main Camera, fade: FullScreenFade, loading overlay: LoadingOverlay", output);
        // The popup leaves the room under it open.
        string[] open = output.Split('\n').Last(line => line.StartsWith("Open windows: ")).Substring(14).Trim().Split(", ");
        Assert.Contains(WindowID.RoomWindowIDs.MainRoom.Name, open);
        Assert.Contains(WindowID.Reward.Name, open);
    }
}
