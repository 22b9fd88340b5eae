/*
 * Serves FTUE records grouped by step level rather than as one record per key. The lazily loaded
 * Instance gives access; the indexer and ContainsKey build the grouping through CreateKeyCache,
 * which OnEnable runs early in play mode. It points at the same document address as the other
 * analytics sheets, with "FTUE" as the default worksheet. Because repeated levels are expected,
 * OnValidate checks only for null keys.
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
	[CreateAssetMenu(menuName = "Sheets/AnalyticsFTUESheet", fileName="AnalyticsFTUESheet")]
    public class AnalyticsFTUESheet : Pelsara.Framework.Sheets.Sheet<AnalyticsFTUERecord>
    {
#pragma warning disable
		/// <summary>
		/// When this is set, WorksheetName returns the worksheetName field instead of "FTUE".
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
                return overrideWorksheetName ? worksheetName : "FTUE";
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

		private static AnalyticsFTUESheet instance;
		
        /// <summary>
        /// Loads lazily from Resources under the class name. If nothing is found it warns, returns
        /// null and retries on the next access.
        /// </summary>
        public static AnalyticsFTUESheet Instance {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<AnalyticsFTUESheet>(typeof(AnalyticsFTUESheet).Name);
                    if (instance == null)
                    {
                        Debug.LogWarning("There is no AnalyticsFTUESheet asset, or it is not located in resources");
                    }
                }
                return instance;
            }
        }

		#endregion

		#region Primary Key Access

		#pragma warning disable 0618
		/// <summary>
		/// Maps each StepLevel to an array holding every record with that level, in records order.
		/// </summary>
		[NonSerialized]
        private Dictionary<string, AnalyticsFTUERecord[]> cacheKeyToRecord;
		#pragma warning restore 0618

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
        /// Returns all rows for the level rather than a single record, or logs an error and returns
        /// null when the level is absent.
        /// </summary>
        public AnalyticsFTUERecord[] this[string key]
        {
            get
            {
                CreateKeyCache();
                AnalyticsFTUERecord[] record;
                if (cacheKeyToRecord.TryGetValue(key, out record))
                {
                    return record;
                }
                Debug.LogErrorFormat("Item named '{0}' has no data in the AnalyticsFTUESheet sheet", key);
                return null;
            }
        }
        
        private void CreateKeyCache()
        {
            if (Application.isPlaying && cacheKeyToRecord != null)
            {
                return;
            }
			// Grouping keeps the rows in their original order, so levels "A", "B", "A" give "A" →
			// [records[0], records[2]] and "B" → [records[1]]. Outside play mode this runs on
			// every call.
			cacheKeyToRecord = records.ToLookup(r => r.StepLevel).ToDictionary(l => l.Key, l => l.ToArray());
        }
        
		public bool ContainsKey(string key)
	    {
	        CreateKeyCache();
	        return cacheKeyToRecord.ContainsKey(key);
	    }
	    


		#endregion



#region Duplicate Handling

#pragma warning disable CS0618 // Type or member is obsolete
        /// <summary>
        /// Repeated StepLevel values are allowed here, so only records with a null level are
        /// logged.
        /// </summary>
        void OnValidate()
        {
            if (records == null)
            {
                return;
            }

            for (int i = 0; i < records.Count; ++i)
            {
				if(records[i].StepLevel == null)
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
