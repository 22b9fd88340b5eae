/*
 * Keeps game values in PlayerPrefs and records every key written through the typed accessors,
 * together with its value type, in a table that is itself stored as JSON. Typed writes are also
 * copied into an in-memory SaveFileData, which can be exported for crash reports or restored back
 * into PlayerPrefs. Awake runs Initialize, which loads the key table and rebuilds the in-memory
 * copy from it, and only then registers the service. Start hooks the pause and quit events to
 * Save. Save lets listeners write first, then flushes and raises the after-saved event.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using Pelsara.Framework.Core;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Services;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.General;
using UnityEngine;
using Pelsara.MTF.Player;
using Pelsara.MTF.Tools;

namespace Pelsara.MTF
{
	[ServiceInterface(Name = "SaveFileService")]
	public class SaveFileService : AutoRegisterService<SaveFileService>, IAsyncService
	{
		const string DEVELOPMENT_VERSION_KEY = "SaveFile.Version";
		/// <summary>
		/// The previously stored version is only logged in Initialize before being overwritten with
		/// this value; nothing branches on it.
		/// </summary>
		const string DEVELOPMENT_VERSION = "10";
		/// <summary>
		/// This PlayerPrefs entry stores the key table, and the table also lists this key as a
		/// String.
		/// </summary>
		const string KEYS_KEY = "SaveFile.Keys";

		public const string RAYGUN_CUSTOMDATA_KEY = "SaveFileBase64Zip";

		bool isInitialized = false;
		readonly fsSerializer jsonSerializer = new fsSerializer();
		readonly List<ISaveListener> saveListeners = new List<ISaveListener>();
		bool saveFileDirty;
		bool saveRoutineStarted;
		/// <summary>
		/// This is null until Initialize runs, and AddKey dereferences it, so the typed accessors
		/// must not be called before Awake.
		/// </summary>
		Dictionary<string, SaveValueType> keys;

		SaveFileData saveFileData = new SaveFileData();
        /// <summary>
        /// Only SetReady sets this. It is independent of isInitialized, which Initialize sets
        /// during Awake.
        /// </summary>
        private bool isServiceReady;

		Events.Event onAfterSavedEvent = new Events.Event ();
		public event Action OnAfterSavedEvent
		{
			add { this.onAfterSavedEvent += value; }
			remove { this.onAfterSavedEvent -= value; }
		}

		public bool IsInitialized
		{
			get { return this.isInitialized; }
		}

		public bool IsServiceReady
		{
			get { return this.isServiceReady; }
		}

		protected override void Awake()
		{
			base.Awake ();

			Initialize ();

			// Registering after Initialize means anyone resolving the service through the locator
			// already gets a loaded key table and cache.
			ServiceLocator.Instance.RegisterInstance <SaveFileService> (this);
		}

		public bool Initialize()
		{
			Debug.Log("[SaveFile] Accessing save data");

			keys = new Dictionary<string, SaveValueType>();
			
			Debug.Log ("Initializing save file");

			var version = PlayerPrefs.GetString(DEVELOPMENT_VERSION_KEY, string.Empty);

			Debug.Log ("Save file version = " + version + " : app save version: " + DEVELOPMENT_VERSION);

			PlayerPrefs.SetString (DEVELOPMENT_VERSION_KEY, DEVELOPMENT_VERSION);

			// Stage 1 of save file initialization is done, we're now able to use the save file service for other things

			Debug.Log ("First stage save file initialization complete");

			isInitialized = true;

			// Seeding the table with its own key makes the AddKey call inside GetObject return
			// early. Without it, the nearly empty table would be written back over the stored one
			// before being read.
			keys.Add(KEYS_KEY, SaveValueType.String);
			// The result arrives through the ref argument and the return value is ignored. If
			// nothing is stored yet, keys keeps only its own entry.
			GetObject(KEYS_KEY, ref keys);

			// Now load data for each save key registered
			CreateKeysToValuesCache();

			Debug.Log ("Second stage save file initialization complete");

			return true;
		}

		void Start()
		{
			StartSaveRoutine();
		}

		public void SetReady()
		{
			isServiceReady = true;
		    ServiceLocator.Instance.ReportInstanceReady <SaveFileService>(this);
        }

		void OnApplicationQuit()
		{
			Debug.Log ("SaveFile.OnApplicationQuit()");

			Save();
		}

		void OnApplicationPause(bool paused)
		{
			Debug.Log ("SaveFile.OnApplicationPause(" + paused + ")");

			// Only the transition into pause saves; resuming does nothing here.
			if(paused)
			{
				Save();
			}
		}

		public void AddSaveListener(ISaveListener saveListener)
		{
			this.saveListeners.Add(saveListener);
		}

		public void RemoveSaveListener(ISaveListener saveListener)
		{
			this.saveListeners.Remove(saveListener);
		}

		public float GetFloat(string name, float defaultValue)
		{
			// Reads register the key too, so reading a missing key stores it in the key table and
			// the cache later loads it with a default of 0.
			AddKey(name, SaveValueType.Float);
			return PlayerPrefs.GetFloat(name, defaultValue);
		}

		public void SetFloat(string name, float value)
		{
			AddKey(name, SaveValueType.Float);
			// Writes update the cache and PlayerPrefs but do not flush; that happens in Save.
			saveFileData[name] = value;
			PlayerPrefs.SetFloat(name, value);
		}

		public int GetInt(string name, int defaultValue)
		{
			AddKey(name, SaveValueType.Int);
			return PlayerPrefs.GetInt(name, defaultValue);
		}

		/// <summary>
		/// The Local variants bypass AddKey and the cache, so their values never appear in exported
		/// or restored snapshots.
		/// </summary>
		public int GetLocalInt(string name, int defaultValue)
		{
			return PlayerPrefs.GetInt(name, defaultValue);
		}

		public void SetInt(string name, int value)
		{
			AddKey(name, SaveValueType.Int);
			saveFileData[name] = value;
			PlayerPrefs.SetInt(name, value);
		}

		public void SetLocalInt(string name, int value)
		{
			PlayerPrefs.SetInt(name, value);
		}

		public long GetLong(string name, long defaultValue)
		{
			// PlayerPrefs has no 64-bit type, so longs are stored as decimal strings. An
			// unparsable stored string such as "abc" yields defaultValue.
			AddKey(name, SaveValueType.String);

			long result;
			if (!long.TryParse(PlayerPrefs.GetString(name, defaultValue.ToString()), out result))
			{
				return defaultValue;
			}
			return result;
		}

		public void SetLong(string name, long value)
		{
			AddKey(name, SaveValueType.String);
			
			var valueString = value.ToString();
			saveFileData[name] = valueString;
			PlayerPrefs.SetString(name, valueString);
		}

		public DateTime GetDateTime(string name, DateTime defaultValue)
		{
			// A DateTime round-trips through its tick count. For example, default(DateTime) is
			// stored as the string "0".
			return new DateTime(GetLong(name, defaultValue.Ticks));
		}

		public void SetDateTime(string name, DateTime value)
		{
			SetLong(name, value.Ticks);
		}

		public string GetString(string name, string defaultValue)
		{
			AddKey(name, SaveValueType.String);
			return PlayerPrefs.GetString(name, defaultValue);
		}

		public void SetString(string name, string value)
		{
			AddKey(name, SaveValueType.String);
			saveFileData[name] = value;
			PlayerPrefs.SetString(name, value);
		}

		public bool GetBool(string name, bool defaultValue)
		{
			// Only a stored 1 reads as true. Any other int, such as 2, reads as false.
			return GetInt(name, defaultValue ? 1 : 0) == 1;
		}

		public bool GetLocalBool(string name, bool defaultValue)
		{
			return GetLocalInt(name, defaultValue ? 1 : 0) == 1;
		}

		public void SetBool(string name, bool value)
		{
			SetInt(name, value ? 1 : 0);
		}

		public void SetLocalBool(string name, bool value)
		{
			SetLocalInt(name, value ? 1 : 0);
		}

		public bool HasKey(string name)
		{
			return PlayerPrefs.HasKey(name);
		}

		public T GetObject <T>(string name, ref T result)
		{
			// Going through GetString registers the key as a String. A missing or empty entry
			// returns default(T) without touching result.
			var jsonDataString = GetString(name, string.Empty);
			if (string.IsNullOrEmpty(jsonDataString))
			{
				return default(T);
			}

			try
			{
				var jsonData = fsJsonParser.Parse(jsonDataString);

				fsResult res = jsonSerializer.TryDeserialize(jsonData, ref result);
				
				if (res.Failed)
				{
					Debug.LogError(res.FormattedMessages);
					return default(T);
				}
				else if (res.HasWarnings)
				{
					Debug.LogWarning(res.FormattedMessages);
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return default(T);
			}

			return result;
		}

		public void SetObject <T>(string name, T obj)
		{
			// The nested SetObject on the key table calls AddKey for its own key, which Initialize
			// already added, so the recursion stops there.
			AddKey(name, SaveValueType.String);

			if (obj == null)
			{
				// Deleting the pref leaves the key in the table, and it leaves the cached value
				// unchanged.
				PlayerPrefs.DeleteKey(name);
			}
			else
			{
				fsData data;
				jsonSerializer.TrySerialize(obj, out data).AssertSuccess();
				SetString(name, fsJsonPrinter.CompressedJson(data));
			}
		}

		/// <summary>
		/// C# prefers this non-generic overload for PlayerDataLocal arguments. It writes
		/// PlayerPrefs directly, so the object stays out of the key table and the cache.
		/// </summary>
		public void SetObject(string name, PlayerDataLocal obj)
		{
			if (obj == null)
			{
				PlayerPrefs.DeleteKey(name);
			}
			else
			{
				fsData data;
				jsonSerializer.TrySerialize(obj, out data).AssertSuccess();
				PlayerPrefs.SetString(name, fsJsonPrinter.CompressedJson(data));
			}
		}

		public string GetSerializedObject <T>(T obj)
		{
			fsData data;
			if (jsonSerializer.TrySerialize(obj, out data).Failed)
			{
				return "Serialization failed";
			}
			else
			{
				return fsJsonPrinter.CompressedJson(data);
			}
		}

		public void AddCustomData(Dictionary<string, string> customData)
		{
			// Dictionary.Add throws if customData already holds this key, and this call sits
			// outside the try.
			customData.Add(DEVELOPMENT_VERSION_KEY, DEVELOPMENT_VERSION);

			try
			{
				var dataString = GetSaveFileData().ToJsonString();
				// The cache is serialized to JSON, zipped and Base64-encoded. Any failure is
				// swallowed, so the report is still sent without the snapshot.
				customData[RAYGUN_CUSTOMDATA_KEY] = Convert.ToBase64String(ZipUtility.Zip(dataString));
			}
			catch (Exception)
			{
			}
		}

		public void SaveIfDirty()
		{
			if (saveFileDirty)
			{
				Save();
			}
		}

		public void SetDirty()
		{
			saveFileDirty = true;
		}

		public void Save()
		{
			Debug.Log("Saving...");
			
			// Listeners run before the flush so that values they write in OnBeforeSave are
			// included.
			for (int i = 0; i < saveListeners.Count; ++i)
			{
				ISaveListener listener = saveListeners[i];
				listener.OnBeforeSave();
			}

			PlayerPrefs.Save();

		    onAfterSavedEvent.Dispatch ();

			Debug.Log("Done saving");

			saveFileDirty = false;
		}

		void StartSaveRoutine()
		{
			// The guard prevents subscribing twice, which would run Save twice on each pause or
			// quit.
			if (saveRoutineStarted)
			{
				return;
			}

			Debug.Log("Starting save routine");

			ApplicationServices.OnApplicationPauseEvent += OnApplicationPause;
		    ApplicationServices.OnApplicationQuitEvent += OnApplicationQuit;

            saveRoutineStarted = true;
		}

		void AddKey(string key, SaveValueType saveValueType)
		{
			if (keys.ContainsKey(key))
			{
				return;
			}

			// The first use of a new key rewrites the whole key table as JSON; later uses of that
			// key return early.
			keys.Add(key, saveValueType);
			SetObject(KEYS_KEY, keys);
		}

		public SaveFileData GetSaveFileData()
		{
			// Only these fields are refreshed, and only when the singletons exist. The returned
			// object is the live cache, not a copy.
			if (Singleton <PlayerData>.Instance != null)
			{
				saveFileData.LevelIndex = Singleton <PlayerData>.Instance.LevelIndex;
				saveFileData.LevelXPProgress = Singleton <PlayerData>.Instance.LevelXPProgress;
				saveFileData.TotalPlayDuration = Singleton <PlayerData>.Instance.TotalPlayDuration;
				saveFileData.CoinCount = Singleton <PlayerData>.Instance.Currencies[Currencies.CurrencyID.Coins].Value;
				saveFileData.DiamondCount = Singleton <PlayerData>.Instance.Currencies[Currencies.CurrencyID.Diamonds].Value;
			}
			if (Singleton <ActiveTamagotchi>.Instance != null)
			{
				saveFileData.TamagotchiID = Singleton <ActiveTamagotchi>.Instance.TamagotchiID;
			}
			
			return saveFileData;
		}

		public void RestoreSaveFileData(SaveFileData saveFileData)
		{
			// A null snapshot or a negative LevelIndex is rejected before anything is written.
			if (saveFileData == null || saveFileData.LevelIndex < 0)
			{
				Debug.LogError ("Tried to restore invalid data");
				return;
			}

			RestoreSaveFileDataFields(saveFileData);

		}

		public static void RestoreSaveFileDataFields(SaveFileData saveFileData)
		{
			// The snapshot replaces the cache of the instance exposed by Services.SaveFileService.
			// This happens even when the method is called on a different instance.
			Pelsara.Framework.Services.Services.SaveFileService.saveFileData = saveFileData;

			foreach (KeyValuePair<string, object> pair in saveFileData)
			{
				string key = pair.Key;
				var value = pair.Value;

				// Longs and DateTimes are cached as strings, so they take this branch. Keys
				// missing from the key table are written to PlayerPrefs but are not reloaded into
				// the cache on the next start.
				if (value is string)
				{
					PlayerPrefs.SetString(key, (string)value);
				}
				else if (value == null)
				{
					PlayerPrefs.SetString(key, (string)null);
				}
				else if (value is int)
				{
					PlayerPrefs.SetInt(key, (int)value);
				}
				else if (value is float)
				{
					PlayerPrefs.SetFloat(key, (float)value);
				}
				else
				{
					Debug.LogError("Unknown object type: " + value.GetType());
				}
			}
			
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Rebuilds the cache from the key table, using the recorded type for each key. Missing
		/// prefs read as 0, 0f or the empty string, and the key table itself is cached as its JSON
		/// string.
		/// </summary>
		void CreateKeysToValuesCache()
		{
			if (saveFileData == null)
			{
				saveFileData = new SaveFileData();
			}

			saveFileData.Clear();

			foreach (KeyValuePair<string, SaveValueType> pair in keys)
			{
				object value;
				switch (pair.Value)
				{
					case SaveValueType.Int:
						value = PlayerPrefs.GetInt(pair.Key, 0);
						break;
					case SaveValueType.Float:
						value = PlayerPrefs.GetFloat(pair.Key, 0f);
						break;
					case SaveValueType.String:
						value = PlayerPrefs.GetString(pair.Key, string.Empty);
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}

				saveFileData[pair.Key] = value;
			}
		}

		enum SaveValueType
		{
			Int = 0,
			Float = 1,
			String = 2,
		}
	}
}
