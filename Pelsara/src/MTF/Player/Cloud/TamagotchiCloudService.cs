using System;
using Pelsara.Framework.CloudSaving;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Services;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.General;
using Pelsara.MTF.Tools;
using UnityEngine;

namespace Pelsara.MTF.Player.Cloud
{
    /// <summary>
    /// Keeps the save file in the cloud through the registered ICloudSavingProvider. At start it
    /// fetches the cloud save: one with more play time than the local save is offered for restore
    /// (the save file choice window), otherwise the local save is used at once. The cloud is only
    /// overwritten, after every save, once that choice is made.
    /// </summary>
    [ServiceInterface(Name = "CloudSavingService")]
    public class TamagotchiCloudService : AutoRegisterService<TamagotchiCloudService>
    {
        ICloudSavingProvider provider;
        SaveFileData cloudSaveFileData;
        bool isCloudSaveRestorable;

        public event Action OnCloudSaveDataAvailableEvent;
        public event Action OnCloudSaveDataFailureEvent;

        public SaveFileData CloudSaveFileData => cloudSaveFileData;

        public bool IsCloudSaveRestorable => isCloudSaveRestorable;

        /// <summary>
        /// Without a provider, or when fetching fails, the failure event tells the caller to go on
        /// with the local save.
        /// </summary>
        public void Initialize()
        {
            provider = ServiceLocator.Instance.GetInstance<ICloudSavingProvider>();
            if (provider == null)
            {
                OnRetrieveData(CloudOperationResult.NoGameActivitiesService);
                return;
            }

            provider.OnRetrieveDataEvent += OnRetrieveData;
            provider.RetrieveData();
        }

        /// <summary>
        /// Writes the cloud save over the local one; the save file is marked ready by the caller.
        /// </summary>
        public void Restore()
        {
            isCloudSaveRestorable = false;
            SendCloudConnectEvent(true, true);
            Services.SaveFileService.RestoreSaveFileData(cloudSaveFileData);
            AllowOverwriting();
        }

        /// <summary>
        /// The local save is kept, and the cloud save goes.
        /// </summary>
        public void Clear()
        {
            isCloudSaveRestorable = false;
            SendCloudConnectEvent(true, false);
            cloudSaveFileData = null;
            if (provider != null)
                provider.ClearData();
            AllowOverwriting();
        }

        void OnRetrieveData(CloudOperationResult result)
        {
            if (provider != null)
                provider.OnRetrieveDataEvent -= OnRetrieveData;

            cloudSaveFileData = result == CloudOperationResult.Success ? SaveFileData.FromJsonString(provider.CachedData) : null;
            if (cloudSaveFileData == null)
            {
                Debug.Log("[CloudSave] No cloud save: " + result);
                if (OnCloudSaveDataFailureEvent != null)
                    OnCloudSaveDataFailureEvent();
                return;
            }

            SaveFileData localSaveFileData = Services.SaveFileService.GetSaveFileData();
            isCloudSaveRestorable = DevelopmentSettings.AlwaysProposeCloudSaveFile || cloudSaveFileData.TotalPlayDuration > localSaveFileData.TotalPlayDuration;
            if (isCloudSaveRestorable)
            {
                if (OnCloudSaveDataAvailableEvent != null)
                    OnCloudSaveDataAvailableEvent();
                return;
            }

            SendCloudConnectEvent(false, false);
            AllowOverwriting();
            Services.SaveFileService.SetReady();
        }

        void AllowOverwriting()
        {
            if (provider == null)
                return;

            provider.ToggleAllowDataOverwriting(true);
            Services.SaveFileService.OnAfterSavedEvent -= StoreData;
            Services.SaveFileService.OnAfterSavedEvent += StoreData;
        }

        void StoreData()
        {
            SaveFileData saveFileData = Services.SaveFileService.GetSaveFileData();
            provider.StoreData(saveFileData.ToJsonString(), saveFileData.TotalPlayDuration);
        }

        void SendCloudConnectEvent(bool restoreCloudProposed, bool overwriteLocal)
        {
            SaveFileData localSaveFileData = Services.SaveFileService.GetSaveFileData();
            CloudConnectEvent.Send(cloudSaveFileData != null, cloudSaveFileData != null ? cloudSaveFileData.LevelIndex : -1,
                localSaveFileData.LevelIndex, cloudSaveFileData != null ? (float)cloudSaveFileData.TotalPlayDuration.TotalMinutes : 0f,
                (float)localSaveFileData.TotalPlayDuration.TotalMinutes, restoreCloudProposed, overwriteLocal);
        }
    }
}
