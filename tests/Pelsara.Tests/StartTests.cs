// J1: the game starts as examples/Player starts it, through the game's own start sequence.
using System;
using System.IO;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Sessions;
using Xunit;

public class StartTests
{
    [Fact]
    public void OnAFreshSaveTheStartOpensTheFirstTutorialsWindow()
    {
        var window = Player.Start(Path.Combine(Path.GetTempPath(), "pelsara-start-" + Guid.NewGuid().ToString("N")));

        Assert.NotNull(window);
        Assert.Equal(WindowState.Shown, window.State);
        Assert.Same(TutorialID.Values[0].WindowID, window.ID);
        Assert.True(Services.References.SaveFileService.IsReady);
        Assert.True(Session.IsSessionStarted);
    }
}
