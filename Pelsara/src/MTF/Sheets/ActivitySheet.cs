/*
 * Holds activity records as an asset and serves keyed lookups by ActivityID. The lazily loaded
 * Instance is the entry point for the static getters, which go through the indexer; the indexer
 * and ContainsKey both call CreateKeyCache, which OnEnable also runs ahead of time in play mode.
 * In play mode the dictionary is built once and reused, while in the editor it is rebuilt on every
 * lookup. The overrides supply a document address, a worksheet name and a non-transposed layout to
 * the base Sheet class, and OnValidate only logs null or repeated keys.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Pelsara.MTF.Activities;
using Pelsara.Framework.Sheets;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Enums;

namespace Pelsara.MTF.Sheets
{
    /// <summary>
    /// Example instance implementation of the Sheet class
    /// </summary>
    [Serializable]
	[CreateAssetMenu(menuName = "Sheets/ActivitySheet", fileName="ActivitySheet")]
    public class ActivitySheet : Pelsara.Framework.Sheets.Sheet<ActivityRecord>
    {
#pragma warning disable
		/// <summary>
		/// When this is set, WorksheetName returns the worksheetName field instead of the default
		/// "Activity".
		/// </summary>
		[SerializeField] private bool overrideWorksheetName;
		[SerializeField, HideIf("overrideWorksheetName", false)] private string worksheetName;
#pragma warning restore

		#region Implementation

		public override string DocumentUrl 
		{
            get
            {
                return "https://docs.google.com/spreadsheets/d/ACTIVITY_SPREADSHEET_ID/edit#export=csv";
            }
        }

        public override string WorksheetName 
		{
            get
            {
                return overrideWorksheetName ? worksheetName : "Activity";
            }
        }
        
        public override bool IsTransposed {
            get
            {
                return false;
            }
        }
		
		#endregion

		#region Static Access

		private static ActivitySheet instance;
		
        /// <summary>
        /// Loads lazily from Resources, using the class name "ActivitySheet" as the path. If no
        /// asset is found, it logs a warning and returns null; because instance stays null, the
        /// next access tries the load again and warns again.
        /// </summary>
        public static ActivitySheet Instance {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<ActivitySheet>(typeof(ActivitySheet).Name);
                    if (instance == null)
                    {
                        Debug.LogWarning("There is no ActivitySheet asset, or it is not located in resources");
                    }
                }
                return instance;
            }
        }

		#endregion

		#region Primary Key Access

		[NonSerialized]
        private ActivityID[] primaryKeys;
        /// <summary>
        /// Lists each distinct ActivityID once, because ToLookup merges repeats: keys A, B, A give
        /// two entries. It is computed on first access and then kept, unlike the key cache, so
        /// later edits to records do not show here.
        /// </summary>
        public ActivityID[] PrimaryKeys
        {
            get
            {
                if (primaryKeys == null)
                {
                    primaryKeys = records.ToLookup(r => r.ActivityID).ToDictionary(l => l.Key).Keys.ToArray();
                }
                return primaryKeys;
            }
        }

        #endregion

		#region API

		// called after domain reload and on awake after playmode entered
		private void OnEnable()
        {
            if (Application.isPlaying)
            {
                CreateKeyCache();
            }
        }

        /// <summary>
        /// Maps each ActivityID to its first record. It is NonSerialized, so it is not saved with
        /// the asset and is always rebuilt from records.
        /// </summary>
        [NonSerialized]
        private Dictionary<ActivityID, ActivityRecord> cacheKeyToRecord;

        /// <summary>
        /// Returns the record for key, or logs an error and returns null when the key is absent. A
        /// repeated key resolves to its first record in records order, because later duplicates are
        /// skipped when the cache is built.
        /// </summary>
        public ActivityRecord this[ActivityID key]
        {
            get
            {
                CreateKeyCache();
                ActivityRecord record;
                if (cacheKeyToRecord.TryGetValue(key, out record))
                {
                    return record;
                }
                Debug.LogErrorFormat("Item named '{0}' has no data in the ActivitySheet sheet", key);
                return null;
            }
        }
        
        /// <summary>
        /// The existing dictionary is reused only in play mode, so editor lookups always see the
        /// current records. On a repeated ActivityID the first record is kept and each later one
        /// logs an error: keys A, B, A map A to records[0] and log once.
        /// </summary>
        private void CreateKeyCache()
        {
            if (Application.isPlaying && cacheKeyToRecord != null)
            {
                return;
            }
            cacheKeyToRecord = new Dictionary<ActivityID, ActivityRecord>();
            for (int i = 0; i < records.Count; ++i)
            {
                if(cacheKeyToRecord.ContainsKey(records[i].ActivityID))
                {
                    Debug.LogError("ActivityID is not a primary key as there are multiple records with the same value");
                    continue;
                }
                cacheKeyToRecord.Add(records[i].ActivityID, records[i]);
            }
        }

		public bool ContainsKey(ActivityID key)
	    {
	        CreateKeyCache();
	        return cacheKeyToRecord.ContainsKey(key);
	    }
	    
        
			/// <summary>
			/// Each static getter reads one field from the shared Instance. A key with no record
			/// makes the indexer return null, and then the field access throws a
			/// NullReferenceException, as it also does when no asset was loaded.
			/// </summary>
			public static int GetCoinGain(ActivityID key)
			{
				return Instance[key].CoinGain;
			}
			public static float GetXPGain(ActivityID key)
			{
				return Instance[key].XPGain;
			}
			public static float GetAllowedWhenStatValueBelow(ActivityID key)
			{
				return Instance[key].AllowedWhenStatValueBelow;
			}
			public static float GetMinimumSleepiness(ActivityID key)
			{
				return Instance[key].MinimumSleepiness;
			}
			public static float GetMinimumUrgency(ActivityID key)
			{
				return Instance[key].MinimumUrgency;
			}
			public static float GetMinimumHunger(ActivityID key)
			{
				return Instance[key].MinimumHunger;
			}
			public static float GetSleepinessCost(ActivityID key)
			{
				return Instance[key].SleepinessCost;
			}
			public static float GetUrgencyCost(ActivityID key)
			{
				return Instance[key].UrgencyCost;
			}
			public static float GetHungerCost(ActivityID key)
			{
				return Instance[key].HungerCost;
			}
			public static float GetDirtyCost(ActivityID key)
			{
				return Instance[key].DirtyCost;
			}
        
#endregion



#region Duplicate Handling

#pragma warning disable CS0618 // Type or member is obsolete
        /// <summary>
        /// Unity calls this in the editor; it only logs and never changes records. Each record with
        /// a null key is reported. Otherwise, only the first later record that shares its key is
        /// reported, so keys A, A, A give errors at i=0 (j=1) and at i=1 (j=2), which is two errors
        /// for one key.
        /// </summary>
        void OnValidate()
        {
            // Check for duplicates in primary key column
            if (records == null)
            {
                return;
            }

            for (int i = 0; i < records.Count; ++i)
            {
				if(records[i].ActivityID == null)
				{
					Debug.LogError("Found record with null-key", this);
					continue;
				}
                for (int j = i + 1; j < records.Count; ++j)
                {
                    if (records[i].ActivityID == records[j].ActivityID)
                    {
                        Debug.LogError("Found duplicate primary key " + records[i].ActivityID, this);
                        break;
                    }
                }
            }
        }
#pragma warning restore CS0618 // Type or member is obsolete

#endregion



    }
}
