/*
 * Defines the town item data row, which implements IItemRecord, and a ScriptableObject sheet that
 * returns it by TownItem. A row carries a location, currency, event lock flag, cost, starting
 * owned count, unlock level and skip cost. Instance loads the asset from Resources and caches it.
 * The indexer, ContainsKey and the static Get helpers resolve rows through a TownItem-to-row map
 * built by CreateKeyCache. That map is kept for the whole of play mode but rebuilt on every lookup
 * in the editor. OnValidate flags null and duplicate keys as rows are edited.
 */
namespace Pelsara.MTF.Sheets
{
	using System.Collections.Generic;
	using System.Linq;
	using MTF.Items.Town;
	using MTF.Gameplay.Locations;
	using MTF.Currencies;
	using Framework.Enums;
	using Framework.Sheets;
	using UnityEngine;
	using Framework.Attributes;

	[System.Serializable]
	public class TownItemsRecord : Pelsara.MTF.Items.IItemRecord
	{
		/// <summary>
		/// This column is the primary key; CreateKeyCache keeps only the first row for each
		/// TownItem.
		/// </summary>
		[SerializeField, Column(Name = "TownItem", IsPrimaryKey = true)]
		private TownItem townItem;
		public TownItem TownItem
		{
			get
			{
				return this.townItem;
			}
		}
		
		[SerializeField, Column(Name = "TownLocation")]
		private TownItemLocationID townLocation;
		public TownItemLocationID TownLocation
		{
			get
			{
				return this.townLocation;
			}
		}
		
		[SerializeField, Column(Name = "CurrencyID")]
		private CurrencyID currencyID;
		public CurrencyID CurrencyID
		{
			get
			{
				return this.currencyID;
			}
		}
		
		[SerializeField, Column(Name = "LockedByEvent")]
		private bool lockedByEvent;
		public bool LockedByEvent
		{
			get
			{
				return this.lockedByEvent;
			}
		}
		
		[SerializeField, Column(Name = "Cost")]
		private int cost;
		public int Cost
		{
			get
			{
				return this.cost;
			}
		}
		
		/// <summary>
		/// Stored as read; nothing in this sheet uses it to change any count.
		/// </summary>
		[SerializeField, Column(Name = "Initial Owned Count")]
		private int initialOwnedCount;
		public int InitialOwnedCount
		{
			get
			{
				return this.initialOwnedCount;
			}
		}
		
		[SerializeField, Column(Name = "UnlocksAtLevel")]
		private int unlocksAtLevel;
		public int UnlocksAtLevel
		{
			get
			{
				return this.unlocksAtLevel;
			}
		}
		
		[SerializeField, Column(Name = "SkipRequirementCost")]
		private int skipRequirementCost;
		public int SkipRequirementCost
		{
			get
			{
				return this.skipRequirementCost;
			}
		}
	}
	
	[System.Serializable]
	[CreateAssetMenu(menuName = "Sheets/TownItemsSheet", fileName = "TownItemsSheet")]
	public class TownItemsSheet : Sheet<TownItemsRecord>
	{
		[SerializeField]
		private bool overrideWorksheetName;
		
		/// <summary>
		/// This name applies only while overrideWorksheetName is true; otherwise WorksheetName
		/// returns "TownItems".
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
				return "TownItems";
			}
		}
		
		public override bool IsTransposed
		{
			get
			{
				return false;
			}
		}
		
		private static TownItemsSheet instance;
		
		/// <summary>
		/// Returns an instance of the .asset at Resources (if any)
		/// </summary>
		public static TownItemsSheet Instance
        {
            get
            {
                if (instance == null)
                {
                    // Looks up an asset named after the class in Resources. A missing asset logs a
                    // warning and returns null, and each later access tries again because the
                    // static field is still null.
                    instance = Resources.Load<TownItemsSheet>(typeof(TownItemsSheet).Name);
                    if (instance == null) Debug.LogWarning("There is no TownItemsSheet asset, or it is not located in resources");
                }
                return instance;
            }
        }
		
		[System.NonSerialized]
		private TownItem[] primaryKeys;
		public TownItem[] PrimaryKeys
        {
            get
            {
                if (primaryKeys == null)
                {
					// Collects the distinct TownItem keys on first access and reuses that array
					// afterwards.
					primaryKeys = records.ToLookup(r => r.TownItem).ToDictionary(l => l.Key).Keys.ToArray();
                }
                return primaryKeys;
            }
        }
		
		private void OnEnable()
        {
            // In play mode the map is built as soon as the asset is enabled, so the first lookup
            // finds it ready.
            if (Application.isPlaying) CreateKeyCache();
        }
		
		[System.NonSerialized]
        private Dictionary<TownItem, TownItemsRecord> cacheKeyToRecord;
        /// <summary>
        /// Looks up the single row for the key. A miss logs an error naming the key and returns
        /// null.
        /// </summary>
        public TownItemsRecord this[TownItem key]
        {
            get
            {
                CreateKeyCache();
                TownItemsRecord record;
                if (cacheKeyToRecord.TryGetValue(key, out record))
                {
                    return record;
                }
                else
                {
                    Debug.LogErrorFormat("Item named '{0}' has no data in the TownItemsSheet sheet", key);
                    return null;
                }
            }
        }
		
		private void CreateKeyCache()
        {
			// The cached map is reused only while the game is playing; in edit mode each call
			// rebuilds it from the current records.
			if (Application.isPlaying && cacheKeyToRecord != null) return;
			cacheKeyToRecord = new Dictionary<TownItem, TownItemsRecord>();
			for (int a = 0; a < records.Count; a++)
			{
				// If two rows share a TownItem, the earlier row stays in the map and each later
				// one only logs this error.
				if (cacheKeyToRecord.ContainsKey(records[a].TownItem))
				{
					Debug.LogError("TownItem is not a primary key as there are multiple records with the same value");
				}
				else
				{
					cacheKeyToRecord.Add(records[a].TownItem, records[a]);
				}
			}
		}
		
		public bool ContainsKey(TownItem key)
        {
            CreateKeyCache();
            return cacheKeyToRecord.ContainsKey(key);
        }
		
		/// <summary>
		/// Finds the items TownLocation with the specified key
		/// </summary>
		public static TownItemLocationID GetTownLocation(TownItem key)
        {
			// These static getters chain straight off Instance and the indexer, so a missing asset
			// or an unknown key ends in a NullReferenceException after the indexer's log.
			return TownItemsSheet.Instance[key].TownLocation;
        }
		
		/// <summary>
		/// Finds the items CurrencyID with the specified key
		/// </summary>
		public static CurrencyID GetCurrencyID(TownItem key)
        {
			return TownItemsSheet.Instance[key].CurrencyID;
        }
		
		/// <summary>
		/// Finds the items LockedByEvent with the specified key
		/// </summary>
		public static bool GetLockedByEvent(TownItem key)
        {
			return TownItemsSheet.Instance[key].LockedByEvent;
        }
		
		/// <summary>
		/// Finds the items Cost with the specified key
		/// </summary>
		public static int GetCost(TownItem key)
        {
			return TownItemsSheet.Instance[key].Cost;
        }
		
		/// <summary>
		/// Finds the items InitialOwnedCount with the specified key
		/// </summary>
		public static int GetInitialOwnedCount(TownItem key)
        {
			return TownItemsSheet.Instance[key].InitialOwnedCount;
        }
		
		/// <summary>
		/// Finds the items UnlocksAtLevel with the specified key
		/// </summary>
		public static int GetUnlocksAtLevel(TownItem key)
        {
			return TownItemsSheet.Instance[key].UnlocksAtLevel;
        }
		
		/// <summary>
		/// Finds the items SkipRequirementCost with the specified key
		/// </summary>
		public static int GetSkipRequirementCost(TownItem key)
        {
			return TownItemsSheet.Instance[key].SkipRequirementCost;
        }
		
		private void OnValidate()
		{
			if (records == null) return;
			for (int a = 0; a < records.Count; a++)
			{
				// Null keys are reported here and skipped for the duplicate check.
				if (records[a].TownItem == null)
				{
					Debug.LogError("Found record with null-key", this);
				}
				else
				{
					// Only later rows are scanned, and the loop breaks after one hit. A key
					// present three times therefore produces two errors, not three.
					for (int b = a + 1; b < records.Count; b++)
					{
						if (records[a].TownItem == records[b].TownItem)
						{
							Debug.LogError("Found duplicate primary key " + records[a].TownItem, this);
							break;
						}
					}
				}
			}
		}
	}
}
