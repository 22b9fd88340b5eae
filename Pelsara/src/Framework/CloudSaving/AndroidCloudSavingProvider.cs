/*
 * Stores and reads the game's save as UTF-8 JSON text in one Play Games saved game, and reports
 * each store or read outcome through OnStoreDataEvent or OnRetrieveDataEvent. Every operation goes
 * through Open, which fails early with NotAuthenticated when no player is signed in. Otherwise
 * Open opens the saved game, lets Play Games settle conflicts by keeping the copy with the longest
 * playtime, and hands the metadata to the commit, read or delete call. A successful read also
 * fills CachedData, which ClearData empties.
 */
using System;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace Pelsara.Framework.CloudSaving
{
    /// <summary>
    /// Keeps the save as one Play Games saved game, opened again for every call. Needs a signed-in
    /// player and saved games enabled (AndroidGameActivitiesProvider does it when EnableCloudSaving
    /// is on). The cloud is only overwritten once ToggleAllowDataOverwriting(true) is called.
    /// </summary>
    public class AndroidCloudSavingProvider : ICloudSavingProvider
    {
        /// <summary>
        /// A fixed name, so every store, read and delete opens the same saved game.
        /// </summary>
        private const string SAVED_GAME_NAME = "SaveFile";

        /// <summary>
        /// Set only by a successful read; null before any read, after a read that found no bytes,
        /// and after ClearData.
        /// </summary>
        private string cachedData;
        private bool allowOverwrite;

        public event Action<CloudOperationResult> OnRetrieveDataEvent;
        public event Action<CloudOperationResult> OnStoreDataEvent;

        public string CachedData
        {
            get
            {
                return cachedData;
            }
        }

        private ISavedGameClient SavedGame
        {
            get
            {
                return PlayGamesPlatform.Instance.SavedGame;
            }
        }

        public void StoreData(string saveDataJson, TimeSpan totalPlayedTime)
        {
            if (!allowOverwrite)
            {
                OnStoreData(CloudOperationResult.NotAllowedToOverwrite);
                return;
            }
            Open(OnStoreData, metadata =>
                {
                    // The played time written here is what the UseLongestPlaytime rule in Open
                    // compares when copies conflict.
                    SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder()
                        .WithUpdatedPlayedTime(totalPlayedTime)
                        .Build();
                    SavedGame.CommitUpdate(metadata, update, Encoding.UTF8.GetBytes(saveDataJson), (status, savedMetadata) =>
                        OnStoreData(status == SavedGameRequestStatus.Success ? CloudOperationResult.Success : CloudOperationResult.CommitFailed));
                });
        }

        public void RetrieveData()
        {
            Open(OnRetrieveData, metadata => SavedGame.ReadBinaryData(metadata, (status, data) =>
                {
                    if (status != SavedGameRequestStatus.Success)
                    {
                        OnRetrieveData(CloudOperationResult.RequestBinaryDataFailed);
                        return;
                    }
                    // Null or zero bytes count as no save, so CachedData becomes null and
                    // listeners get NoExistingCloudData instead of Success.
                    cachedData = data != null && data.Length > 0 ? Encoding.UTF8.GetString(data) : null;
                    OnRetrieveData(cachedData != null ? CloudOperationResult.Success : CloudOperationResult.NoExistingCloudData);
                }));
        }

        public void ClearData()
        {
            cachedData = null;
            // The empty handler drops open failures and the delete reports no result, yet the
            // cache is cleared at once either way.
            Open(result => { }, metadata => SavedGame.Delete(metadata));
        }

        public void ToggleAllowDataOverwriting(bool allowOverwrite)
        {
            this.allowOverwrite = allowOverwrite;
        }

        private void Open(Action<CloudOperationResult> onFailure, Action<ISavedGameMetadata> onOpened)
        {
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                onFailure(CloudOperationResult.NotAuthenticated);
                return;
            }
            // ReadCacheOrNetwork lets a locally cached copy be used when one is present, instead
            // of always fetching from the network.
            SavedGame.OpenWithAutomaticConflictResolution(SAVED_GAME_NAME, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (status, metadata) =>
                {
                    if (status != SavedGameRequestStatus.Success)
                    {
                        onFailure(CloudOperationResult.RequestStatusFailed);
                        return;
                    }
                    onOpened(metadata);
                });
        }

        private void OnRetrieveData(CloudOperationResult result)
        {
            OnRetrieveDataEvent.Dispatch(result);
        }

        private void OnStoreData(CloudOperationResult result)
        {
            OnStoreDataEvent.Dispatch(result);
        }
    }
}
