/*
 * Schedules the game's local notifications on top of NotificationServiceBase and keeps push
 * registration in line with the player's notification setting. Once its PlayerData dependency is
 * ready, Initialize subscribes to setting changes and registers the service with the
 * ServiceLocator; until then ShowNotifications reports false. ScheduleNotifications always queues
 * a come-back reminder. After the last mandatory tutorial it adds evolution, gift and
 * daily-challenge reminders, a sleeping reminder at night, and one stat reminder for whichever
 * stat is expected to cross its threshold first. Every request passes through a private filter
 * that drops anything due in under ten seconds.
 */
using System;
using System.Linq;
using DeltaDNA;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.General;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.DayNightSwitching;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.Notifications;
using UnityEngine;

namespace Pelsara.MTF.Notifications
{
    [ServiceInterface]
    [TweakableClass("General")]
    [DependsOn(typeof(PlayerData))]
    public class NotificationService : NotificationServiceBase
    {
        /// <summary>
        /// Set only by the tweak action and never cleared, so once on it adds a 30-second test to
        /// every scheduling pass.
        /// </summary>
        private bool showTestNotification;
        
        private string NotificationTitle => LocalizationKeys.NotificationsTitle.Localized;

        protected override bool ShowNotifications
        {
            get
            {
                // Registration happens at the end of Initialize, so notifications stay off until
                // the dependencies are ready and setup has run.
                if (!ServiceLocator.Instance.IsServiceReady<NotificationService>())
                    return false;

                return PlayerData.Settings.SendNotifications;
            }
        }

        protected override void ScheduleNotifications ()
        {			
            ScheduleComeBackNotification();
            
            if (showTestNotification)
                ScheduleLocalNotification(TimeSpan.FromSeconds(30), NotificationTitle, "Test notification");
            
            // Before the last mandatory tutorial is complete, only the come-back and test
            // notifications are scheduled.
            if (!TutorialID.LastMandatoryTutorial.IsComplete)
                return;
            
            ScheduleEvolutionNotifications();
            ScheduleGiftNotifications();
            ScheduleDailyChallengeNotification();

            // At night sleepiness gets its own message with the default threshold of 0; by day it
            // competes with the other stats instead.
            if (!DayNightSwitcher.Instance.IsDay)
            {
                ScheduleStatNotification(StatType.Sleepiness, LocalizationKeys.NotificationsSleeping);
            }

            // Only one threshold reminder is scheduled, for the stat picked here.
            var statType = GetFirstUpcomingStatNotification();

            if (statType == StatType.Hunger)
            {
                ScheduleStatNotification(StatType.Hunger, LocalizationKeys.NotificationsHunger, GeneralSheet.Notifications.HungerThreshold);
            }
            else if (statType == StatType.Happiness)
            {
                ScheduleStatNotification(StatType.Happiness, LocalizationKeys.NotificationsHappiness, GeneralSheet.Notifications.HappinessThreshold);
            }
            else if (statType == StatType.Urgency)
            {
                ScheduleStatNotification(StatType.Urgency, LocalizationKeys.NotificationsUrgency, GeneralSheet.Notifications.UrgencyThreshold);
            }
            else if (statType == StatType.Sleepiness)
            {
                ScheduleStatNotification(StatType.Sleepiness, LocalizationKeys.NotificationsSleepy, GeneralSheet.Notifications.SleepThreshold);
            }
        }

        private StatType GetFirstUpcomingStatNotification ()
        {
            var statTypes = new System.Collections.Generic.Dictionary<StatType, float>();
            statTypes.Add(StatType.Hunger, GetTimeTillStatNotification(StatType.Hunger, GeneralSheet.Notifications.HungerThreshold));
            statTypes.Add(StatType.Happiness, GetTimeTillStatNotification(StatType.Happiness, GeneralSheet.Notifications.HappinessThreshold));
            statTypes.Add(StatType.Urgency, GetTimeTillStatNotification(StatType.Urgency, GeneralSheet.Notifications.UrgencyThreshold));
            if (DayNightSwitcher.Instance.IsDay)
                statTypes.Add(StatType.Sleepiness, GetTimeTillStatNotification(StatType.Sleepiness, GeneralSheet.Notifications.SleepThreshold));

            // Ordering by IsNaN puts false first, so stats with no predicted time sort last, and
            // the rest sort by ascending time. Example: Hunger 300, Happiness NaN and Urgency 120
            // select Urgency. At least three entries always exist, so First has something to
            // return.
            return statTypes.OrderBy(i => float.IsNaN(i.Value)).ThenBy(i => i.Value).First().Key;
        }

        private float GetTimeTillStatNotification (StatType statType, float threshold)
        {
            return ActiveTamagotchi.Instance.Stats[statType].GetRemainingDrainTime(threshold);
        }

        private void ScheduleEvolutionNotifications ()
        {
            var remainingTime = ActiveTamagotchi.Instance.Evolution.EvolutionRemainingTime;

            if (remainingTime > 0)
            {
                ScheduleLocalNotification(TimeSpan.FromSeconds(remainingTime), NotificationTitle, LocalizationKeys.NotificationsEvolution.FormatLocalized(ActiveTamagotchi.Instance.TamagotchiID.DisplayName));
            }
        }

        private void ScheduleStatNotification (StatType statType, LocalizationKey localizationKey, float threshold = 0f)
        {
            var stat = ActiveTamagotchi.Instance.Stats[statType];
            // Recharging stats are timed until recharged and others until they drain to the
            // threshold; a NaN time schedules nothing.
            var remainingTime = stat.FillType == StatFillType.Recharging ? stat.GetRemainingRechargeTime() : stat.GetRemainingDrainTime(threshold);

            if (float.IsNaN(remainingTime))
                return;
            
            ScheduleLocalNotification(TimeSpan.FromSeconds(remainingTime), NotificationTitle, localizationKey.FormatLocalized(ActiveTamagotchi.Instance.TamagotchiID.DisplayName));
        }

        private void ScheduleComeBackNotification ()
        {
            ScheduleLocalNotification(TimeSpan.FromHours(GeneralSheet.Notifications.ComeBackDurationInHours), NotificationTitle, LocalizationKeys.NotificationsComeBack.FormatLocalized(ActiveTamagotchi.Instance.TamagotchiID.DisplayName));
        }

        private void ScheduleGiftNotifications ()
        {
            var remainingTime = Pelsara.Framework.Services.Services.GiftsService.NextGiftRemainingTime;

            if (remainingTime > 0)
            {
                ScheduleLocalNotification(TimeSpan.FromSeconds(remainingTime), NotificationTitle, LocalizationKeys.NotificationsGiftsBracket1.Localized);
            }
        }

        private void ScheduleDailyChallengeNotification ()
        {
            var timeToNewChallenge = Pelsara.Framework.Services.Services.DailyChallengeService.TimeToNewChallenge;
            
            // The new-challenge notice is requested regardless of progress.
            ScheduleLocalNotification(timeToNewChallenge, NotificationTitle, LocalizationKeys.NotificationsDailyChallengeNew.Localized);
            
            var challengeComplete = Pelsara.Framework.Services.Services.DailyChallengeService.CurrentProgress >= 1f;
            
            if (challengeComplete)
                return;

            var notificationWarningTimeSpan = TimeSpan.FromHours(GeneralSheet.Notifications.DailyChallengeWarningInHours);

            // The low-time warning fires the configured number of hours before reset, and only if
            // reset is further away than that. Example: reset in 10 h with a 3 h warning fires in
            // 7 h, while reset in 2 h skips the warning.
            if (timeToNewChallenge > notificationWarningTimeSpan)
            {
                ScheduleLocalNotification(timeToNewChallenge - notificationWarningTimeSpan, NotificationTitle, LocalizationKeys.NotificationsDailyChallengeLowTime.Localized);
            }
        }

        /// <summary>
        /// Calls inside this class resolve to this method, so every notification above must meet
        /// the minimum delay before it reaches the base implementation.
        /// </summary>
        private void ScheduleLocalNotification (TimeSpan targetFireTimeSpan, string targetTitle, string targetMessage)
        {
            if (targetFireTimeSpan.TotalSeconds < 10)//Only allow notifications scheduled 10 seconds from now or more.
                return;
            
            base.ScheduleLocalNotification(targetFireTimeSpan, targetTitle, targetMessage);
        }

        protected override void Awake ()
        {
            base.Awake();
            // Initialize runs only after the DependsOn services are ready.
            this.WaitForDependencies(Initialize);
        }

        private void OnDestroy ()
        {
            PlayerData.Settings.SendNotifications.OnUpdatedEvent -= OnSettingChanged;
        }

        private void OnSettingChanged ()
        {
            RegisterForAllNotifications();
        }

        private void RegisterForAllNotifications ()
        {
            // Refreshes the base registration, then registers or unregisters DeltaDNA push on both
            // Android and iOS to match the current setting.
            RegisterForNotifications();

            if (PlayerData.Settings.SendNotifications)
            {
                DDNA.Instance.AndroidNotifications.RegisterForPushNotifications();
                DDNA.Instance.IosNotifications.RegisterForPushNotifications();
            }
            else
            {
                DDNA.Instance.AndroidNotifications.UnregisterForPushNotifications();
                DDNA.Instance.IosNotifications.UnregisterForPushNotifications();
            }
        }

        private void Initialize ()
        {
            PlayerData.Settings.SendNotifications.OnUpdatedEvent += OnSettingChanged;
            
            // With the setting off nothing is registered at startup; a later change is handled
            // through OnSettingChanged.
            if (PlayerData.Settings.SendNotifications)
                RegisterForAllNotifications();

            ServiceLocator.Instance.RegisterInstance(this);
        }

        [TweakAction]
        private void RequestNotificationAccess ()
        {
            RegisterForAllNotifications();
        }

        [TweakAction]
        private void TestNotificationIn30Seconds ()
        {
            // The test notification is only queued the next time ScheduleNotifications runs.
            RegisterForAllNotifications();
            this.showTestNotification = true;
        }
    }
}
