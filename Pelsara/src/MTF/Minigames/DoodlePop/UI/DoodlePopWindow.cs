/*
 * Runs the DoodlePop screen on top of the generic minigame window. When the scene loads it
 * subscribes to the manager's life-lost, score-popup and bonus-coin events and builds a reusable
 * game-over text sequence. It then starts an intro popup with a costume prefab, and once the base
 * intro finishes the manager's own start routine runs. Event handlers map world positions from the
 * game camera onto the canvas for floating markers and pooled multiplier popups. Unloading undoes
 * the subscriptions and empties the popup pool.
 */
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Minigames.DoodlePop;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Minigames;
using Pelsara.Pooling;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace Pelsara.MTF.Minigames.DoodlePop.UI {
    public class DoodlePopWindow : MinigameWindow<DoodlePopManager> {
        [SerializeField]
        private DoodlePopTimerGUI doodlePopTimerGUI = null;

        [Header("Texts")]
        [SerializeField]
        private StyledText gameOverText = null;
        [SerializeField]
        private TextPopup scoreMultiplierPopupPrefab = null;

        [SerializeField]
        private RectTransform loseLifeFloaterRectTransform = null;
        [SerializeField]
        private RectTransform gainCoinFloaterRectTransform = null;

        [SerializeField]
        private GameObject chamametchiIntroPopUp = null;
        [SerializeField]
        private Transform chamametchiPopUpscaler = null;

        [Header("Audio")]
        [SerializeField]
        private AudioKeyReference[] bonusAudioSounds = null;

        private MinigameID minigameID;

        private Sequence gameOverTextSequence = null;

        /// <summary>
        /// Tells the base minigame window which minigame this screen belongs to.
        /// </summary>
        protected override MinigameID MinigameID => MinigameID.DoodlePop;

        protected override void OnWindowInitialized(Window window) {
            base.OnWindowInitialized(window);

            // The floaters and game-over text start hidden; ShowFloater and the game-over sequence
            // switch them on only while they animate.
            this.loseLifeFloaterRectTransform.gameObject.SetActive(false);
            this.gainCoinFloaterRectTransform.gameObject.SetActive(false);

            this.gameOverText.gameObject.SetActive(false);
        }

        protected override void OnMinigameSceneLoad() {
            base.OnMinigameSceneLoad();

            Manager.OnLifeLostEvent += OnLifeLost;
            Manager.OnScorePopupEvent += OnScorePopup;
            Manager.OnBonusCoinTappedEvent += OnBonusCoinTapped;

            gameOverTextSequence = CreateGameOverSequence();

            // The intro popup shows the Chamametchi explorer costume prefab.
            ShowGameIntroPopup(CostumeItem.ChamametchiExplorer.GetPrefab(TamagotchiID.Chamametchi));
        }

        protected override IEnumerator GameIntroEnumerator(GameObject tamagotchiPrefab) {
            // The manager's start routine runs only after the base intro has fully finished, so
            // play begins after the intro.
            yield return base.GameIntroEnumerator(tamagotchiPrefab);

            yield return Manager.StartEnumerator();
        }

        protected override void OnMinigameSceneUnload() {
            base.OnMinigameSceneUnload();

            Manager.OnLifeLostEvent -= OnLifeLost;
            Manager.OnScorePopupEvent -= OnScorePopup;
            Manager.OnBonusCoinTappedEvent -= OnBonusCoinTapped;

            // Dropping the reference means the next scene load builds a fresh sequence.
            gameOverTextSequence = null;

            SimplePool.ClearPool(scoreMultiplierPopupPrefab);
        }

        private Sequence CreateGameOverSequence() {
            Sequence sequence = DOTween.Sequence();
            // Auto-kill off keeps the sequence reusable so Restart can replay it on each game
            // over; the Pause below stops it from playing when created.
            sequence.SetAutoKill(false);

            sequence.AppendCallback(() => {
                // Scaled to zero before activation so the text grows in from nothing instead of
                // showing at full size first.
                gameOverText.transform.localScale = Vector3.zero;
                gameOverText.gameObject.SetActive(true);
            });
            sequence.AppendInterval(0.01f);
            sequence.Append(gameOverText.transform.DOScale(Vector3.one, 0.5f));
            sequence.AppendInterval(1f);
            sequence.Append(gameOverText.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InSine));
            // Hides the text again once it has shrunk back to zero.
            sequence.OnComplete(() => gameOverText.gameObject.SetActive(false));

            sequence.Pause();

            return sequence;
        }

        private void OnLifeLost(Vector3 position) {
            ShowFloater(loseLifeFloaterRectTransform, position);

            // Only the loss of the last life shows the game-over text and silences the countdown
            // ticking.
            if (this.Manager.Lives <= 0) {
                gameOverTextSequence.Restart();
                doodlePopTimerGUI.StopAllTimerAudio();
            }
        }

        private void OnScorePopup(int multiplier, Vector3 position) {
            // A multiplier of 1 shows no popup and plays no sound.
            if (multiplier > 1) {
                var scoreMultiplierPopup = SimplePool.Spawn(this.scoreMultiplierPopupPrefab, this.transform);
                scoreMultiplierPopup.Initialize(position, this.Manager.GameCamera, this.canvasRect, "x" + multiplier);

                // Index is multiplier minus 2, so x2 uses the first entry and x3 the second; the
                // array needs an entry for each multiplier that can occur, and a null entry plays
                // nothing.
                var audioKeyReference = bonusAudioSounds[multiplier - 2];
                if (audioKeyReference != null) {
                    audioKeyReference.Play(this);
                }
            }
        }

        private void OnBonusCoinTapped(Vector3 position) {
            ShowFloater(gainCoinFloaterRectTransform, position);
        }

        private void ShowFloater(RectTransform rectTransform, Vector3 worldSpacePosition) {
            SetFloaterPosition(rectTransform, worldSpacePosition);

            // A new sequence per call: grow to 1.5x over 0.5s, then shrink to zero while rising 10
            // units over 0.2s, then hide.
            var seq = DOTween.Sequence();
            seq.AppendCallback(() => rectTransform.gameObject.SetActive(true));
            seq.Append(rectTransform.DOScale(Vector3.one * 1.5f, 0.5f));
            seq.Append(rectTransform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InSine));
            // The rise target is taken from the position at call time, in world space.
            seq.Join( rectTransform.DOMoveY(rectTransform.position.y + 10, 0.2f).SetEase(Ease.InSine) );
            seq.AppendCallback(() => rectTransform.gameObject.SetActive(false));
            seq.Play();
        }

        private void SetFloaterPosition(RectTransform rectTransform, Vector3 position) {
            Vector2 result;
            // Converts world to screen with the game camera, then screen to canvas-local with the
            // UI camera, so the floater appears over the in-game spot.
            var screenPoint = (Vector2)this.Manager.GameCamera.WorldToScreenPoint(position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(this.canvasRect, screenPoint, this.windowService.Reference.UICamera, out result);
            rectTransform.localPosition = result;
        }

        public override void OnWindowBackPressed() {
            // Back presses are ignored while the intro runs.
            if (IsGameIntroRunning) {
                return;
            }

            base.OnWindowBackPressed();
        }
    }
}
