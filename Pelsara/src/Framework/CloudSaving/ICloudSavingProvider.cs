/*
 * Defines result codes for cloud save operations and a provider contract. StoreData sends a JSON
 * save string with the total played time, RetrieveData asks for stored data, and the two events
 * report outcomes as a CloudOperationResult.
 */
using System;

namespace Pelsara.Framework.CloudSaving
{
  public enum CloudOperationResult{
		None,
		Success,
		RequestStatusFailed,
		RequestBinaryDataFailed,
		NoExistingCloudData,
		NotAuthenticated,
		BusyGetingData,
		BusySendingData,
		NoActiveSaveGameMetaData,
		CommitFailed,
		NeedCheckCloudDataFirst,
		NotAllowedToOverwrite,
		NoGameActivitiesService
	}
  public interface ICloudSavingProvider {

		event Action <CloudOperationResult> OnRetrieveDataEvent;
		event Action <CloudOperationResult> OnStoreDataEvent;

		//Send data
		void StoreData (string saveDataJson, TimeSpan totalPlayedTime);

		// Get data
		void RetrieveData (); 

		// Clear all
		void ClearData ();


		string CachedData{get;}

		void ToggleAllowDataOverwriting (bool allowOverwrite);
	}

}
