/*
 * Gives lookup of memorable-moment records by their MemorableMoment key, with static accessors for
 * each record's reward currency, reward amount and hint cost. A single asset is loaded lazily from
 * Resources, and its records are indexed into a dictionary on first use. In play mode that index
 * is built once, while in the editor it is rebuilt on every lookup so that edits show up.
 * OnValidate reports null and duplicate keys.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Memories;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.MTF.Sheets
{
	[System.Serializable]
	[CreateAssetMenu(menuName = "Sheets/MemorableMomentsSheet", fileName = "MemorableMomentsSheet")]
	public class MemorableMomentsSheet : Sheet<MemorableMomentsRecord>
	{
		public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/YOUR_SPREADSHEET_ID/edit#export=csv"; } }
		
		[SerializeField]
		private bool overrideWorksheetName;

		[SerializeField]
		[HideIf("overrideWorksheetName", false)]
		private string worksheetName;
		/// <summary>
		/// The custom worksheetName is used only while overrideWorksheetName is set.
		/// </summary>
		public override string WorksheetName { get { return overrideWorksheetName ? worksheetName : @"MemorableMoments"; } }

		public override bool IsTransposed { get { return false; } }
		
		private static MemorableMomentsSheet instance;

		public static MemorableMomentsSheet Instance
		{
			get
			{
				if (instance == null)
				{
					// A missing asset leaves instance null, so the next access tries to load it
					// again.
					instance = Resources.Load<MemorableMomentsSheet>(typeof(MemorableMomentsSheet).Name);

					if (instance == null)
					{
						Debug.LogWarning("There is no MemorableMomentsSheet asset, or it is not located in resources");
					}
				}

				return instance;
			}
		}

		[System.NonSerialized]
		private MemorableMoment[] primaryKeys;

		public MemorableMoment[] PrimaryKeys
		{
			get
			{				
				if (primaryKeys == null)
				{
					// Grouping by key keeps one entry per distinct MemorableMoment. The array is
					// cached and never refreshed.
					primaryKeys = records.ToLookup(r => r.MemorableMoment).ToDictionary(l => l.Key).Keys.ToArray();
				}
				
				return primaryKeys;
			}
		}
		
		[System.NonSerialized]
		private Dictionary<MemorableMoment, MemorableMomentsRecord> cacheKeyToRecord;

		private void OnEnable()
		{
			if (Application.isPlaying)
			{
				CreateKeyCache();
			}
		}

		public MemorableMomentsRecord this[MemorableMoment key]
		{
			get
			{
				CreateKeyCache();
				
				MemorableMomentsRecord value = null;

				if (cacheKeyToRecord.TryGetValue(key, out value))
				{
					return value;
				}

				// A missing key returns null. The static getters below read a field from this
				// result, so they need a key that ContainsKey accepts.
				Debug.LogErrorFormat("Item named '{0}' has no data in the MemorableMomentsSheet sheet", key);
				return null;
			}
		}
		
		private void CreateKeyCache()
		{
			// Outside play mode this check is skipped and the dictionary is rebuilt on every call.
			if (Application.isPlaying && cacheKeyToRecord != null)
			{
				return;
			}

			cacheKeyToRecord = new Dictionary<MemorableMoment, MemorableMomentsRecord>();

			int count = records.Count;
			for (int i = 0; i < count; i++)
			{
				// When keys repeat, the first record is kept and each later duplicate logs an
				// error.
				if (cacheKeyToRecord.ContainsKey(records[i].MemorableMoment))
				{
					Debug.LogError("MemorableMoment is not a primary key as there are multiple records with the same value");
				}
				else
				{
					cacheKeyToRecord.Add(records[i].MemorableMoment, records[i]);
				}
			}
		}

		public bool ContainsKey(MemorableMoment key)
		{
			CreateKeyCache();
			return cacheKeyToRecord.ContainsKey(key);
		}
		
		public static CurrencyID GetRewardCurrencyID(MemorableMoment key)
		{
			return Instance[key].RewardCurrencyID;
		}

		public static int GetRewardAmount(MemorableMoment key)
		{
			return Instance[key].RewardAmount;
		}

		public static int GetHintCost(MemorableMoment key)
		{
			return Instance[key].HintCost;
		}

		private void OnValidate()
		{
			if (records == null)
			{
				return;
			}

			int count = records.Count;
			for (int i = 0; i < count; i++)
			{
				if (records[i].MemorableMoment == null)
				{
					Debug.LogError("Found record with null-key", this);
					continue;
				}
				// Each i stops at its first later match. So three records with the same key log
				// two errors, one at i=0 and one at i=1.
				for (int j = i + 1; j < count; j++)
				{
					if (records[i].MemorableMoment == records[j].MemorableMoment)
					{
						Debug.LogError("Found duplicate primary key " + records[i].MemorableMoment, this);
						break;
					}
				}
			}
		}
	}
}
