/*
 * Plays one ambient clip again and again on this object's own AudioPlayer, with a random wait, pan
 * and volume drawn afresh for each play. Update counts time only when the splash screen and
 * loading overlay can be seen through, the audio service exists and no clip is playing. When the
 * wait runs out, it resets the timer and plays.
 */
using Pelsara.Framework.Audio;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.MTF.Initialization;
using Pelsara.MTF.UI.WindowManager;
using UnityEngine;

namespace Pelsara.MTF.Audio
{
    [RequireComponent(typeof(AudioPlayer))]
    [DisallowMultipleComponent]
    public class SoundScapePlayer : MonoBehaviour
    {
        [SerializeField]
        private Pelsara.Framework.Audio.Library.AudioKeyReference audioKey = null;
        [SerializeField]
        private Vector2 intervalRange;
        [SerializeField]
        private Vector2 panRange;
        [SerializeField]
        private Vector2 volumeRange;

        private float interval;
        private float pan;
        private float volume;

        private AudioPlayer audioPlayer;
        private float timer;

        private void Start()
        {
            audioPlayer = GetComponent<AudioPlayer>();
            Setup();
        }

        private void Setup()
        {
            // The float Random.Range includes both ends, so intervalRange (10, 20) waits 10 to 20
            // seconds of counted time after the previous clip ends.
            interval = Random.Range(intervalRange.x, intervalRange.y);
            pan = Random.Range(panRange.x, panRange.y);
            volume = Random.Range(volumeRange.x, volumeRange.y);
        }

        private void Play()
        {
            audioKey.Play(audioPlayer, this, null);
            // Volume and pan are applied after Play starts the clip. Setup then draws the values
            // for the next play.
            audioPlayer.Volume = volume;
            audioPlayer.Pan = pan;
            Setup();
        }

        void Update()
        {
            if (!SplashScreen.CanSeeThrough)
            {
                return;
            }

            if (!LoadingOverlay.CanSeeThrough)
            {
                return;
            }

            if (!Services.References.AudioService.Exists)
            {
                return;
            }

            if (audioPlayer != null && audioPlayer.IsPlaying)
            {
                return;
            }

            timer += Time.deltaTime;
            if (timer < interval)
            {
                return;
            }

            timer = 0;
            Play();
        }

        void OnDestroy()
        {
            if (audioPlayer != null)
            {
                audioPlayer.Stop();
            }
        }
    }
}
