/*
 * Holds rows of StatTypeRecord in a ScriptableObject asset and lets code look them up by StatType,
 * where one StatType may own several rows. Instance loads the asset from Resources once and caches
 * it. The indexer and ContainsKey both call CreateKeyCache, which groups the inherited records by
 * StatType. In play mode that grouping is built once, at OnEnable or on first use; in the editor
 * it is rebuilt on every call, so inspector edits show up at once. OnValidate only reports rows
 * that have no key.
 */
namespace Pelsara.MTF.Sheets
{
	using System.Collections.Generic;
	using System.Linq;
	using MTF.Gameplay.Statistics;
	using Framework.Enums;
	using Framework.Sheets;
	using UnityEngine;
	using Framework.Attributes;

	[System.Serializable]
	[CreateAssetMenu(menuName = "Sheets/StatTypesSheet", fileName = "StatTypesSheet")]
	public class StatTypesSheet : Sheet<StatTypeRecord>
	{
		[SerializeField]
		private bool overrideWorksheetName;
		
		/// <summary>
		/// WorksheetName reads this only when overrideWorksheetName is true; otherwise the field is
		/// ignored.
		/// </summary>
		[SerializeField, HideIf("overrideWorksheetName", false)]
		private string worksheetName;
		
		public override string DocumentUrl
		{
			get
			{
				return "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/edit#export=csv";
			}
		}
		
		public override string WorksheetName
		{
			get
			{
				if (this.overrideWorksheetName) return this.worksheetName;
				return "StatTypes";
			}
		}
		
		public override bool IsTransposed
		{
			get
			{
				return false;
			}
		}
		
		private static StatTypesSheet instance;
		
		/// <summary>
		/// Returns an instance of the .asset at Resources (if any)
		/// </summary>
		public static StatTypesSheet Instance
        {
            get
            {
                if (instance == null)
                {
                    // Loads the asset whose name equals the class name from a Resources folder. If
                    // none exists, the warning is logged and null is returned. Because the field
                    // stays null, the load is tried again on the next access.
                    instance = Resources.Load<StatTypesSheet>(typeof(StatTypesSheet).Name);
                    if (instance == null) Debug.LogWarning("There is no StatTypesSheet asset, or it is not located in resources");
                }
                return instance;
            }
        }
		
		[System.NonSerialized]
		private StatType[] primaryKeys;
		public StatType[] PrimaryKeys
        {
            get
            {
                if (primaryKeys == null)
                {
					// Lists each distinct StatType once, however many rows share it. The array is
					// built on first access and then reused without rebuilding.
					primaryKeys = records.ToLookup(r => r.StatType).ToDictionary(l => l.Key).Keys.ToArray();
                }
                return primaryKeys;
            }
        }
		
		private void OnEnable()
        {
            if (Application.isPlaying) CreateKeyCache();
        }
		
		[System.NonSerialized]
        private Dictionary<StatType, StatTypeRecord[]> cacheKeyToRecord;
        /// <summary>
        /// Returns every row for the key, so three rows tagged with the same StatType come back as
        /// one three-element array. An unknown key logs an error and yields null.
        /// </summary>
        public StatTypeRecord[] this[StatType key]
        {
            get
            {
                CreateKeyCache();
                StatTypeRecord[] record;
                if (cacheKeyToRecord.TryGetValue(key, out record))
                {
                    return record;
                }
                else
                {
                    Debug.LogErrorFormat("Item named '{0}' has no data in the StatTypesSheet sheet", key);
                    return null;
                }
            }
        }
		
		private void CreateKeyCache()
        {
			// Outside play mode this early return never fires, so each lookup regroups all records
			// from scratch.
			if (Application.isPlaying && cacheKeyToRecord != null) return;
			cacheKeyToRecord = records.ToLookup(r => r.StatType).ToDictionary(l => l.Key, l => l.ToArray());
		}
		
		public bool ContainsKey(StatType key)
        {
            CreateKeyCache();
            return cacheKeyToRecord.ContainsKey(key);
        }
		
		private void OnValidate()
		{
			// Unity calls this in the editor when the asset loads or is edited. Records may still
			// be null at that point, which is why the check comes first.
			if (records == null) return;
			for (int a = 0; a < records.Count; a++)
			{
				if (records[a].StatType == null)
				{
					Debug.LogError("Found record with null-key", this);
				}
			}
		}
	}
}
