using System;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Localizations;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Notifications;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Unity.Notifications.Android;
using UnityEngine;
using Xunit;

public class NotificationServiceTests
{
    [Fact]
    public void GoingToTheBackgroundSchedulesTheComeBackReminder()
    {
        TestGame.Start();
        Assert.NotNull(ActiveTamagotchi.Instance);
        new GameObject("Notifications").AddComponent<NotificationService>();
        for (int i = 0; i < 10 && !ServiceLocator.Instance.IsServiceReady<NotificationService>(); i++)
            Engine.RunFrame();
        Assert.True(ServiceLocator.Instance.IsServiceReady<NotificationService>());
        Assert.Empty(AndroidNotificationCenter.Scheduled);

        Engine.Pause(true);
        string comeBack = LocalizationKeys.NotificationsComeBack.FormatLocalized(ActiveTamagotchi.Instance.TamagotchiID.DisplayName);
        var reminder = AndroidNotificationCenter.Scheduled.Single(n => n.Text == comeBack);
        Assert.InRange(reminder.FireTime - DateTime.Now, TimeSpan.FromHours(GeneralSheet.Notifications.ComeBackDurationInHours - 0.1),
            TimeSpan.FromHours(GeneralSheet.Notifications.ComeBackDurationInHours));
        Engine.Pause(false);
        Assert.Empty(AndroidNotificationCenter.Scheduled);

        PlayerData.Settings.SendNotifications.Set(false);
        Engine.Pause(true);
        Assert.Empty(AndroidNotificationCenter.Scheduled);
        Engine.Pause(false);
    }
}
