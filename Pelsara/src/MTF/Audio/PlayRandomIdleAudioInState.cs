/*
 * Plays idle vocal sounds while an animator state is active. It picks at random between one long
 * clip and a burst of short clips, and each clip is drawn from either the open-mouth or the
 * closed-mouth key. OnStateUpdate waits out a random gap, counted only while no clip plays, then
 * makes that choice. A short burst is tracked across later updates by the sequence flag and its
 * counters. The last AudioPlayer returned is kept so playback can be checked, and it is stopped on
 * exit, disable, destroy or reset.
 */
using Pelsara.Framework.Animations;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Routines;
using UnityEngine;

namespace Pelsara.MTF.Audio
{
    public class PlayRandomIdleAudioInState : ResettableStateMachineBehaviour
    {
        [SerializeField]
        AudioKeyReference longOpenMouthAudioKey = null;
        [SerializeField]
        AudioKeyReference longClosedMouthAudioKey = null;
        [SerializeField]
        AudioKeyReference shortOpenMouthAudioKey = null;
        [SerializeField]
        AudioKeyReference shortClosedMouthAudioKey = null;
        /// <summary>
        /// Probability from 0 to 1 that is compared with Random.value, so 0.3 makes about three
        /// picks in ten long.
        /// </summary>
        [SerializeField]
        float chanceForLong;
        [SerializeField]
        float chanceForOpenMouth;
        [SerializeField]
        private Vector2 shortIntervalRange;
        [SerializeField]
        private Vector2 betweenAudioIntervalRange;
        /// <summary>
        /// Random.Range with ints excludes the max, so the defaults 1 and 4 give bursts of 1 to 3
        /// short clips.
        /// </summary>
        [SerializeField]
        private int shortRepeatCountMin = 1;
        [SerializeField]
        private int shortRepeatCountMax = 4;
        float shortInterval = 0f;
        float betweenAudioInterval = 0f;
        float betweenTimer = 0;
        float shortTimer = 0f;
        bool isSequencePlaying;
        int shortPlayedCount;
        int shortPlayCountTarget;
        Animator animator;
        AudioPlayer audioPlayer;
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            this.animator = animator;
            // Only the gap timer restarts here; burst progress stays as it was across exit and
            // entry.
            SetBetweenAudioInterval();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            StopAudio();
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Both timers pause while a clip plays, so every wait is measured from the end of the
            // previous clip.
            if (IsAudioPlaying())
            {
                return;
            }

            if (isSequencePlaying)
            {
                // Once the burst reaches its target count it ends, and control falls back to the
                // gap timer; that timer was reset when the burst was chosen and has not advanced
                // since.
                if (shortPlayedCount == shortPlayCountTarget)
                {
                    shortPlayedCount = 0;
                    isSequencePlaying = false;
                    return;
                }
                shortTimer += Time.deltaTime;
                if (shortTimer >= shortInterval)
                {
                    SetShortInterval();
                    // Mouth shape is rolled for each short clip, so one burst can mix open and
                    // closed clips.
                    bool isOpen = Random.value <= chanceForOpenMouth;
                    PlayAudio(isOpen ? shortOpenMouthAudioKey : shortClosedMouthAudioKey);
                    shortPlayedCount++;
                }
                return;
            }
            betweenTimer += Time.deltaTime;
            if (betweenTimer >= betweenAudioInterval)
            {
                SetBetweenAudioInterval();
                bool isOpen = Random.value <= chanceForOpenMouth;
                // Open and long are rolled independently; with both chances at 0.5, each of the
                // four long/short and open/closed pairs comes up about a quarter of the time.
                bool isLong = Random.value <= chanceForLong;
                if (isLong)
                {
                    PlayAudio(isOpen ? longOpenMouthAudioKey : longClosedMouthAudioKey);
                    return;
                }
                PlayShortSequence(isOpen);
            }
        }

        private bool IsAudioPlaying()
        {
            if (audioPlayer == null)
            {
                return false;
            }
            return audioPlayer.IsPlaying;
        }

        private void PlayShortSequence(bool isOpen)
        {
            shortPlayCountTarget = Random.Range(shortRepeatCountMin, shortRepeatCountMax);
            isSequencePlaying = true;
            SetShortInterval();
            // Starting the timer at the interval makes the first short clip play on the next
            // update instead of after a wait.
            shortTimer = shortInterval;
        }

        private void SetShortInterval()
        {
            shortTimer = 0f;
            shortInterval = Random.Range(shortIntervalRange.x, shortIntervalRange.y);
        }

        private void SetBetweenAudioInterval()
        {
            betweenTimer = 0f;
            betweenAudioInterval = Random.Range(betweenAudioIntervalRange.x, betweenAudioIntervalRange.y);
        }

        private void PlayAudio(AudioKeyReference audioKeyReference)
        {
            if (audioKeyReference.AudioKey == null)
            {
                Debug.LogWarning("No audio key assigned state behaviour : " + name, animator);
                return;
            }
            if (animator == null)
            {
                Debug.LogWarning("Need animator to play : " + name, this);
                return;
            }
            // The returned player replaces the stored one, so IsAudioPlaying and StopAudio follow
            // the latest clip. The previous player's Context is passed along, or null on the first
            // play.
            audioPlayer = audioKeyReference.Play(animator, audioPlayer != null ? audioPlayer.Context : null);
        }

        private void StopAudio()
        {
            // Only pooled players are stopped, but the reference is dropped either way, so
            // IsAudioPlaying then reports false.
            if (audioPlayer != null && audioPlayer.IsPooled)
            {
                audioPlayer.Stop();
            }
            audioPlayer = null;
        }

        void OnDestroy()
        {
            StopAudio();
        }

        void OnDisable()
        {
            StopAudio();
        }

        public override void OnReset()
        {
            StopAudio();
        }
    }
}
