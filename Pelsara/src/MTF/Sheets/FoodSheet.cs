/*
 * Gives code read access to food records held in one asset. Instance loads that asset from
 * Resources on first use and caches it. The indexer looks records up in a FoodItem-to-record
 * dictionary that CreateKeyCache builds from the inherited records list: once in play mode, but on
 * every lookup in the editor. Each static getter chains Instance, the indexer and one record
 * field, so an unknown key logs an error and then throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using Pelsara.MTF.Gameplay.Food;


namespace Pelsara.MTF.Sheets
{

    [Serializable] [CreateAssetMenu(menuName = "Sheets/FoodSheet", fileName = "FoodSheet")]
    public class FoodSheet : Sheet<FoodRecord>
    {

        [SerializeField]
        private bool overrideWorksheetName;

        /// <summary>
        /// Read by WorksheetName only while overrideWorksheetName is true; otherwise the fixed name
        /// Food is used.
        /// </summary>
        [SerializeField] [HideIf("overrideWorksheetName", false)]
        private string worksheetName;


        // Singleton.
        private static FoodSheet instance;

        /// <summary>
        /// Built on the first read of PrimaryKeys and never refreshed, so records changed
        /// afterwards are not reflected; NonSerialized keeps it out of the saved asset.
        /// </summary>
        [NonSerialized]
        private FoodItem[] primaryKeys;
        [NonSerialized]
        private Dictionary<FoodItem, FoodRecord> cacheKeyToRecord;


        public override string DocumentUrl
        {
            get { return "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/edit#export=csv"; }
        }

        public override string WorksheetName
        {
            get { return overrideWorksheetName ? worksheetName : "Food"; }
        }

        public override bool IsTransposed
        {
            get { return false; }
        }


        /// <summary>
        /// Singleton Instance
        /// </summary>
        public static FoodSheet Instance
        {
            get
            {
                if (instance == null)
                {
                    // The asset must carry the type's name and sit in a Resources folder; the
                    // CreateAssetMenu file name already matches.
                    instance = Resources.Load<FoodSheet>(typeof(FoodSheet).Name);
                    if (instance == null)
                    {
                        Debug.LogWarning("There is no " + typeof(FoodSheet).Name + " asset, or it is not located in resources");
                    }
                }
                return instance;
            }
        }


        public FoodItem[] PrimaryKeys
        {
            get
            {
                if(primaryKeys == null)
                    primaryKeys = records.ToLookup(r => r.FoodItem).ToDictionary(l => l.Key).Keys.ToArray();
                return primaryKeys;
            }
        }

        
        private void OnEnable()
        {
            // Outside play mode nothing is built here, since CreateKeyCache rebuilds on every
            // editor lookup anyway.
            if (Application.isPlaying)
                CreateKeyCache();
        }


        public FoodRecord this[FoodItem key]
        {
            get
            {                
                CreateKeyCache();

                FoodRecord record;
                if (cacheKeyToRecord.TryGetValue(key, out record))
                    return record;

                Debug.LogErrorFormat("Item named '{0}' has no data in the " + typeof(FoodSheet).Name + " sheet", key);
                return null;
            }
        }


        private void CreateKeyCache()
        {
            // In play mode the first dictionary built is kept for the asset's lifetime; in the
            // editor it is discarded and rebuilt so inspector edits are seen.
            if(Application.isPlaying && cacheKeyToRecord != null)            
                return;
            
            cacheKeyToRecord = new Dictionary<FoodItem, FoodRecord>();
            for (int i = 0; i < records.Count; i++)
            {
                // Validate the primary keys uniqueness here because the OnValidate only gets called in the Editor.
                if (cacheKeyToRecord.ContainsKey(records[i].FoodItem))
                {
                    Debug.LogError("FoodItem is not a primary key as there are multiple records with the same value");
                    // The first record for a key wins: keys A, B, A store records 0 and 1 and log
                    // one error for record 2.
                    continue;
                }

                cacheKeyToRecord.Add(records[i].FoodItem, records[i]);
            }
        }


        #region Utility functionality

        /// <summary>
        /// Checks without logging, unlike the indexer, so it suits lookups where a missing key is
        /// expected.
        /// </summary>
        public bool ContainsKey(FoodItem key)
        {
            CreateKeyCache();
            return cacheKeyToRecord.ContainsKey(key);
        }


        /// <summary>
        /// Because each getter reads Instance, callers need no reference to the asset, but if the
        /// asset is not in Resources, Instance is null and the call throws.
        /// </summary>
        public static FoodCategory GetFoodCategory(FoodItem key)
        {
            return Instance[key].FoodCategory;
        }

        public static bool GetWatchAdToBuy(FoodItem key)
        {
            return Instance[key].WatchAdToBuy;
        }

        public static Currencies.CurrencyID GetCurrencyID(FoodItem key)
        {
            return Instance[key].CurrencyID;
        }

        public static Int32 GetCost(FoodItem key)
        {
            return Instance[key].Cost;
        }

        public static int GetSubscriberCost(FoodItem key)
        {
            return Instance[key].SubscriberCost;
        }

        public static float GetXPGain(FoodItem key)
        {
            return Instance[key].XPGain;
        }

        public static float GetFillHunger(FoodItem key)
        {
            return Instance[key].FillHunger;
        }

        public static Int32 GetInitialOwnedCount(FoodItem key)
        {
            return Instance[key].InitialOwnedCount;
        }

        public static Int32 GetUnlocksAtLevel(FoodItem key)
        {
            return Instance[key].UnlocksAtLevel;
        }

        public static Int32 GetSkipRequirementCost(FoodItem key)
        {
            return Instance[key].SkipRequirementCost;
        }
        #endregion

        

        #region Validation

        private void OnValidate()
        {
            if (records == null)
                return;

            for (int i = 0; i < records.Count; i++)
            {
                // Null keys are reported and left out of the duplicate search.
                if (records[i].FoodItem == null)
                {
                    Debug.LogError("Found record with null-key", this);
                    continue;
                }

                for (int j = i+1; j < records.Count; j++)
                {
                    // The break stops at the first match for i, but later rows are checked again:
                    // keys A, A, A log two errors, one from i 0 and one from i 1.
                    if (records[i].FoodItem == records[j].FoodItem)
                    {
                        Debug.LogError("Found duplicate primary key " + records[i].FoodItem, this);
                        break;
                    }
                }
            }
        }

        #endregion
    }

}
