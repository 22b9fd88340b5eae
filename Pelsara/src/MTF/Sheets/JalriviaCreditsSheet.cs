/*
 * Holds imported credits rows as a Unity asset and serves them grouped by their Title string, so
 * several rows can share one title. Instance loads the asset from Resources. The indexer and
 * ContainsKey go through CreateKeyCache, which builds a title-to-array dictionary once in play
 * mode and again on every lookup in the editor. OnValidate reports rows whose Title is null.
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
        [Serializable]
            [CreateAssetMenu(menuName = "Sheets/JalriviaCreditsSheet", fileName = "JalriviaCreditsSheet")]
        public class JalriviaCreditsSheet : Sheet<JalriviaCreditsRecord>
        {
            [SerializeField]
            private bool overrideWorksheetName = false;

            [SerializeField]
            [HideIf("overrideWorksheetName", false)]
            private string worksheetName;

            private static JalriviaCreditsSheet instance = null;
            /// <summary>
            /// Both caches are NonSerialized, so they are empty after each load and are rebuilt on
            /// demand.
            /// </summary>
            [NonSerialized] private string[] primaryKeys = null;
            [NonSerialized] private Dictionary<string, JalriviaCreditsRecord[]> cacheKeyToRecord = null;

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
                        return "Jalrivia Credits";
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
            /// Loads the asset by type name from Resources; a missing asset logs a warning and
            /// returns null, and the load is tried again on the next read.
            /// </summary>
            public static JalriviaCreditsSheet Instance
            {
                get
                {
                    if (instance == null)
                    {
                        instance = Resources.Load<JalriviaCreditsSheet>(typeof(JalriviaCreditsSheet).Name);
                        if (instance == null)
                        {
                            Debug.LogWarning("There is no JalriviaCreditsSheet asset, or it is not located in resources");
                        }
                    }

                    return instance;
                }
            }
                        public string[] PrimaryKeys
            {
            get
            {
            // Distinct titles in grouping order, e.g. titles "A", "B", "A" give two keys. The
            // array is built once and reused, and a null Title makes ToDictionary throw
            // ArgumentNullException.
            if (primaryKeys == null) primaryKeys = records.ToLookup(r => r.Title).ToDictionary(l => l.Key).Keys.ToArray();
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
            /// Key matching uses the default string comparer, so it is ordinal and case-sensitive;
            /// a missing title logs an error and returns null.
            /// </summary>
            public JalriviaCreditsRecord[] this[string key]
            {
                get
                {
                    CreateKeyCache();

                    JalriviaCreditsRecord[] record;
                    if (cacheKeyToRecord.TryGetValue(key, out record))
                    {
                        return record;
                    }

                    Debug.LogErrorFormat("Item named '{0}' has no data in the JalriviaCreditsSheet sheet", key);
                    return null;
                }
            }

            private void CreateKeyCache()
            {
                // In the editor this never returns early, so the cache reflects the current rows.
                if (Application.isPlaying && cacheKeyToRecord != null)
                {
                    return;
                }

                // Grouping keeps rows in sheet order inside each array, e.g. two rows titled "A"
                // become one two-element array.
                cacheKeyToRecord = records.ToLookup(r=>r.Title).
            ToDictionary(l=>l.Key,l=>l.ToArray());
            }

            /// <summary>
            /// This also builds the cache, so it throws in the same null-Title case as the indexer.
            /// </summary>
            public bool ContainsKey(string key)
            {
                CreateKeyCache();
                return cacheKeyToRecord.ContainsKey(key);
            }

            void OnValidate()
            {
                if (records == null)
                {
                    return;
                }
                            
                for (int recordNum = 0; recordNum < records.Count; recordNum++)
                {
                    // Runs in the editor when the asset changes; it only reports and leaves the
                    // rows untouched.
                    if (records[recordNum].Title == null)
                    {
                        Debug.LogError("Found record with null-key", this);
                    }
                }
            }

        }
    
}
