using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Sheets;
using Pelsara.Framework.Attributes;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// Provides utilities for accessing <see cref="AchievementRecord"/>s
	/// stored in the <see cref="AchievementsSheet"/> sheet.
	/// 
	/// If you are not using runtime localization with spreadsheets, then set the localize member to "none" when
	/// placing this file.
	/// </summary>
	[Serializable]
	[CreateAssetMenu(menuName = "Sheets/AchievementsSheet", fileName = "AchievementsSheet")]
	public class AchievementsSheet : Sheet <AchievementRecord>
	{
	
		/// <summary>
		/// Indicates whether we should override the worksheet name that's being read from the spreadsheet.
		/// </summary>
		[SerializeField]
		bool overrideWorksheetName = false;

		/// <summary>
		/// The worksheet name used when the override is enabled.
		/// </summary>
		[SerializeField, HideIf ("overrideWorksheetName", false)]
		string worksheetName;

		/// <summary>
		/// The spreadsheet from which to download data.
		/// </summary>
		public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/edit#export=csv"; } }

		/// <summary>
		/// When the override is on, an empty worksheetName is returned as is, with no fallback to
		/// "Achievements".
		/// </summary>
		public override string WorksheetName
		{
			get { return this.overrideWorksheetName == true ? this.worksheetName : "Achievements"; }

		}
	
		/// <summary>
		/// Indicates whether the worksheet should be transposed after download.
		/// </summary>
		public override bool IsTransposed { get { return false; } }
		
		/// <summary>
		/// Static accessor for quick access to the asset.
		/// </summary>
		public static AchievementsSheet Instance
		{ 
			get 
			{ 
				if (instance == null)
				{
					// The asset must sit in a Resources folder and be named after the class.
					instance = Resources.Load <AchievementsSheet>(typeof (AchievementsSheet).Name);
					if (instance == null)
					{
						Debug.LogWarning ("There is no AchievementsSheet asset, or it is not located in resources");
					}
				}
				
				return instance;
			}
		}
		
		static AchievementsSheet instance;

		[NonSerialized] string[] primaryKeys;
		
		/// <summary>
		/// Built once per load and not refreshed if records change. Duplicate IDs appear once.
		/// </summary>
		public string[] PrimaryKeys 
		{
			get {
				if (primaryKeys == null)
				{ 
					// A null AchievementID makes ToDictionary throw.
					primaryKeys = records.ToLookup(r => r.AchievementID).ToDictionary(l => l.Key).Keys.ToArray();
				}
				return primaryKeys;
			}
		}
		
		// A caching mechanism for faster key lookup. This is recreated after code reload
		// which takes place when the game is being played in the editor.
		[NonSerialized] Dictionary <string, AchievementRecord> cacheKeyToRecord;

		/// <summary>
		/// In play mode the cache is built once at enable time. Outside play mode it is rebuilt on
		/// every access, so edits show up.
		/// </summary>
		private void OnEnable()
		{
			if (Application.isPlaying == true)
			{
				CreateKeyCache ();
			}
		}

		/// <summary>
		/// Indexer that retrieves an instance of <see cref="AchievementRecord"/> where <see cref="AchievementRecord.AchievementID"/> equals key.
		/// </summary>
		/// <param name="key">Value of the primary key.</param>
		public AchievementRecord this[string key]
		{
			get
			{
				CreateKeyCache ();
				
				AchievementRecord record;
				// A null key throws rather than logging.
				if (cacheKeyToRecord.TryGetValue (key, out record))
				{
					return record;
				}

				// Returns null; the static getters below then return the default their docs
				// describe.
				Debug.LogErrorFormat ("Item named '{0}' has no data in the AchievementsSheet sheet", key);
				return null;
			}
		}

		void CreateKeyCache()
		{
			// In play mode the cache is never rebuilt after it is first made, so changes to
			// records at runtime are not seen.
			if (Application.isPlaying == true && cacheKeyToRecord != null)
			{
				return ;
			}

			cacheKeyToRecord = new Dictionary<string, AchievementRecord>();
			for (int i = 0; i < records.Count; ++i)
			{
				// A null AchievementID throws here, since Dictionary does not accept null keys.
				if(cacheKeyToRecord.ContainsKey(records[i].AchievementID))
				{
					Debug.LogError ("AchievementID is not a primary key as there are multiple records with the same value");
				}
				else
				{
					cacheKeyToRecord.Add (records[i].AchievementID, records[i]);
				}
			}
		}
		
		public bool ContainsKey(string key)
		{
			CreateKeyCache ();

			return cacheKeyToRecord.ContainsKey (key);
		}
		
		/// <summary>
		/// Gets the value of <see cref="AchievementRecord.objectiveRecord"/> for the record
		/// identified by the specified key.
		/// </summary>
		/// <param name="key">Value of the primary key</param>
		/// <returns>
		/// Reference to the From a Google Doc record if found, otherwise null.
		/// </returns>
		public static Pelsara.MTF.Objectives.ObjectiveRecord GetObjectiveRecord(string key)
		{
			AchievementRecord record = AchievementsSheet.Instance[key];
			return record != null ? record.ObjectiveRecord : null;
		}
		
		/// <summary>
		/// Gets the value of <see cref="AchievementRecord.achievementID"/> for the record
		/// identified by the specified key.
		/// </summary>
		/// <param name="key">Value of the primary key</param>
		/// <returns>
		/// Value of type System.String if found, otherwise default(System.String).
		/// </returns>
		public static string GetAchievementID(string key)
		{
			AchievementRecord record = AchievementsSheet.Instance[key];
			return record != null ? record.AchievementID : default(string);
		}
		
		/// <summary>
		/// Gets the value of <see cref="AchievementRecord.hidden"/> for the record
		/// identified by the specified key.
		/// </summary>
		/// <param name="key">Value of the primary key</param>
		/// <returns>
		/// Value of type System.Boolean if found, otherwise default(System.Boolean).
		/// </returns>
		public static bool GetHidden(string key)
		{
			AchievementRecord record = AchievementsSheet.Instance[key];
			return record != null ? record.Hidden : default(bool);
		}
		
		/// <summary>
		/// Gets the value of <see cref="AchievementRecord.titleLocalizationKey"/> for the record
		/// identified by the specified key.
		/// </summary>
		/// <param name="key">Value of the primary key</param>
		/// <returns>
		/// Value of type System.String if found, otherwise default(System.String).
		/// </returns>
		public static string GetTitleLocalizationKey(string key)
		{
			AchievementRecord record = AchievementsSheet.Instance[key];
			return record != null ? record.TitleLocalizationKey : default(string);
		}
		
		/// <summary>
		/// Gets the value of <see cref="AchievementRecord.descriptionLocalizationKey"/> for the record
		/// identified by the specified key.
		/// </summary>
		/// <param name="key">Value of the primary key</param>
		/// <returns>
		/// Value of type System.String if found, otherwise default(System.String).
		/// </returns>
		public static string GetDescriptionLocalizationKey(string key)
		{
			AchievementRecord record = AchievementsSheet.Instance[key];
			return record != null ? record.DescriptionLocalizationKey : default(string);
		}
		
		/// <summary>
		/// Gets the value of <see cref="AchievementRecord.points"/> for the record
		/// identified by the specified key.
		/// </summary>
		/// <param name="key">Value of the primary key</param>
		/// <returns>
		/// Value of type System.Int32 if found, otherwise default(System.Int32).
		/// </returns>
		public static int GetPoints(string key)
		{
			AchievementRecord record = AchievementsSheet.Instance[key];
			return record != null ? record.Points : default(int);
		}
		
		/// <summary>
		/// Gets the value of <see cref="AchievementRecord.iTunesIDPelsara"/> for the record
		/// identified by the specified key.
		/// </summary>
		/// <param name="key">Value of the primary key</param>
		/// <returns>
		/// Value of type System.String if found, otherwise default(System.String).
		/// </returns>
		public static string GetITunesIDPelsara(string key)
		{
			AchievementRecord record = AchievementsSheet.Instance[key];
			return record != null ? record.ITunesIDPelsara : default(string);
		}
		
		/// <summary>
		/// Gets the value of <see cref="AchievementRecord.gPGSIDPelsara"/> for the record
		/// identified by the specified key.
		/// </summary>
		/// <param name="key">Value of the primary key</param>
		/// <returns>
		/// Value of type System.String if found, otherwise default(System.String).
		/// </returns>
		public static string GetGPGSIDPelsara(string key)
		{
			AchievementRecord record = AchievementsSheet.Instance[key];
			return record != null ? record.GPGSIDPelsara : default(string);
		}
		

		/// <summary>
		/// Editor check only, and it only logs. Each duplicate pair is reported once for its first
		/// occurrence.
		/// </summary>
		private void OnValidate()
		{
			if (records == null)
			{
				return ;
			}

			for (int i = 0; i < records.Count; ++i)
			{
				if (records[i].AchievementID == null)
				{
					Debug.LogError("Found record with null-key", this);
					continue;
				}

				// The inner break stops at the first match, so three equal IDs give two messages.
				for (int j = i + 1; j < records.Count; ++j)
				{
					if (records[i].AchievementID == records[j].AchievementID)
					{	
						Debug.LogError ("Found duplicate primary key " + records[i].AchievementID, this);
						break;
					}
				}
			}
		}
	}
}
