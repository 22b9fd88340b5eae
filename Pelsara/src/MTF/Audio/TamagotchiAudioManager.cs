/*
 * Serves as the game's audio service. It maps the player's music, sound effect and voice settings
 * onto exposed AudioMixer parameters and plays three configured sounds on request. Once PlayerData
 * is ready, it applies the current settings, subscribes to their change events and only then
 * registers itself under both IAudioService and its own type. OnDestroy undoes the subscriptions
 * and both registrations. ToggleGSFX lets callers mute or fade in game effects without changing
 * the stored settings.
 */
using UnityEngine;
using UnityEngine.Audio;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Core;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Services;
using Pelsara.MTF.Player;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.General;
using DG.Tweening;
using Pelsara.Framework.Audio.Library;

namespace Pelsara.MTF.Audio
{
    [ServiceInterface(Interface = typeof(TamagotchiAudioManager), Name = "AudioService")]
    [DependsOn(typeof(PlayerData))]
    public sealed class TamagotchiAudioManager : AudioManager
    {
        /// <summary>
        /// These names must match parameters exposed on the mixer asset; AudioMixer.SetFloat
        /// returns false and changes nothing when no such parameter exists.
        /// </summary>
        private const string GUI_VOLUME_PARAMETER = "GUIVolume";
        private const string CHARACTER_SFX_VOLUME = "CharacterSFXVolume";
        private const string VOICE_VOLUME = "VoiceVolume";
        private const string MUSIC_VOLUME = "MusicVolume";
        private const string MINIGAME_MUSIC_VOLUME = "MinigameMusicVolume";
        private const string GAME_SFX_VOLUME = "GameSFXVolume";

        /// <summary>
        /// Mixer levels are in decibels: -80 dB is the mixer's floor and counts as silent, 0 dB
        /// leaves a group at unity gain, and the GUI group gets a 4 dB boost.
        /// </summary>
        private const float VOLUME_OFF = -80f;
        private const float ACTIVE_MINIGAME_MUSIC_VOLUME = 0f;
        private const float ACTIVE_CHARACTER_SFX_VOLUME = 0f;
        private const float ACTIVE_CHARACTER_VOICE_VOLUME = 0f;
        private const float ACTIVE_GAMES_SFX_VOLUME = 0f;
        private const float ACTIVE_GUI_VOLUME = 4f;
        private const float ACTIVE_MUSIC_VOLUME = 0f;

        [SerializeField]
        private AudioMixer audioMixer = null;
        [SerializeField]
        private Pelsara.Framework.Audio.Library.AudioKeyReference earnCoinsAudio = null;
        [SerializeField]
        private Pelsara.Framework.Audio.Library.AudioKeyReference earnDiamondsAudio = null;
        [SerializeField]
        private Pelsara.Framework.Audio.Library.AudioKeyReference newMomentClickAudio = null;



        protected override void Awake()
        {
            base.Awake();
            // Settings are read from PlayerData, so nothing is applied or registered until that
            // dependency is ready.
            this.WaitForDependencies(OnDependenciesReady);
        }

        private void OnDependenciesReady()
        {
            OnEnableVoiceUpdated();
            OnEnableSoundEffectsUpdated();
            // Applying each setting once before subscribing makes the mixer match the saved
            // settings even if none of them change later.
            OnEnableMusicUpdated();

            PlayerData.Settings.EnableMusic.OnUpdatedEvent += OnEnableMusicUpdated;
            PlayerData.Settings.EnableSoundEffects.OnUpdatedEvent += OnEnableSoundEffectsUpdated;
            PlayerData.Settings.EnableVoices.OnUpdatedEvent += OnEnableVoiceUpdated;

            ServiceLocator.Instance.RegisterInstance((IAudioService)this);
            ServiceLocator.Instance.RegisterInstance(this);
        }

        void OnDestroy()
        {
            PlayerData.Settings.EnableMusic.OnUpdatedEvent -= OnEnableMusicUpdated;
            PlayerData.Settings.EnableSoundEffects.OnUpdatedEvent -= OnEnableSoundEffectsUpdated;
            PlayerData.Settings.EnableVoices.OnUpdatedEvent -= OnEnableVoiceUpdated;

            ServiceLocator.Instance.Remove<TamagotchiAudioManager>();
            ServiceLocator.Instance.Remove<IAudioService>();
        }

        void OnEnableVoiceUpdated()
        {
            if (PlayerData.Settings.EnableVoices.Value)
            {
                audioMixer.SetFloat(VOICE_VOLUME, ACTIVE_CHARACTER_VOICE_VOLUME);
            }
            else
            {
                audioMixer.SetFloat(VOICE_VOLUME, VOLUME_OFF);
            }
        }

        void OnEnableSoundEffectsUpdated()
        {
            // One sound effects setting drives three groups: GUI, character effects and game
            // effects.
            if (PlayerData.Settings.EnableSoundEffects.Value)
            {
                audioMixer.SetFloat(GUI_VOLUME_PARAMETER, ACTIVE_GUI_VOLUME);
                audioMixer.SetFloat(CHARACTER_SFX_VOLUME, ACTIVE_CHARACTER_SFX_VOLUME);
                audioMixer.SetFloat(GAME_SFX_VOLUME, ACTIVE_GAMES_SFX_VOLUME);
            }
            else
            {
                audioMixer.SetFloat(GUI_VOLUME_PARAMETER, VOLUME_OFF);
                audioMixer.SetFloat(CHARACTER_SFX_VOLUME, VOLUME_OFF);
                audioMixer.SetFloat(GAME_SFX_VOLUME, VOLUME_OFF);
            }
        }

        void OnEnableMusicUpdated()
        {
            if (PlayerData.Settings.EnableMusic.Value)
            {
                audioMixer.SetFloat(MUSIC_VOLUME, ACTIVE_MUSIC_VOLUME);
                audioMixer.SetFloat(MINIGAME_MUSIC_VOLUME, ACTIVE_MINIGAME_MUSIC_VOLUME);
            }
            else
            {
                audioMixer.SetFloat(MUSIC_VOLUME, VOLUME_OFF);
                audioMixer.SetFloat(MINIGAME_MUSIC_VOLUME, VOLUME_OFF);
            }
        }

        public void ToggleGSFX(bool value)
        {
            // While the sound effects setting is off, game effects stay at -80 dB and this call is
            // ignored, so it cannot override the setting.
            if (!PlayerData.Settings.EnableSoundEffects.Value)
            {
                return;
            }

            if (value)
            {
                // Fades the parameter from its current level to 0 dB over one second using
                // DOTween, whereas muting below is immediate.
                audioMixer.DOSetFloat(GAME_SFX_VOLUME, ACTIVE_GAMES_SFX_VOLUME, 1f);
            }
            else
            {
                audioMixer.SetFloat(GAME_SFX_VOLUME, VOLUME_OFF);
            }
        }

        public void PlayEarnCurrencyAudio(CurrencyID currencyID)
        {
            // Currency IDs other than coins and diamonds play nothing.
            if (currencyID == CurrencyID.Coins)
            {
                earnCoinsAudio.Play(this, null);
            }
            else if (currencyID == CurrencyID.Diamonds)
            {
                earnDiamondsAudio.Play(this, null);
            }
        }

        public void PlayNewMomentAudio()
        {
            newMomentClickAudio.Play(this, null);
        }
    }
}
