/*
 * Holds imported career path rows as a Unity asset and serves them grouped by their CareerPath
 * key, so several rows may share one key. Instance loads the asset from Resources on first use.
 * The indexer and ContainsKey both go through CreateKeyCache, which groups the inherited records
 * into a dictionary of arrays. In play mode that dictionary is built once, at OnEnable or on the
 * first lookup, while in the editor it is rebuilt on every lookup. OnValidate reports rows whose
 * key is null, because a dictionary cannot take a null key.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using Pelsara.Framework.Enums;
using Pelsara.MTF.CareerPaths;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Objectives;

namespace Pelsara.MTF.Sheets
{
        /// <summary>
        /// One imported row: the CareerPath column is marked as the primary key, and the objective
        /// record is serialized alongside it.
        /// </summary>
        [Serializable]
        public class CareerPathRecord
        {
            [SerializeField]
            private ObjectiveRecord objectiveRecord;
                        public ObjectiveRecord ObjectiveRecord
            {
            get
            {
            return this.objectiveRecord;
            }
            }
            [SerializeField]
            [Column(Name = "CareerPath", IsPrimaryKey = true)]
            private CareerPath careerPath;
                        public CareerPath CareerPath
            {
            get
            {
            return this.careerPath;
            }
            }
        }
    
        [Serializable]
            [CreateAssetMenu(menuName = "Sheets/CareerPathsSheet", fileName = "CareerPathsSheet")]
        public class CareerPathsSheet : Sheet<CareerPathRecord>
        {
            [SerializeField]
            private bool overrideWorksheetName = false;

            [SerializeField]
            [HideIf("overrideWorksheetName", false)]
            private string worksheetName;

            private static CareerPathsSheet instance = null;
            /// <summary>
            /// Both caches are NonSerialized, so Unity does not store them in the asset and they
            /// start null after each load.
            /// </summary>
            [NonSerialized] private CareerPath[] primaryKeys = null;
            [NonSerialized] private Dictionary<CareerPath, CareerPathRecord[]> cacheKeyToRecord = null;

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
                        return "Career Paths";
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
            /// Lazily loads the asset named after this type; when none exists it logs a warning and
            /// returns null, and the next read tries the load again because the field is still
            /// null.
            /// </summary>
            public static CareerPathsSheet Instance
            {
                get
                {
                    if (instance == null)
                    {
                        instance = Resources.Load<CareerPathsSheet>(typeof(CareerPathsSheet).Name);
                        if (instance == null)
                        {
                            Debug.LogWarning("There is no CareerPathsSheet asset, or it is not located in resources");
                        }
                    }

                    return instance;
                }
            }
                        public CareerPath[] PrimaryKeys
            {
            get
            {
            // Grouping and then taking the dictionary keys yields each distinct key once, e.g.
            // rows keyed A, B, A give two keys; the array is built on first read and reused after
            // that.
            if (primaryKeys == null) primaryKeys = records.ToLookup(r => r.CareerPath).ToDictionary(l => l.Key).Keys.ToArray();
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
            /// Returns every row that shares the key, or logs an error and returns null when none
            /// does.
            /// </summary>
            public CareerPathRecord[] this[CareerPath key]
            {
                get
                {
                    CreateKeyCache();

                    CareerPathRecord[] record;
                    if (cacheKeyToRecord.TryGetValue(key, out record))
                    {
                        return record;
                    }

                    Debug.LogErrorFormat("Item named '{0}' has no data in the CareerPathsSheet sheet", key);
                    return null;
                }
            }

            private void CreateKeyCache()
            {
                // Outside play mode the guard never returns early, so edits made to records in the
                // editor appear in the next lookup.
                if (Application.isPlaying && cacheKeyToRecord != null)
                {
                    return;
                }

                // ToDictionary throws ArgumentNullException if any record has a null CareerPath,
                // which is the case OnValidate reports.
                cacheKeyToRecord = records.ToLookup(r=>r.CareerPath).
            ToDictionary(l=>l.Key,l=>l.ToArray());
            }

            public bool ContainsKey(CareerPath key)
            {
                CreateKeyCache();
                return cacheKeyToRecord.ContainsKey(key);
            }

            /// <summary>
            /// Called by Unity in the editor when the asset changes; it only logs and leaves the
            /// rows as they are.
            /// </summary>
            void OnValidate()
            {
                if (records == null)
                {
                    return;
                }
                            
                for (int recordNum = 0; recordNum < records.Count; recordNum++)
                {
                    if (records[recordNum].CareerPath == null)
                    {
                        Debug.LogError("Found record with null-key", this);
                    }
                }
            }

        }
    
}
