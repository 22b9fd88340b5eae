/*
 * Serves analytics parameter records grouped by their Events value. The lazily loaded Instance
 * gives access; the indexer and ContainsKey build the grouping through CreateKeyCache, which
 * OnEnable runs early in play mode, and PrimaryKeys lists the distinct Events values. Grouping is
 * rebuilt on every lookup in the editor but only once in play mode. OnValidate checks only for
 * null keys, since repeated Events values are expected.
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
	[CreateAssetMenu(menuName = "Sheets/AnalyticsParametersSheet", fileName="AnalyticsParametersSheet")]
    public class AnalyticsParametersSheet : Pelsara.Framework.Sheets.Sheet<AnalyticsParameterRecord>
    {
#pragma warning disable
		/// <summary>
		/// When this is set, WorksheetName returns the worksheetName field instead of "parameters".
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
                return overrideWorksheetName ? worksheetName : "parameters";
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

		private static AnalyticsParametersSheet instance;
		
        /// <summary>
        /// Loads lazily from Resources under the class name. A missing asset logs a warning,
        /// returns null and is looked up again on each later access.
        /// </summary>
        public static AnalyticsParametersSheet Instance {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<AnalyticsParametersSheet>(typeof(AnalyticsParametersSheet).Name);
                    if (instance == null)
                    {
                        Debug.LogWarning("There is no AnalyticsParametersSheet asset, or it is not located in resources");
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
        /// Lists each distinct Events value once. Values A, B, A give two entries, the same keys
        /// the grouped cache uses. It is computed on first access and never refreshed.
        /// </summary>
        public string[] PrimaryKeys
        {
            get
            {
                if (primaryKeys == null)
                {
                    primaryKeys = records.ToLookup(r => r.Events).ToDictionary(l => l.Key).Keys.ToArray();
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

        #pragma warning disable 0618
        /// <summary>
        /// Maps each Events value to an array of every record carrying it, in records order.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, AnalyticsParameterRecord[]> cacheKeyToRecord;
        #pragma warning restore 0618

        /// <summary>
        /// Returns every parameter row for the value, or logs an error and returns null when it is
        /// absent.
        /// </summary>
        public AnalyticsParameterRecord[] this[string key]
        {
            get
            {
                CreateKeyCache();
                AnalyticsParameterRecord[] record;
                if (cacheKeyToRecord.TryGetValue(key, out record))
                {
                    return record;
                }
                Debug.LogErrorFormat("Item named '{0}' has no data in the AnalyticsParametersSheet sheet", key);
                return null;
            }
        }
        
        private void CreateKeyCache()
        {
            if (Application.isPlaying && cacheKeyToRecord != null)
            {
                return;
            }
			// Grouping keeps the row order: Events values X, X, Y give X → [records[0],
			// records[1]] and Y → [records[2]]. In play mode this runs once; in the editor it runs
			// on each call.
			cacheKeyToRecord = records.ToLookup(r => r.Events).ToDictionary(l => l.Key, l => l.ToArray());
        }
        
		public bool ContainsKey(string key)
	    {
	        // Builds the cache first if needed, as the indexer does.
	        CreateKeyCache();
	        return cacheKeyToRecord.ContainsKey(key);
	    }
	    


		#endregion



#region Duplicate Handling

#pragma warning disable CS0618 // Type or member is obsolete
        /// <summary>
        /// Several rows per Events value are allowed, so only null values are logged.
        /// </summary>
        void OnValidate()
        {
            if (records == null)
            {
                return;
            }

            for (int i = 0; i < records.Count; ++i)
            {
				if(records[i].Events == null)
				{
					Debug.LogError("Found record with null-key", this);
					continue;
				}
            }
        }
#pragma warning restore CS0618 // Type or member is obsolete

#endregion



    }
}
