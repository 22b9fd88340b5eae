using System.Reflection;
using System.Threading;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sessions;
using UnityEngine;
using Xunit;

public class SessionTests
{
    [Fact]
    public void SessionStartsAtSplashCloseAndAgainAfterTheBackgroundTimeout()
    {
        TestGame.Start();
        new GameObject("Windows").AddComponent<WindowManager>();
        var player = PlayerData.Instance;
        Assert.NotNull(ActiveTamagotchi.Instance); // asked for as the scene's pet does; made once the player data is ready
        int sessions = player.TotalNumberOfSessions;
        var session = new GameObject("Session").AddComponent<Session>();
        Engine.RunFrame();
        Assert.True(ServiceLocator.Instance.IsServiceReady<IWindowService>());

        if (Events.Core.OnSplashScreenClosing.DispatchCount == 0)
            Events.Core.OnSplashScreenClosing.Dispatch();
        Assert.True(Session.IsSessionStarted);
        Assert.Equal(sessions + 1, player.TotalNumberOfSessions);

        // A short trip to the background keeps the session.
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Equal(sessions + 1, player.TotalNumberOfSessions);

        // Longer than the timeout (the scene's value, shortened here) starts a new one.
        typeof(Session).GetField("newSessionTimeout", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(session, 0.05f);
        Engine.Pause(true);
        Thread.Sleep(100);
        Engine.Pause(false);
        Assert.Equal(sessions + 2, player.TotalNumberOfSessions);
    }
}
