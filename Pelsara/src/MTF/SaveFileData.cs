using System;
using System.Collections.Generic;
using FullSerializer;
using Pelsara.MTF.Gameplay;
using UnityEngine;

namespace Pelsara.MTF
{
    /// <summary>
    /// A snapshot of the save file as it goes to and comes from the cloud: every tracked key with its
    /// int, float or string value, plus the player and pet fields shown when choosing between the
    /// cloud and the local save.
    /// </summary>
    [Serializable]
    public class SaveFileData : ISerializationCallbackReceiver
    {
        [SerializeField] private int levelIndex;
        [SerializeField] private float levelXPProgress;
        [SerializeField] private TimeSpan totalPlayDuration;
        [SerializeField] private int coinCount;
        [SerializeField] private int diamondCount;
        [SerializeField] private TamagotchiID tamagotchiID;
        [SerializeField] private Dictionary<string, object> values = new Dictionary<string, object>();

        public int LevelIndex { get { return levelIndex; } set { levelIndex = value; } }
        public float LevelXPProgress { get { return levelXPProgress; } set { levelXPProgress = value; } }
        public TimeSpan TotalPlayDuration { get { return totalPlayDuration; } set { totalPlayDuration = value; } }
        public int CoinCount { get { return coinCount; } set { coinCount = value; } }
        public int DiamondCount { get { return diamondCount; } set { diamondCount = value; } }
        public TamagotchiID TamagotchiID { get { return tamagotchiID; } set { tamagotchiID = value; } }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public void Clear()
        {
            values.Clear();
        }

        public Dictionary<string, object>.Enumerator GetEnumerator()
        {
            return values.GetEnumerator();
        }

        public string ToJsonString()
        {
            fsData data;
            new fsSerializer().TrySerialize(this, out data).AssertSuccess();
            return fsJsonPrinter.CompressedJson(data);
        }

        /// <summary>
        /// Returns null for text that is not a save snapshot.
        /// </summary>
        public static SaveFileData FromJsonString(string json)
        {
            SaveFileData saveFileData = null;
            try
            {
                fsResult result = new fsSerializer().TryDeserialize(fsJsonParser.Parse(json), ref saveFileData);
                if (result.Failed)
                {
                    Debug.LogError(result.FormattedMessages);
                    return null;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }

            return saveFileData;
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
        }

        /// <summary>
        /// JSON numbers come back as long or double; they turn back into the int and float that
        /// PlayerPrefs keeps.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            if (values == null)
                values = new Dictionary<string, object>();

            foreach (string key in new List<string>(values.Keys))
            {
                object value = values[key];
                if (value is long)
                    values[key] = (int)(long)value;
                else if (value is double)
                    values[key] = (float)(double)value;
            }
        }
    }
}
