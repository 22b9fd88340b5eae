using System;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// The player's choices in the settings window. Sound and notifications start on; the language
    /// is matched to the system language when a new player is created.
    /// </summary>
    [Serializable]
    public class Settings
    {
        [SerializeField] private Setting<bool> enableMusic = new Setting<bool>(true);
        [SerializeField] private Setting<bool> enableSoundEffects = new Setting<bool>(true);
        [SerializeField] private Setting<bool> enableVoices = new Setting<bool>(true);
        [SerializeField] private Setting<bool> sendNotifications = new Setting<bool>(true);
        [SerializeField] private Setting<string> language = new Setting<string>("english");

        public Setting<bool> EnableMusic => enableMusic;
        public Setting<bool> EnableSoundEffects => enableSoundEffects;
        public Setting<bool> EnableVoices => enableVoices;
        public Setting<bool> SendNotifications => sendNotifications;
        public Setting<string> Language => language;
    }
}
