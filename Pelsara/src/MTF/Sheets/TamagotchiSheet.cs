/*
 * Defines the per-tamagotchi data row and a ScriptableObject sheet that serves it by TamagotchiID,
 * where each ID should own exactly one row. Instance loads the asset from Resources once. The
 * indexer, ContainsKey and the static Get helpers all pass through CreateKeyCache, which maps each
 * ID to its first row and logs any later duplicates. The map is built once in play mode, at
 * OnEnable or on first use, but rebuilt on every call in the editor. OnValidate checks the rows
 * for null and repeated IDs while the asset is being edited.
 */
namespace Pelsara.MTF.Sheets
{
	using System.Collections.Generic;
	using System.Linq;
	using MTF.Gameplay;
	using Pelsara.MTF.Gameplay.Evolution;
	using Pelsara.MTF.Gameplay.Food;
	using Framework.Enums;
	using Framework.Sheets;
	using UnityEngine;
	using Framework.Attributes;

	[System.Serializable]
	public class TamagotchiRecord
	{
		/// <summary>
		/// This column is flagged as the primary key; the sheet's one-row-per-ID map depends on it
		/// being unique.
		/// </summary>
		[SerializeField, Column(Name = "TamagotchiID", IsPrimaryKey = true)]
		private TamagotchiID tamagotchiID;
		public TamagotchiID TamagotchiID
		{
			get
			{
				return this.tamagotchiID;
			}
		}
		
		[SerializeField, Column(Name = "EvolutionPhaseID")]
		private EvolutionPhaseID evolutionPhaseID;
		public EvolutionPhaseID EvolutionPhaseID
		{
			get
			{
				return this.evolutionPhaseID;
			}
		}

		/// <summary>
		/// A newly constructed record starts with an empty array, not null, so a row with no liked
		/// foods still gives a zero-length array.
		/// </summary>
		[SerializeField, Column(Name = "Likes")]
		private FoodItem[] likes = new FoodItem[0];
		public FoodItem[] Likes
		{
			get
			{
				return this.likes;
			}
		}

		/// <summary>
		/// Each of the six EP columns holds one integer per food category, read as stored with no
		/// range check.
		/// </summary>
		[SerializeField, Column(Name = "Fruit EP")]
		private int fruitEP;
		public int FruitEP
		{
			get
			{
				return this.fruitEP;
			}
		}

		[SerializeField, Column(Name = "Vegetables EP")]
		private int vegetablesEP;
		public int VegetablesEP
		{
			get
			{
				return this.vegetablesEP;
			}
		}

		[SerializeField, Column(Name = "Meat EP")]
		private int meatEP;
		public int MeatEP
		{
			get
			{
				return this.meatEP;
			}
		}

		[SerializeField, Column(Name = "Sweets EP")]
		private int sweetsEP;
		public int SweetsEP
		{
			get
			{
				return this.sweetsEP;
			}
		}

		[SerializeField, Column(Name = "Seafood EP")]
		private int seafoodEP;
		public int SeafoodEP
		{
			get
			{
				return this.seafoodEP;
			}
		}

		[SerializeField, Column(Name = "Snacks EP")]
		private int snacksEP;
		public int SnacksEP
		{
			get
			{
				return this.snacksEP;
			}
		}
	}
	
	[System.Serializable]
	[CreateAssetMenu(menuName = "Sheets/TamagotchiSheet", fileName = "TamagotchiSheet")]
	public class TamagotchiSheet : Sheet<TamagotchiRecord>
	{
		[SerializeField]
		private bool overrideWorksheetName;
		
		/// <summary>
		/// WorksheetName uses this only when overrideWorksheetName is true; otherwise the worksheet
		/// is "Tamagotchi".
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
				return "Tamagotchi";
			}
		}
		
		public override bool IsTransposed
		{
			get
			{
				return false;
			}
		}
		
		private static TamagotchiSheet instance;
		
		/// <summary>
		/// Returns an instance of the .asset at Resources (if any)
		/// </summary>
		public static TamagotchiSheet Instance
        {
            get
            {
                if (instance == null)
                {
                    // Loads the asset named after the class from a Resources folder. On failure it
                    // logs a warning and returns null, and the load is retried on every later
                    // access until it succeeds.
                    instance = Resources.Load<TamagotchiSheet>(typeof(TamagotchiSheet).Name);
                    if (instance == null) Debug.LogWarning("There is no TamagotchiSheet asset, or it is not located in resources");
                }
                return instance;
            }
        }
		
		[System.NonSerialized]
		private TamagotchiID[] primaryKeys;
		public TamagotchiID[] PrimaryKeys
        {
            get
            {
                if (primaryKeys == null)
                {
					// Gives each distinct TamagotchiID once. It is built on first access and then
					// kept, even if records change later.
					primaryKeys = records.ToLookup(r => r.TamagotchiID).ToDictionary(l => l.Key).Keys.ToArray();
                }
                return primaryKeys;
            }
        }
		
		private void OnEnable()
        {
            if (Application.isPlaying) CreateKeyCache();
        }
		
		[System.NonSerialized]
        private Dictionary<TamagotchiID, TamagotchiRecord> cacheKeyToRecord;
        /// <summary>
        /// Returns the single row for the key. An unknown key logs an error and returns null, so a
        /// caller that reads a member of the result gets a NullReferenceException.
        /// </summary>
        public TamagotchiRecord this[TamagotchiID key]
        {
            get
            {
                CreateKeyCache();
                TamagotchiRecord record;
                if (cacheKeyToRecord.TryGetValue(key, out record))
                {
                    return record;
                }
                else
                {
                    Debug.LogErrorFormat("Item named '{0}' has no data in the TamagotchiSheet sheet", key);
                    return null;
                }
            }
        }
		
		private void CreateKeyCache()
        {
			// In play mode this returns the existing map. In the editor it always falls through
			// and rebuilds, so edited rows are picked up.
			if (Application.isPlaying && cacheKeyToRecord != null) return;
			cacheKeyToRecord = new Dictionary<TamagotchiID, TamagotchiRecord>();
			for (int a = 0; a < records.Count; a++)
			{
				// With rows r0 and r1 both holding ID X, r0 is stored, r1 logs this error and is
				// left out, and lookups for X return r0.
				if (cacheKeyToRecord.ContainsKey(records[a].TamagotchiID))
				{
					Debug.LogError("TamagotchiID is not a primary key as there are multiple records with the same value");
				}
				else
				{
					cacheKeyToRecord.Add(records[a].TamagotchiID, records[a]);
				}
			}
		}
		
		public bool ContainsKey(TamagotchiID key)
        {
            CreateKeyCache();
            return cacheKeyToRecord.ContainsKey(key);
        }
		
		/// <summary>
		/// Finds the items EvolutionPhaseID with the specified key
		/// </summary>
		public static EvolutionPhaseID GetEvolutionPhaseID(TamagotchiID key)
        {
			// Each Get helper indexes Instance directly. An unknown key logs from the indexer and
			// then throws when the member is read on the null row, and a missing asset throws here
			// too.
			return TamagotchiSheet.Instance[key].EvolutionPhaseID;
        }
		
		/// <summary>
		/// Finds the items Likes with the specified key
		/// </summary>
		public static FoodItem[] GetLikes(TamagotchiID key)
        {
			return TamagotchiSheet.Instance[key].Likes;
        }
		
		/// <summary>
		/// Finds the items FruitEP with the specified key
		/// </summary>
		public static int GetFruitEP(TamagotchiID key)
        {
			return TamagotchiSheet.Instance[key].FruitEP;
        }
		
		/// <summary>
		/// Finds the items VegetablesEP with the specified key
		/// </summary>
		public static int GetVegetablesEP(TamagotchiID key)
        {
			return TamagotchiSheet.Instance[key].VegetablesEP;
        }
		
		/// <summary>
		/// Finds the items MeatEP with the specified key
		/// </summary>
		public static int GetMeatEP(TamagotchiID key)
        {
			return TamagotchiSheet.Instance[key].MeatEP;
        }
		
		/// <summary>
		/// Finds the items SweetsEP with the specified key
		/// </summary>
		public static int GetSweetsEP(TamagotchiID key)
        {
			return TamagotchiSheet.Instance[key].SweetsEP;
        }
		
		/// <summary>
		/// Finds the items SeafoodEP with the specified key
		/// </summary>
		public static int GetSeafoodEP(TamagotchiID key)
        {
			return TamagotchiSheet.Instance[key].SeafoodEP;
        }
		
		/// <summary>
		/// Finds the items SnacksEP with the specified key
		/// </summary>
		public static int GetSnacksEP(TamagotchiID key)
        {
			return TamagotchiSheet.Instance[key].SnacksEP;
        }
		
		private void OnValidate()
		{
			if (records == null) return;
			for (int a = 0; a < records.Count; a++)
			{
				// A row with a null key is reported and left out of the duplicate scan.
				if (records[a].TamagotchiID == null)
				{
					Debug.LogError("Found record with null-key", this);
				}
				else
				{
					// Each row is compared only with later rows, and the scan stops at the first
					// match. So an ID that appears three times logs two errors, one from its first
					// occurrence and one from its second.
					for (int b = a + 1; b < records.Count; b++)
					{
						if (records[a].TamagotchiID == records[b].TamagotchiID)
						{
							Debug.LogError("Found duplicate primary key " + records[a].TamagotchiID, this);
							break;
						}
					}
				}
			}
		}
	}
}
