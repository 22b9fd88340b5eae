/*
 * Shows the hide-and-seek level, an m:ss countdown and a progress bar driven by the manager's
 * TotalSecondsLeft, with alert colors, pulses and ticking sounds as time runs low. Update reads
 * the remaining time each frame and passes it to UpdateOnSecond, which formats the text, applies
 * alert colors, pulses on each whole-second drop and picks the ticking sound. When time is added,
 * OnTimeAdded shows a "+N" label and runs a 1.5 s tween that moves the bar from the old value to
 * the new one; while it runs, Update only moves the tween's end point. StartLevel sets
 * secondsInBar, which every bar value divides by.
 */
using DG.Tweening;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Minigames.AR.HideAndSeek;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pelsara.MTF.General;

namespace Pelsara.MTF.UI.AR
{
    public class HideAndSeekTimerGUI : MonoBehaviour, IOnWindowShow, IOnWindowHide
    {
        [SerializeField] private StyledText levelText;
        [SerializeField] private StyledText timerText;
        [SerializeField, Tooltip("When below this time, blink time and show red pulsing text")] private float alertUserAtSeconds = 5f;
        [SerializeField] private float slowTickingAtSeconds = 10f;
        [SerializeField] private float fastTickingAtSeconds = 5f;
        [SerializeField] private ProgressBarGUI progressBarGUI;
        [SerializeField] private Image fillSliderImage;
        [SerializeField] private Image fillOverlayImage;
        [SerializeField] private StyledText addedTimeText;
        [SerializeField] private ParticleSystemControllerSubPrefab addedTimeParticlesSubPrefab;
        [SerializeField] private Color alertColor;
        [SerializeField] private AudioKeyReference slowTickingAudio;
        [SerializeField] private AudioKeyReference fastTickingAudio;
        
        private AudioPlayer slowTickingAudioPlayer;
        private AudioPlayer fastTickingAudioPlayer;
        
        /// <summary>
        /// Seconds that fill the whole bar; the value is 1 - secondsLeft / secondsInBar, so 15 s
        /// left of 60 shows 0.75.
        /// </summary>
        private int secondsInBar;
        /// <summary>
        /// Whole seconds shown on the last call, used to detect a drop to the next second.
        /// </summary>
        private int prevWholeTotalSeconds;
        private Color originalTextColor;
        private Color originalFillColor;
        
        /// <summary>
        /// Runs 0 to 1 over 1.5 s; each step lerps between tweenStart and tweenTarget.
        /// </summary>
        private Tween targetTweener;
        private float tweenStart;
        private float tweenTarget;

        private Sequence slowPulseSequence;
        private Sequence fastPulseSequence;

        private void Awake()
        {
            originalTextColor = timerText.TextColor;
            originalFillColor = fillSliderImage.color;
            addedTimeText.gameObject.SetActive(false);
            
            // Built once, kept alive and rewound so Restart can replay them: slow is one 0.9 s
            // scale pulse with an overlay flash, fast is two 0.45 s pulses in the same span with
            // flashes at 0 and 0.5 s.
            slowPulseSequence = DOTween.Sequence();
            slowPulseSequence.SetAutoKill(false);
            slowPulseSequence
                .Append(progressBarGUI.transform.DOScale(1.08f, 0.3f))
                .Append(progressBarGUI.transform.DOScale(1f, 0.6f).SetEase(Ease.InQuad))
                .InsertCallback(0f, () => { fillOverlayImage.SetAlpha(1f); fillOverlayImage.DOFade(0f, 0.8f); });
            slowPulseSequence.Rewind(true);
            
            fastPulseSequence = DOTween.Sequence();
            fastPulseSequence.SetAutoKill(false);
            fastPulseSequence
                .Append(progressBarGUI.transform.DOScale(1.08f, 0.15f))
                .Append(progressBarGUI.transform.DOScale(1f, 0.3f).SetEase(Ease.InQuad))
                .InsertCallback(0f, () => { fillOverlayImage.SetAlpha(1f); fillOverlayImage.DOFade(0f, 0.4f); })
                .Append(progressBarGUI.transform.DOScale(1.08f, 0.15f))
                .Append(progressBarGUI.transform.DOScale(1f, 0.3f).SetEase(Ease.InQuad))
                .InsertCallback(0.5f, () => { fillOverlayImage.SetAlpha(1f); fillOverlayImage.DOFade(0f, 0.4f); });
            fastPulseSequence.Rewind(true);
        }

        void IOnWindowShow.OnWindowShow()
        {
            // Listens for added time only while shown.
            SingletonBehaviour<HideAndSeekManager>.Instance.OnTimeAddedEvent += OnTimeAdded;
        }

        void IOnWindowHide.OnWindowHide()
        {
            DOTween.Kill(addedTimeText);
            // Complete jumps each pulse to its end, leaving the bar at scale 1.
            slowPulseSequence.Complete();
            fastPulseSequence.Complete();

            SingletonBehaviour<HideAndSeekManager>.Instance.OnTimeAddedEvent -= OnTimeAdded;

            StopAllTimerAudio();
        }

        public void StartLevel(int level, int secondsInBar)
        {
            levelText.Text = LocalizationKeys.HideAndSeekLevel.FormatLocalized(new object[] { level});
            this.secondsInBar = secondsInBar;
            progressBarGUI.Value = 0f;
        }

        private void OnTimeAdded(float seconds)
        {
            // Cuts short any running label and pulse animations so the added-time effect starts
            // from a clean state.
            DOTween.Kill(addedTimeText);
            slowPulseSequence.Complete();
            fastPulseSequence.Complete();

            addedTimeText.gameObject.SetActive(true);
            // Rounded to whole seconds; e.g. 2.6 shows "+3".
            addedTimeText.Text = string.Format("+{0}", Mathf.RoundToInt(seconds));
            addedTimeText.transform.localScale = Vector3.zero;
            addedTimeText.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
            addedTimeText.Alpha = 1f;
            
            addedTimeParticlesSubPrefab.Instance.Play();
            
            fillOverlayImage.SetAlpha(1f);
            // The manager's total already includes the added time, so the tween starts at total
            // minus seconds.
            StartAddedTimeTween(SingletonBehaviour<HideAndSeekManager>.Instance.TotalSecondsLeft - seconds,
                SingletonBehaviour<HideAndSeekManager>.Instance.TotalSecondsLeft);
        }

        private void StartAddedTimeTween(float currentTotalSeconds, float targetTotalSeconds)
        {
            // A running fill tween is replaced, and the new one starts from the value passed in,
            // not from where the old one had reached.
            if (targetTweener != null && targetTweener.IsPlaying())
            {
                targetTweener.Kill();
            }

            tweenStart = currentTotalSeconds;
            tweenTarget = targetTotalSeconds;
            targetTweener = DOVirtual.Float(0f, 1f, 1.5f, UpdateAddTimeFill);
            targetTweener.OnComplete(() =>
            {
                // After the fill finishes, the label shrinks over 0.4 s with its alpha tied to its
                // scale, then it is hidden.
                addedTimeText.transform.DOScale(0f, 0.4f).OnUpdate(() => { addedTimeText.Alpha = addedTimeText.transform.localScale.x; }).OnComplete(() => { addedTimeText.gameObject.SetActive(false); });
            });
        }

        private void UpdateAddTimeFill(float tweenCompleteFraction)
        {
            float tweenedSeconds = Mathf.Lerp(tweenStart, tweenTarget, tweenCompleteFraction);
            // E.g. start 8, target 18, fraction 0.5 gives 13 s; with 60 in the bar the value is 1
            // - 13/60 ≈ 0.78.
            progressBarGUI.Value = 1f - tweenedSeconds / secondsInBar;
            fillOverlayImage.SetAlpha(1f - tweenCompleteFraction);
            // Pulses are off here so the tweened count does not trigger alert pulses.
            UpdateOnSecond(Mathf.FloorToInt(tweenedSeconds), false);
        }

        private void Update()
        {
            if (targetTweener != null && targetTweener.IsPlaying())
            {
                // While the added-time tween runs it owns the bar and text; only its end point
                // tracks the live time, so it lands on the current value.
                tweenTarget = SingletonBehaviour<HideAndSeekManager>.Instance.TotalSecondsLeft;
                return;
            }

            progressBarGUI.Value = 1f - SingletonBehaviour<HideAndSeekManager>.Instance.TotalSecondsLeft /
                                   secondsInBar;

            UpdateOnSecond(SingletonBehaviour<HideAndSeekManager>.Instance.TotalSecondsLeft, true);
        }

        private void UpdateOnSecond(float totalSeconds, bool allowPulse)
        {
            // Rounded up so the display shows 0:01 until time is fully gone; e.g. 65.2 becomes 66,
            // shown as 1:06.
            int totalSecondsLeft = Mathf.CeilToInt(totalSeconds);

            var minutes = totalSecondsLeft / 60;
            var seconds = (totalSecondsLeft % 60);

            timerText.Text = minutes.ToString("D1") + ":" + seconds.ToString("D2");

            if (totalSecondsLeft <= alertUserAtSeconds)
            {
                timerText.TextColor = alertColor;
                fillSliderImage.color = alertColor;

                // Only on integer updates
                bool didSecondChange = allowPulse && totalSecondsLeft < prevWholeTotalSeconds;
                // Pulses fire only when the whole second drops, and only for calls from Update.
                if (didSecondChange)
                {
                    if (totalSecondsLeft <= fastTickingAtSeconds)
                    {
                        // Within the alert range, the fast pulse is used at or below
                        // fastTickingAtSeconds, otherwise the slow one.
                        fastPulseSequence.Restart(true, -1);
                    }
                    else
                    {
                        slowPulseSequence.Restart(true, -1);
                    }
                }
            }
            else
            {
                timerText.TextColor = originalTextColor;
                fillSliderImage.color = originalFillColor;
            }

            // Uses the raw value because the rounded-up count would still read 1 just before time
            // runs out.
            if (totalSeconds <= 0.1f)
            {
                // Timed out, make sure sounds are stopped
                StopAudio(ref slowTickingAudioPlayer);
                StopAudio(ref fastTickingAudioPlayer);
            }
            else if (totalSecondsLeft <= fastTickingAtSeconds)
            {
                StopAudio(ref slowTickingAudioPlayer);

                // Starting only when null plays the sound once on entering the band, not every
                // frame.
                if (fastTickingAudioPlayer == null)
                {
                    fastTickingAudioPlayer = fastTickingAudio.Play(this, null);
                }
            }
            else if (totalSecondsLeft <= slowTickingAtSeconds)
            {
                StopAudio(ref fastTickingAudioPlayer);

                if (slowTickingAudioPlayer == null)
                {
                    slowTickingAudioPlayer = slowTickingAudio.Play(this, null);
                }
            }
            else
            {
                StopAllTimerAudio();
            }

            prevWholeTotalSeconds = totalSecondsLeft;
        }

        public void StopAllTimerAudio()
        {
            StopAudio(ref slowTickingAudioPlayer);
            StopAudio(ref fastTickingAudioPlayer);
        }

        /// <summary>
        /// Nulls the reference so the time bands above can tell the sound is stopped and start it
        /// again.
        /// </summary>
        private void StopAudio(ref AudioPlayer audioPlayer)
        {
            if (audioPlayer != null)
            {
                audioPlayer.Stop();
                audioPlayer = null;
            }
        }
    }
}
