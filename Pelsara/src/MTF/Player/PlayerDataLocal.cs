using System;
using FullSerializer;
using Pelsara.Framework.Services;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// Player data that stays on this device: it is kept outside the save file's key map, so
    /// cloud saves neither carry nor restore it.
    /// </summary>
    [Serializable]
    public class PlayerDataLocal
    {
        private const string SAVE_KEY = "PlayerDataLocal";

        private static PlayerDataLocal instance;

        [SerializeField] private DateTime christmas2018DontShowPopupTime;

        public static PlayerDataLocal Instance => instance ?? (instance = Load());

        /// <summary>
        /// DateTime.MinValue until the player first ticks "don't show again".
        /// </summary>
        public DateTime Christmas2018DontShowPopupTime
        {
            get { return christmas2018DontShowPopupTime; }
            set
            {
                christmas2018DontShowPopupTime = value;
                Services.SaveFileService.SetObject(SAVE_KEY, this);
            }
        }

        /// <summary>
        /// Read straight from PlayerPrefs, since reading through the save file would enter the key
        /// into its map.
        /// </summary>
        private static PlayerDataLocal Load()
        {
            var playerDataLocal = new PlayerDataLocal();
            string json = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
            if (string.IsNullOrEmpty(json))
                return playerDataLocal;

            try
            {
                fsResult result = new fsSerializer().TryDeserialize(fsJsonParser.Parse(json), ref playerDataLocal);
                if (result.Failed)
                    Debug.LogError(result.FormattedMessages);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            return playerDataLocal;
        }
    }
}
