/*
 * Holds imported costume rows (currency, cost, initial owned count, skip-requirement cost) as a
 * Unity asset and looks them up by CostumeItem, with one row per key. Instance loads the asset
 * from Resources. The indexer, ContainsKey and the static Get helpers all reach CreateKeyCache,
 * which fills a dictionary in row order and keeps only the first row for a repeated key. The
 * static helpers go through Instance and the indexer, so they need the asset to be loadable and
 * the key to be present. OnValidate flags null and duplicate keys in the editor.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using Pelsara.Framework.Enums;
using Pelsara.MTF.CareerPaths;
using Pelsara.MTF.Items;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Objectives;

namespace Pelsara.MTF.Sheets
{
        /// <summary>
        /// One imported costume row, keyed by the CostumeItem column; the other four columns are
        /// exposed read-only through getters.
        /// </summary>
        [Serializable]
        public class CostumeRecord : IItemRecord
        {
            [SerializeField]
            [Column(Name = "CostumeItem", IsPrimaryKey = true)]
            private CostumeItem costumeItem;
                        public CostumeItem CostumeItem
            {
            get
            {
            return this.costumeItem;
            }
            }
            [SerializeField]
            [Column(Name = "CurrencyID")]
            private CurrencyID currencyID;
                        public CurrencyID CurrencyID
            {
            get
            {
            return this.currencyID;
            }
            }
            [SerializeField]
            [Column(Name = "Cost")]
            private int cost;
                        public int Cost
            {
            get
            {
            return this.cost;
            }
            }
            [SerializeField]
            [Column(Name = "Initial Owned Count")]
            private int initialOwnedCount;
                        public int InitialOwnedCount
            {
            get
            {
            return this.initialOwnedCount;
            }
            }
            [SerializeField]
            [Column(Name = "SkipRequirementCost")]
            private int skipRequirementCost;
                        public int SkipRequirementCost
            {
            get
            {
            return this.skipRequirementCost;
            }
            }
        }
    
        [Serializable]
            [CreateAssetMenu(menuName = "Sheets/CostumesSheet", fileName = "CostumesSheet")]
        public class CostumesSheet : Sheet<CostumeRecord>
        {
            [SerializeField]
            private bool overrideWorksheetName = false;

            [SerializeField]
            [HideIf("overrideWorksheetName", false)]
            private string worksheetName;

            private static CostumesSheet instance = null;
            [NonSerialized] private CostumeItem[] primaryKeys = null;
            /// <summary>
            /// Maps each key to a single row, unlike the grouped arrays in CareerPathsSheet.
            /// </summary>
            [NonSerialized] private Dictionary<CostumeItem, CostumeRecord> cacheKeyToRecord = null;

            public override string DocumentUrl
            {
                get
                {
                    return "https://docs.google.com/spreadsheets/d/YOUR_SPREADSHEET_ID/edit#export=csv";
                }
            }
            public override string WorksheetName
            {
                get
                {
                    if (overrideWorksheetName)
                    {
                        return worksheetName;
                    }
                    else
                    {
                        return "Costumes";
                    }
                }
            }
            public override bool IsTransposed
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Loads the asset by type name on first use; if it is missing, this logs a warning,
            /// returns null and retries on the next read.
            /// </summary>
            public static CostumesSheet Instance
            {
                get
                {
                    if (instance == null)
                    {
                        instance = Resources.Load<CostumesSheet>(typeof(CostumesSheet).Name);
                        if (instance == null)
                        {
                            Debug.LogWarning("There is no CostumesSheet asset, or it is not located in resources");
                        }
                    }

                    return instance;
                }
            }
                        public CostumeItem[] PrimaryKeys
            {
            get
            {
            // Gives each distinct CostumeItem once, even if rows repeat it; it is computed on
            // first read and then reused. A null key makes ToDictionary throw
            // ArgumentNullException.
            if (primaryKeys == null) primaryKeys = records.ToLookup(r => r.CostumeItem).ToDictionary(l => l.Key).Keys.ToArray();
            return primaryKeys;
            }
            }

            void OnEnable()
            {
                if (Application.isPlaying)
                {
                    CreateKeyCache();
                }
            }

            /// <summary>
            /// Returns the single row for the key; a missing key logs an error and yields null.
            /// </summary>
            public CostumeRecord this[CostumeItem key]
            {
                get
                {
                    CreateKeyCache();

                    CostumeRecord record;
                    if (cacheKeyToRecord.TryGetValue(key, out record))
                    {
                        return record;
                    }

                    Debug.LogErrorFormat("Item named '{0}' has no data in the CostumesSheet sheet", key);
                    return null;
                }
            }

            private void CreateKeyCache()
            {
                // In play mode the first dictionary that was built is reused; in the editor it is
                // rebuilt on each call, so row edits are picked up.
                if (Application.isPlaying && cacheKeyToRecord != null)
                {
                    return;
                }

                cacheKeyToRecord = new Dictionary<CostumeItem, CostumeRecord>();

                for (int recordNum = 0; recordNum < records.Count; recordNum++)
                {
                    // For duplicates the first row wins: rows [X cost 5, X cost 9] map X to the
                    // cost-5 row and log one error for the second. A null CostumeItem makes
                    // ContainsKey throw ArgumentNullException.
                    if (cacheKeyToRecord.ContainsKey(records[recordNum].CostumeItem))
                    {
                        Debug.LogError("CostumeItem is not a primary key as there are multiple records with the same value");
                        continue;
                    }

                    cacheKeyToRecord.Add(records[recordNum].CostumeItem, records[recordNum]);
                }
            }

            public bool ContainsKey(CostumeItem key)
            {
                CreateKeyCache();
                return cacheKeyToRecord.ContainsKey(key);
            }

            /// <summary>
            /// Each static getter reads one field of the row found by the indexer. If the key is
            /// missing, the indexer logs and returns null, and the field access then throws
            /// NullReferenceException, as it also does when Instance is null.
            /// </summary>
            public static CurrencyID GetCurrencyID(CostumeItem key)
            {
            return Instance[key].CurrencyID;
            }
            public static int GetCost(CostumeItem key)
            {
            return Instance[key].Cost;
            }
            public static int GetInitialOwnedCount(CostumeItem key)
            {
            return Instance[key].InitialOwnedCount;
            }
            public static int GetSkipRequirementCost(CostumeItem key)
            {
            return Instance[key].SkipRequirementCost;
            }

            void OnValidate()
            {
                if (records == null)
                {
                    return;
                }
                            
                for (int recordNum = 0; recordNum < records.Count; recordNum++)
                {
                    // Rows with a null key are reported and then left out of the duplicate scan.
                    if (records[recordNum].CostumeItem == null)
                    {
                        Debug.LogError("Found record with null-key", this);
                        continue;
                    }

                    // Compares each row with every later one and stops at the first match, so
                    // three rows with the same key log two errors: row 0 matches row 1, and row 1
                    // matches row 2.
                    for (int i = recordNum + 1; i < records.Count; i++)
                    {
                        if (records[recordNum].CostumeItem == records[i].CostumeItem)
                        {
                            Debug.LogError($"Found duplicate primary key {records[recordNum].CostumeItem}", this);
                            break;
                        }
                    }
                }
            }

        }
    
}
