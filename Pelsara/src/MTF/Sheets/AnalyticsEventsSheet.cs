/*
 * Serves analytics event records by event name through a string-keyed dictionary cache. The lazily
 * loaded Instance feeds the static getters, which go through the indexer; the indexer and
 * ContainsKey build the cache through CreateKeyCache, which OnEnable runs early in play mode. The
 * cache is built once in play mode and rebuilt on each lookup in the editor. OnValidate reports
 * null and repeated event names without changing records.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Pelsara.Framework.Sheets;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Enums;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Analytics.Sheets;

namespace Pelsara.MTF.Sheets
{
    /// <summary>
    /// Example instance implementation of the Sheet class
    /// </summary>
    [Serializable]
	[CreateAssetMenu(menuName = "Sheets/AnalyticsEventsSheet", fileName="AnalyticsEventsSheet")]
    public class AnalyticsEventsSheet : Pelsara.Framework.Sheets.Sheet<AnalyticsEventRecord>
    {
#pragma warning disable
		/// <summary>
		/// When this is set, WorksheetName returns the worksheetName field instead of the default
		/// "events".
		/// </summary>
		[SerializeField] private bool overrideWorksheetName;
		[SerializeField, HideIf("overrideWorksheetName", false)] private string worksheetName;
#pragma warning restore

		#region Implementation

		public override string DocumentUrl 
		{
            get
            {
                return "https://docs.google.com/spreadsheets/d/ANALYTICS_SPREADSHEET_ID/edit?ts=59f0b890#gid=1428827501";
            }
        }

        public override string WorksheetName 
		{
            get
            {
                return overrideWorksheetName ? worksheetName : "events";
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

		private static AnalyticsEventsSheet instance;
		
        /// <summary>
        /// Loads lazily from Resources under the name "AnalyticsEventsSheet". A missing asset logs
        /// a warning and yields null, and the load is retried and warned again on every later
        /// access.
        /// </summary>
        public static AnalyticsEventsSheet Instance {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<AnalyticsEventsSheet>(typeof(AnalyticsEventsSheet).Name);
                    if (instance == null)
                    {
                        Debug.LogWarning("There is no AnalyticsEventsSheet asset, or it is not located in resources");
                    }
                }
                return instance;
            }
        }

		#endregion

		#region Primary Key Access

		[NonSerialized]
        private string[] primaryKeys;
        /// <summary>
        /// Lists each distinct Event value once, because ToLookup merges repeats. It is computed on
        /// first access and never refreshed afterwards.
        /// </summary>
        public string[] PrimaryKeys
        {
            get
            {
                if (primaryKeys == null)
                {
                    primaryKeys = records.ToLookup(r => r.Event).ToDictionary(l => l.Key).Keys.ToArray();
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

        [NonSerialized]
        private Dictionary<string, AnalyticsEventRecord> cacheKeyToRecord;

        /// <summary>
        /// Lookups use the dictionary's default string comparison, which is case-sensitive, so
        /// "Start" and "start" are different keys. A missing key logs an error and returns null.
        /// </summary>
        public AnalyticsEventRecord this[string key]
        {
            get
            {
                CreateKeyCache();
                AnalyticsEventRecord record;
                if (cacheKeyToRecord.TryGetValue(key, out record))
                {
                    return record;
                }
                Debug.LogErrorFormat("Item named '{0}' has no data in the AnalyticsEventsSheet sheet", key);
                return null;
            }
        }
        
        /// <summary>
        /// Keeps the first record for each event name and logs an error for every later duplicate.
        /// In the editor it rebuilds on every call so edits are picked up.
        /// </summary>
        private void CreateKeyCache()
        {
            if (Application.isPlaying && cacheKeyToRecord != null)
            {
                return;
            }
            cacheKeyToRecord = new Dictionary<string, AnalyticsEventRecord>();
            for (int i = 0; i < records.Count; ++i)
            {
                if(cacheKeyToRecord.ContainsKey(records[i].Event))
                {
                    Debug.LogError("Event is not a primary key as there are multiple records with the same value");
                    continue;
                }
                cacheKeyToRecord.Add(records[i].Event, records[i]);
            }
        }

		public bool ContainsKey(string key)
	    {
	        CreateKeyCache();
	        return cacheKeyToRecord.ContainsKey(key);
	    }
	    

		
			/// <summary>
			/// A missing key or missing asset leaves Instance[key] null, so these getters throw
			/// instead of returning a default.
			/// </summary>
			public static string[] GetParameters(string key)
			{
				return Instance[key].Parameters;
			}
			public static string GetDescription(string key)
			{
				return Instance[key].Description;
			}
            public static string GetComment(string key)
            {
                return Instance[key].Comment;
            }

        #endregion



#region Duplicate Handling

#pragma warning disable CS0618 // Type or member is obsolete
        /// <summary>
        /// Event is a string, so == compares text values. Each record reports at most one later
        /// duplicate, so a name appearing three times logs two errors.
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
				if(records[i].Event == null)
				{
					Debug.LogError("Found record with null-key", this);
					continue;
				}
                for (int j = i + 1; j < records.Count; ++j)
                {
                    if (records[i].Event == records[j].Event)
                    {
                        Debug.LogError("Found duplicate primary key " + records[i].Event, this);
                        break;
                    }
                }
            }
        }
#pragma warning restore CS0618 // Type or member is obsolete

#endregion



    }
}
