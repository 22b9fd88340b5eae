/*
 * Plays alternating left and right step sounds at random intervals while an animator state is
 * active. OnStateEnter stores the animator and draws the first interval. Each update adds frame
 * time, and once the interval is reached it draws a new one and plays the next step. Steps do not
 * wait for the previous clip to finish, and the stored player is stopped only on disable, destroy
 * or reset.
 */
using Pelsara.Framework.Animations;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Routines;
using UnityEngine;

namespace Pelsara.MTF.Audio
{
    public class PlayRandomRunAudioInState : ResettableStateMachineBehaviour
    {
        [SerializeField]
        AudioKeyReference leftStepAudioKey = null;
        [SerializeField]
        AudioKeyReference rightStepAudioKey = null;
        [SerializeField]
        private Vector2 intervalRange;
        float interval = 0f;
        float timer = 0f;
        /// <summary>
        /// Starts false, so the first step played is the left one.
        /// </summary>
        bool lastWasLeftStep;

        Animator animator;
        AudioPlayer audioPlayer;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            this.animator = animator;
            SetInterval();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            timer += Time.deltaTime;
            // With intervalRange (0.3, 0.5) a step sounds every 0.3 to 0.5 seconds, since the
            // float Random.Range can return either end.
            if (timer >= interval)
            {
                SetInterval();
                PlayAudio(lastWasLeftStep ? rightStepAudioKey : leftStepAudioKey);
                lastWasLeftStep = !lastWasLeftStep;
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

        private void SetInterval()
        {
            timer = 0;
            interval = Random.Range(intervalRange.x, intervalRange.y);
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
            // Keeps the latest player for StopAudio and hands its Context to the next play, or
            // null before the first.
            audioPlayer = audioKeyReference.Play(animator, audioPlayer != null ? audioPlayer.Context : null);
        }

        private void StopAudio()
        {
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
