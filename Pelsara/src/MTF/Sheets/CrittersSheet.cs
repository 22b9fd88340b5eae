/*
 * Holds one set of critter spawning and reward settings imported from a transposed worksheet, and
 * exposes each value through a static property. Every static property reads Instance[0], so all
 * values come from the same first entry. The asset must load from Resources for any of them to
 * work. Unlike the keyed sheets, this sheet has no key cache, no OnEnable and no validation, and
 * the record class only carries the columns.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using Pelsara.Framework.Enums;

namespace Pelsara.MTF.Sheets
{
        /// <summary>
        /// Speed, coins, diamonds and first spawn delay each come as separate Min and Max columns,
        /// read independently of each other.
        /// </summary>
        [Serializable]
        public class CrittersRecord
        {
            [SerializeField]
            [Column(Name = "MaxConcurrent")]
            private int maxConcurrent;
                        public int MaxConcurrent
            {
            get
            {
            return this.maxConcurrent;
            }
            }
            [SerializeField]
            [Column(Name = "SpawnChance")]
            private int spawnChance;
                        public int SpawnChance
            {
            get
            {
            return this.spawnChance;
            }
            }
            /// <summary>
            /// SpawnInterval, MaxSpeed and MinSpeed are floats; the other columns are ints.
            /// </summary>
            [SerializeField]
            [Column(Name = "SpawnInterval")]
            private float spawnInterval;
                        public float SpawnInterval
            {
            get
            {
            return this.spawnInterval;
            }
            }
            [SerializeField]
            [Column(Name = "MaxSpeed")]
            private float maxSpeed;
                        public float MaxSpeed
            {
            get
            {
            return this.maxSpeed;
            }
            }
            [SerializeField]
            [Column(Name = "MinSpeed")]
            private float minSpeed;
                        public float MinSpeed
            {
            get
            {
            return this.minSpeed;
            }
            }
            [SerializeField]
            [Column(Name = "MaxCoins")]
            private int maxCoins;
                        public int MaxCoins
            {
            get
            {
            return this.maxCoins;
            }
            }
            [SerializeField]
            [Column(Name = "MinCoins")]
            private int minCoins;
                        public int MinCoins
            {
            get
            {
            return this.minCoins;
            }
            }
            [SerializeField]
            [Column(Name = "MaxDiamonds")]
            private int maxDiamonds;
                        public int MaxDiamonds
            {
            get
            {
            return this.maxDiamonds;
            }
            }
            [SerializeField]
            [Column(Name = "MinDiamonds")]
            private int minDiamonds;
                        public int MinDiamonds
            {
            get
            {
            return this.minDiamonds;
            }
            }
            [SerializeField]
            [Column(Name = "DiamondsChance")]
            private int diamondsChance;
                        public int DiamondsChance
            {
            get
            {
            return this.diamondsChance;
            }
            }
            [SerializeField]
            [Column(Name = "MinFirstSpawnDelay")]
            private int minFirstSpawnDelay;
                        public int MinFirstSpawnDelay
            {
            get
            {
            return this.minFirstSpawnDelay;
            }
            }
            [SerializeField]
            [Column(Name = "MaxFirstSpawnDelay")]
            private int maxFirstSpawnDelay;
                        public int MaxFirstSpawnDelay
            {
            get
            {
            return this.maxFirstSpawnDelay;
            }
            }
        }
    
        /// <summary>
        /// The default fileName equals the type name that Instance loads, so the created asset is
        /// found once it is moved under a Resources folder.
        /// </summary>
        [Serializable]
            [CreateAssetMenu(menuName = "Sheets/CrittersSheet", fileName = "CrittersSheet")]
        public class CrittersSheet : Sheet<CrittersRecord>
        {
            /// <summary>
            /// When true, WorksheetName returns the serialized worksheetName instead of "Critters".
            /// </summary>
            [SerializeField]
            private bool overrideWorksheetName = false;

            [SerializeField]
            [HideIf("overrideWorksheetName", false)]
            private string worksheetName;

            /// <summary>
            /// Static field for the loaded asset, shared by all the static accessors below.
            /// </summary>
            private static CrittersSheet instance = null;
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
                        return "Critters";
                    }
                }
            }
            public override bool IsTransposed
            {
                get
                {
                    // True here, unlike the other sheets in this folder, which return false.
                    return true;
                }
            }

            /// <summary>
            /// Loads the asset named after this type from Resources on first use; a missing asset
            /// logs a warning, stays null and is tried again on the next read.
            /// </summary>
            public static CrittersSheet Instance
            {
                get
                {
                    if (instance == null)
                    {
                        instance = Resources.Load<CrittersSheet>(typeof(CrittersSheet).Name);
                        if (instance == null)
                        {
                            Debug.LogWarning("There is no CrittersSheet asset, or it is not located in resources");
                        }
                    }

                    return instance;
                }
            }
            /// <summary>
            /// The static accessors are named like the record fields, and each reads index 0 of the
            /// instance; if Instance is null, every one of them throws NullReferenceException.
            /// </summary>
            public static int maxConcurrent
            {
            get
            {
            return Instance[0].MaxConcurrent;
            }
            }
            public static int spawnChance
            {
            get
            {
            return Instance[0].SpawnChance;
            }
            }
            public static float spawnInterval
            {
            get
            {
            return Instance[0].SpawnInterval;
            }
            }
            /// <summary>
            /// maxSpeed and minSpeed read separate columns, so values swapped in the sheet come
            /// through swapped.
            /// </summary>
            public static float maxSpeed
            {
            get
            {
            return Instance[0].MaxSpeed;
            }
            }
            public static float minSpeed
            {
            get
            {
            return Instance[0].MinSpeed;
            }
            }
            /// <summary>
            /// Coin and diamond bounds are returned exactly as stored, with no range check or
            /// ordering between min and max here.
            /// </summary>
            public static int maxCoins
            {
            get
            {
            return Instance[0].MaxCoins;
            }
            }
            public static int minCoins
            {
            get
            {
            return Instance[0].MinCoins;
            }
            }
            public static int maxDiamonds
            {
            get
            {
            return Instance[0].MaxDiamonds;
            }
            }
            public static int minDiamonds
            {
            get
            {
            return Instance[0].MinDiamonds;
            }
            }
            /// <summary>
            /// DiamondsChance and SpawnChance are returned as raw ints, with no scaling here.
            /// </summary>
            public static int diamondsChance
            {
            get
            {
            return Instance[0].DiamondsChance;
            }
            }
            /// <summary>
            /// Both first spawn delay bounds are ints, while spawnInterval is a float.
            /// </summary>
            public static int minFirstSpawnDelay
            {
            get
            {
            return Instance[0].MinFirstSpawnDelay;
            }
            }
            public static int maxFirstSpawnDelay
            {
            get
            {
            return Instance[0].MaxFirstSpawnDelay;
            }
            }
        }
    
}
