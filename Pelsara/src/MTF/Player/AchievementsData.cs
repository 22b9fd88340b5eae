/*
 * Keeps a list that pairs each achievement ID with its objective. The list is filled from the
 * achievements sheet when Initialize runs and again after every later load. Each objective's
 * progress event is hooked to OnProgress. OnProgress sends the objective's Progress under the
 * achievement's platform ID and marks the save file dirty. An objective that a load has dropped
 * from the list releases itself on its next report.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.GameActivities;
using Pelsara.Framework.Services;
using Pelsara.MTF.Objectives;
using Pelsara.MTF.Sheets;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// The player's progress toward each achievement of the achievements sheet, one objective an
    /// achievement. Each step of progress is reported to the game activities platform as a fraction.
    /// </summary>
    [Serializable]
    public class AchievementsData : ISerializationCallbackReceiver
    {
        /// <summary>
        /// Serialized inside the list, so each objective's own saved fields come back with a load.
        /// </summary>
        [Serializable]
        private class Achievement
        {
            [SerializeField] private string achievementID;
            [SerializeField] private Objective objective;

            public Achievement(string achievementID, Objective objective)
            {
                this.achievementID = achievementID;
                this.objective = objective;
            }

            public string AchievementID => achievementID;
            public Objective Objective => objective;
        }

        [SerializeField] private List<Achievement> achievements = new List<Achievement>();
        /// <summary>
        /// Not saved, so a load made before Initialize leaves the sheet unread.
        /// </summary>
        [NonSerialized] private bool isInitialized;

        public void Initialize()
        {
            isInitialized = true;
            TrackAchievements();
        }

        /// <summary>
        /// Achievements of the sheet not tracked yet get a new objective.
        /// </summary>
        private void TrackAchievements()
        {
            // Drops broken entries from a load before the lookups below read AchievementID and
            // Objective.
            achievements.RemoveAll(achievement => achievement == null || achievement.Objective == null);

            AchievementsSheet achievementsSheet = AchievementsSheet.Instance;
            // Without a sheet no achievements are added, but the existing ones are still hooked up
            // below.
            string[] achievementIDs = achievementsSheet != null ? achievementsSheet.PrimaryKeys : new string[0];
            for (int i = 0; i < achievementIDs.Length; i++)
            {
                string achievementID = achievementIDs[i];
                // An ID already present keeps its saved objective; IDs no longer on the sheet stay
                // in the list.
                if (!achievements.Exists(achievement => achievement.AchievementID == achievementID))
                    achievements.Add(new Achievement(achievementID, AchievementsSheet.GetObjectiveRecord(achievementID).CreateObjective()));
            }

            for (int i = 0; i < achievements.Count; i++)
            {
                // Removing first keeps the handler attached only once, however often this runs.
                achievements[i].Objective.OnProgressEvent -= OnProgress;
                achievements[i].Objective.OnProgressEvent += OnProgress;
            }
        }

        /// <summary>
        /// An objective no longer tracked, left from before a load, stops listening.
        /// </summary>
        private void OnProgress(Objective objective)
        {
            // Matched by reference against the current list.
            Achievement achievement = achievements.Find(a => a.Objective == objective);
            if (achievement == null)
            {
                objective.Release();
                return;
            }

            GameActivitiesService gameActivitiesService = ServiceLocator.Instance.GetInstance<GameActivitiesService>();
            // Without the service, progress still marks the save dirty but reaches no platform.
            if (gameActivitiesService != null)
                gameActivitiesService.Provider.ReportAchievementProgress(AchievementsSheet.GetGPGSIDPelsara(achievement.AchievementID), objective.Progress);

            Services.SaveFileService.SetDirty();
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            if (achievements == null)
                achievements = new List<Achievement>();

            // Before Initialize, a load only repairs the list.
            if (isInitialized)
                TrackAchievements();
        }
    }
}
