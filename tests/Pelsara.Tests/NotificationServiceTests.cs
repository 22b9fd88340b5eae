/*
 * Tests the game's notification service using the test engine and the fake
 * AndroidNotificationCenter. Each test starts a game, adds the service on a new object, and runs
 * frames until the service locator reports it ready. It then pauses the engine to stand for the
 * app going to the background. A pause is expected to fill AndroidNotificationCenter.Scheduled,
 * and unpausing is expected to empty it again. The first test checks the come-back reminder and
 * the player's opt-out setting. The second checks that by night the wake-up reminder is timed to
 * the rest of sleepiness's recharge.
 */
using System;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Localizations;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.DayNightSwitching;
using Pelsara.MTF.Gameplay.Gifts;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Onboarding;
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
        // Readiness can take several frames; the loop stops after ten, so a service that never
        // gets ready fails the assert below instead of hanging the run.
        for (int i = 0; i < 10 && !ServiceLocator.Instance.IsServiceReady<NotificationService>(); i++)
            Engine.RunFrame();
        Assert.True(ServiceLocator.Instance.IsServiceReady<NotificationService>());
        // Nothing may be scheduled while in the foreground, so any reminder found after the pause
        // comes from the pause alone.
        Assert.Empty(AndroidNotificationCenter.Scheduled);

        Engine.Pause(true);
        // The reminder is matched on its localized text with the pet's name filled in; Single
        // fails if no reminder or more than one has this text.
        string comeBack = LocalizationKeys.NotificationsComeBack.FormatLocalized(ActiveTamagotchi.Instance.TamagotchiID.DisplayName);
        var reminder = AndroidNotificationCenter.Scheduled.Single(n => n.Text == comeBack);
        // The fire time is measured from now, just after scheduling, so up to six minutes short of
        // the sheet's hours is allowed; a 24-hour setting would pass from 23.9 to 24 hours.
        Assert.InRange(reminder.FireTime - DateTime.Now, TimeSpan.FromHours(GeneralSheet.Notifications.ComeBackDurationInHours - 0.1),
            TimeSpan.FromHours(GeneralSheet.Notifications.ComeBackDurationInHours));
        Engine.Pause(false);
        Assert.Empty(AndroidNotificationCenter.Scheduled);

        // With the setting off, going to the background must schedule nothing.
        PlayerData.Settings.SendNotifications.Set(false);
        Engine.Pause(true);
        Assert.Empty(AndroidNotificationCenter.Scheduled);
        Engine.Pause(false);
    }

    [Fact]
    public void AtNightTheWakeUpReminderIsScheduledForWhenSleepinessIsFull()
    {
        TestGame.Start();
        // Uses the same save key form the onboarding tests read, so the game counts as past the
        // mandatory tutorials.
        Pelsara.Framework.Services.Services.SaveFileService.SetBool("TutorialID/Played/" + TutorialID.LastMandatoryTutorial.EnumItemGuid, true);
        DayNightSwitcher switcher = new GameObject("DayNight").AddComponent<DayNightSwitcher>();
        switcher.SetToNightInstantly();
        Stat sleepiness = ActiveTamagotchi.Instance.Stats[StatType.Sleepiness];
        // Sleepiness at half by night gives the reminder a known, nonzero recharge time to match.
        sleepiness.SetValue(0.5f);
        new GameObject("Gifts").AddComponent<GiftsService>();
        new GameObject("Notifications").AddComponent<NotificationService>();
        for (int i = 0; i < 10 && !ServiceLocator.Instance.IsServiceReady<NotificationService>(); i++)
            Engine.RunFrame();
        // A later frame reads the needs with the pet's durations, as the needs bars do.
        Engine.RunFrame();

        Engine.Pause(true);
        string wakeUp = LocalizationKeys.NotificationsSleeping.FormatLocalized(ActiveTamagotchi.Instance.TamagotchiID.DisplayName);
        var reminder = AndroidNotificationCenter.Scheduled.Single(n => n.Text == wakeUp);
        // Both sides are in seconds; the fire time may differ from the stat's remaining recharge
        // time by a minute either way.
        Assert.InRange((reminder.FireTime - DateTime.Now).TotalSeconds, sleepiness.GetRemainingRechargeTime() - 60, sleepiness.GetRemainingRechargeTime() + 60);
        Engine.Pause(false);
        switcher.SetToDayInstantly();
    }
}
