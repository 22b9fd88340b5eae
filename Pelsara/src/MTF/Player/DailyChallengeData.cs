using System;
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Services;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Objectives;
using Pelsara.MTF.Sheets;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// The daily challenge: each UTC day one minigame objective, drawn from the minigame objectives of
    /// the achievement and career path sheets. Completing the challenge on consecutive days walks a
    /// week of daily rewards; a missed day starts the week over.
    /// </summary>
    [Serializable]
    public class DailyChallengeData : IDailyChallengeService, ISerializationCallbackReceiver
    {
        private const int REWARD_DAYS = 7;

        [SerializeField] private MinigameObjective currentObjective;
        [SerializeField] private DateTime challengeDate;
        [SerializeField] private int currentRewardIndex;
        [NonSerialized] private bool hasGeneratedNewObjective;
        [NonSerialized] private bool isInitialized;

        public MinigameObjective CurrentObjective => currentObjective;
        /// <summary>
        /// True when this session started a new day's challenge.
        /// </summary>
        public bool HasGeneratedNewObjective => hasGeneratedNewObjective;
        public int CurrentRewardIndex => currentRewardIndex;
        public TimeSpan TimeToNewChallenge => challengeDate.AddDays(1) - DateTime.UtcNow;
        public float CurrentProgress => currentObjective == null ? 0f : currentObjective.Progress;
        public DailyReward CurrentReward => DailyRewards[currentRewardIndex];

        /// <summary>
        /// Days before today's are complete, today's is current until its challenge is done, later
        /// days are locked.
        /// </summary>
        public DailyReward[] DailyRewards
        {
            get
            {
                var dailyRewards = new DailyReward[REWARD_DAYS];
                for (int i = 0; i < REWARD_DAYS; i++)
                {
                    bool complete = i < currentRewardIndex || (i == currentRewardIndex && currentObjective != null && currentObjective.IsComplete);
                    dailyRewards[i] = new DailyReward(i, complete ? DailyRewardState.Complete : i == currentRewardIndex ? DailyRewardState.Current : DailyRewardState.Locked);
                }
                return dailyRewards;
            }
        }

        public void Initialize()
        {
            isInitialized = true;
            UpdateChallenge();
            ServiceLocator.Instance.RegisterInstance<IDailyChallengeService>(this);
        }

        /// <summary>
        /// A new UTC day brings a new challenge. Yesterday's challenge completed moves the reward one
        /// day on (after the last day back to the first); otherwise the week starts over.
        /// </summary>
        private void UpdateChallenge()
        {
            DateTime today = DateTime.UtcNow.Date;
            if (currentObjective == null || challengeDate != today)
            {
                bool keepsStreak = currentObjective != null && currentObjective.IsComplete && challengeDate == today.AddDays(-1);
                currentRewardIndex = keepsStreak ? (currentRewardIndex + 1) % REWARD_DAYS : 0;
                if (currentObjective != null)
                    currentObjective.Release();

                currentObjective = CreateRandomObjective();
                challengeDate = today;
                hasGeneratedNewObjective = true;
                Services.SaveFileService.SetDirty();
            }

            if (currentObjective != null)
            {
                currentObjective.OnProgressEvent -= OnProgress;
                currentObjective.OnProgressEvent += OnProgress;
            }
        }

        private static MinigameObjective CreateRandomObjective()
        {
            var records = new List<ObjectiveRecord>();
            AchievementsSheet achievementsSheet = AchievementsSheet.Instance;
            for (int i = 0; achievementsSheet != null && i < achievementsSheet.Count; i++)
                records.Add(achievementsSheet[i].ObjectiveRecord);

            CareerPathsSheet careerPathsSheet = CareerPathsSheet.Instance;
            for (int i = 0; careerPathsSheet != null && i < careerPathsSheet.Count; i++)
                records.Add(careerPathsSheet[i].ObjectiveRecord);

            records.RemoveAll(record => record == null || record.ObjectiveType != ObjectiveType.Minigame);
            if (records.Count == 0)
                return null;

            return (MinigameObjective)records[UnityEngine.Random.Range(0, records.Count)].CreateObjective();
        }

        /// <summary>
        /// An objective replaced by a load stops listening.
        /// </summary>
        private void OnProgress(Objective objective)
        {
            if (objective != currentObjective)
            {
                objective.Release();
                return;
            }

            Events.Game.DailyChallenges.OnProgress.Dispatch(objective);
            if (objective.IsComplete)
            {
                Events.Game.DailyChallenges.OnCompleted.Dispatch(objective);
                AchievementEvent.Send(AchievementEvent.AchievmentType.daily_challenge, objective.AnalyticsName);
            }

            Services.SaveFileService.SetDirty();
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
        }

        /// <summary>
        /// A load may bring another objective; once initialized it is followed like the first.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            if (isInitialized)
                UpdateChallenge();
        }
    }
}
