/*
 * Drives the DoodlePop countdown display from the manager's remaining time. Each frame the
 * progress bar fills with the elapsed share of the total time. Unless the manager's timer is held
 * or the game is paused, UpdateOnSecond then formats the clock text. In the last seconds it also
 * turns the clock and bar to the alert color, pulses the bar and loops ticking audio. Window show
 * and hide subscribe to and unsubscribe from the manager's continue and pause events. The two
 * pulse sequences are built once in Awake and replayed by restarting them. The two audio players
 * sit in fields, so a loop starts once and stops when its field is cleared.
 */
using DG.Tweening;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.General;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.UI;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.Minigames.DoodlePop.UI {
    public class DoodlePopTimerGUI : MonoBehaviour, IOnWindowShow, IOnWindowHide {
        [SerializeField]
        private StyledText timerText = null;
        [SerializeField]
        private ProgressBarGUI progressBarGUI = null;
        [SerializeField]
        private Image fillSliderImage = null;
        [SerializeField]
        private Image fillOverlayImage = null;
        [SerializeField]
        private Color alertColor = Color.white;

        [SerializeField]
        private AudioKeyReference slowTickingAudio = null;
        [SerializeField]
        private AudioKeyReference fastTickingAudio = null;
        /// <summary>
        /// Compared against the rounded-up whole seconds, so 4 starts slow ticking once the clock
        /// reads 0:04.
        /// </summary>
        [SerializeField]
        private float slowTickingAtSeconds = 4f;
        [SerializeField]
        private float fastTickingAtSeconds = 2f;

        /// <summary>
        /// Non-null while that loop plays; StopAudio sets it back to null, which is what lets
        /// UpdateOnSecond start the sound again later.
        /// </summary>
        private AudioPlayer slowTickingAudioPlayer = null;
        private AudioPlayer fastTickingAudioPlayer = null;

        private int secondsInBar = 0;
        /// <summary>
        /// Whole-second value from the previous UpdateOnSecond call; a drop against it marks the
        /// moment a pulse should fire, so pulses run once per second instead of every frame.
        /// </summary>
        private int prevWholeTotalSeconds = 0;

        private Color originalTextColor = Color.white;
        private Color originalFillColor = Color.white;
        private Tween targetTweener = null;
        private float tweenStart = 0f;
        private float tweenTarget = 0f;

        private Sequence slowPulseSequence = null;
        private Sequence fastPulseSequence = null;

        void IOnWindowShow.OnWindowShow() {
            SingletonBehaviour<DoodlePopManager>.Instance.OnGameContinuedEvent += OnGameContinued;
            SingletonBehaviour<DoodlePopManager>.Instance.OnPauseGameEvent += OnPauseGame;
        }

        void IOnWindowHide.OnWindowHide() {
            // Completing jumps both pulses to their end, leaving the bar back at normal scale when
            // the window goes away.
            slowPulseSequence.Complete();
            fastPulseSequence.Complete();

            StopAllTimerAudio();

            SingletonBehaviour<DoodlePopManager>.Instance.OnGameContinuedEvent -= OnGameContinued;
            SingletonBehaviour<DoodlePopManager>.Instance.OnPauseGameEvent -= OnPauseGame;
        }

        private void OnGameContinued() {
            // Refreshes text, colors and audio straight away after a continue, without waiting for
            // Update.
            float totalSeconds = SingletonBehaviour<DoodlePopManager>.Instance.TimeRemaining;
            UpdateOnSecond(totalSeconds);
        }

        private void OnPauseGame(bool isPaused) {
            if (isPaused) {
                // Only pausing is handled here; after unpausing, the null player fields let the
                // next UpdateOnSecond start the right loop again.
                StopAllTimerAudio();
            }
        }

        private void Awake() {
            // Kept so the clock and bar can go back to their normal colors whenever more than four
            // whole seconds remain.
            originalTextColor = timerText.TextColor;
            originalFillColor = fillSliderImage.color;

            slowPulseSequence = DOTween.Sequence();
            // Auto-kill off keeps the sequence alive after it ends so Restart can replay it each
            // second; the Rewind below returns it to its start and stops it until then.
            slowPulseSequence.SetAutoKill(false);
            slowPulseSequence
                .Append(progressBarGUI.transform.DOScale(1.08f, 0.3f))
                .Append(progressBarGUI.transform.DOScale(1f, 0.6f).SetEase(Ease.InQuad))
                .InsertCallback(0f, () => {
                    // The overlay flashes fully opaque and fades over 0.8s, overlapping the 0.3s
                    // grow and 0.6s shrink of the bar.
                    fillOverlayImage.SetAlpha(1f);

                    fillOverlayImage.DOFade(0f, 0.8f);
                });
            slowPulseSequence.Rewind(true);

            fastPulseSequence = DOTween.Sequence();
            fastPulseSequence.SetAutoKill(false);
            // Two 0.45s bounces in one sequence, with overlay flashes inserted at 0s and 0.5s, so
            // one restart per second gives a double beat.
            fastPulseSequence
                .Append(progressBarGUI.transform.DOScale(1.08f, 0.15f))
                .Append(progressBarGUI.transform.DOScale(1f, 0.3f).SetEase(Ease.InQuad))
                .InsertCallback(0f, () => {
                    fillOverlayImage.SetAlpha(1f);

                    fillOverlayImage.DOFade(0f, 0.4f);
                })
                .Append(progressBarGUI.transform.DOScale(1.08f, 0.15f))
                .Append(progressBarGUI.transform.DOScale(1f, 0.3f).SetEase(Ease.InQuad))
                .InsertCallback(0.5f, () => {
                    fillOverlayImage.SetAlpha(1f);

                    fillOverlayImage.DOFade(0f, 0.4f);
                });
            fastPulseSequence.Rewind(true);
        }

        private void Update() {
            var doodlePopManager = SingletonBehaviour<DoodlePopManager>.Instance;
            float totalSeconds = doodlePopManager.TimeRemaining;
            // For example, 15 of 60 seconds left gives ratio 0.25 and a bar value of 0.75, so the
            // bar fills as time runs out; it is set before the pause check so it stays correct
            // while paused.
            float ratio = totalSeconds / doodlePopManager.TotalTime;
            this.progressBarGUI.Value = 1f - ratio;

            if (doodlePopManager.PauseTimer || doodlePopManager.IsPaused) {
                return;
            }

            UpdateOnSecond(totalSeconds);
        }

        private void UpdateOnSecond(float totalSeconds) {
            // Rounding up means 3.2s reads 0:04 and the clock shows 0:00 only once time reaches
            // zero; 65.3s becomes 66, i.e. "1:06".
            int totalWholeSeconds = Mathf.CeilToInt(totalSeconds);
            int minutes = totalWholeSeconds / 60;
            int seconds = totalWholeSeconds % 60;

            this.timerText.Text = $"{minutes:D1}:{seconds:D2}";

            // The alert threshold here is the literal 4, independent of slowTickingAtSeconds.
            if (totalWholeSeconds <= 4) {
                this.timerText.TextColor = this.alertColor;
                this.fillSliderImage.color = this.alertColor;

                //Only play the pulse when value changes
                bool onNewSecond = totalWholeSeconds < prevWholeTotalSeconds;
                // With the default fast threshold of 2, the readings 4 and 3 get the slow pulse
                // and 2, 1 and 0 the fast one, each fired only on the call where the second
                // changes (e.g. previous 3, now 2).
                if (onNewSecond) {
                    if (totalWholeSeconds <= fastTickingAtSeconds) {
                        fastPulseSequence.Restart();
                    }
                    else {
                        slowPulseSequence.Restart();
                    }
                }
            }
            else {
                this.timerText.TextColor = this.originalTextColor;
                this.fillSliderImage.color = this.originalFillColor;
            }

            // At 0.1s or less all ticking stops even though the rounded-up clock still reads 0:01;
            // the fast range is tested before the slow one because its threshold is lower.
            if (totalSeconds <= 0.1f) {
                StopAudio(ref slowTickingAudioPlayer);
                StopAudio(ref fastTickingAudioPlayer);
            }
            else if (totalWholeSeconds <= fastTickingAtSeconds) {
                StopAudio(ref slowTickingAudioPlayer);

                // The null check makes Play run once on entering the range rather than every
                // frame.
                if (fastTickingAudioPlayer == null) {
                    fastTickingAudioPlayer = fastTickingAudio.Play(this);
                }
            }
            else if (totalWholeSeconds <= slowTickingAtSeconds) {
                StopAudio(ref fastTickingAudioPlayer);

                if (slowTickingAudioPlayer == null) {
                    slowTickingAudioPlayer = slowTickingAudio.Play(this);
                }
            }
            else {
                StopAllTimerAudio();
            }

            // Stored last so the next call compares against this call's reading.
            this.prevWholeTotalSeconds = totalWholeSeconds;
        }

        /// <summary>
        /// Public so the owning window can silence the ticking on game over.
        /// </summary>
        public void StopAllTimerAudio() {
            StopAudio(ref slowTickingAudioPlayer);
            StopAudio(ref fastTickingAudioPlayer);
        }

        /// <summary>
        /// Passed by ref so clearing it resets the caller's field, marking that loop as stopped.
        /// </summary>
        private void StopAudio(ref AudioPlayer audioPlayer) {
            if (audioPlayer != null) {
                audioPlayer.Stop();
                audioPlayer = null;
            }
        }
    }
}
