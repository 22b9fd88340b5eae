/*
 * Drives the Match Three screen: moves left, round score against the target, the current level,
 * and the panels shown between rounds. Scene load subscribes to the manager's events and fills the
 * displays, and showing the window runs the first start panel until a tap. When a round ends,
 * RoundFinishedEnumerator tallies leftover moves into bonus score step by step. It waits for a
 * tap, then runs RoundStartEnumerator(true) to reveal the new level and target. The cached level,
 * target and move fields lag behind the manager so those reveals start from the old numbers.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Minigames.MatchThree;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Minigames;
using Pelsara.Pooling;
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Pelsara.MTF.Minigames.MatchThree.UI {
    public class MatchThreeWindow : MinigameWindow<MatchThreeManager>, IOnWindowShow {
        [SerializeField]
        private StyledText movesLeftValueText = null;
        [SerializeField]
        private StyledText targetScoreValueText = null;
        [SerializeField]
        private StyledText currentGameLevelText = null;
        [SerializeField]
        private ProgressBarGUI progressBarGUI = null;
        [SerializeField]
        private TextPopup scorePopupPrefab = null;
        [SerializeField]
        private MatchThreeTapCollider tapCollider = null;

        /// <summary>
        /// Moves left as of the last finished move; the round-end tally counts down from this
        /// value.
        /// </summary>
        private int currentMove = 0;
        private int currentRoundScore = 0;
        private int currentLevel = 0;
        private int currentTargetScore = 0;

        [SerializeField]
        private RectTransform startWindowPanel = null;
        [SerializeField]
        private StyledText startWindowTargetScoreText = null;
        [SerializeField]
        private StyledText startWindowGameLevelText = null;

        [SerializeField]
        private RectTransform endWindowPanel = null;
        [SerializeField]
        private StyledText endWindowBonusScoreText = null;
        [SerializeField]
        private StyledText endWindowMovesLeftText = null;

        protected override MinigameID MinigameID => MinigameID.MatchThree;

        protected override void OnMinigameSceneLoad() {
            base.OnMinigameSceneLoad();

            this.DisableEndWindow();
            this.DisableStartWindow();

            this.currentTargetScore = this.Manager.CurrentTargetScore;
            // The level display starts at 1; later levels come from the manager only during the
            // round-start reveal.
            this.currentLevel = 1;

            this.Manager.OnMoveFinishedEvent += this.UpdateMoves;
            this.UpdateMoves();

            this.Manager.OnRoundScoreChangedEvent += this.UpdateRoundScore;
            this.UpdateRoundScore();

            this.Manager.OnRoundFinishedEvent += this.OnRoundFinished;

            this.Manager.OnScorePopupEvent += this.ShowScorePopup;

            // Active so the first start panel can be dismissed by a tap; DisableStartWindow turns
            // it off again.
            this.tapCollider.gameObject.SetActive(true);
        }

        public void OnWindowShow() {
            Framework.Routines.Routine.Start(this.RoundStartEnumerator(false), this);
        }

        private void UpdateMoves() {
            this.currentMove = this.Manager.MovesLeft;

            this.movesLeftValueText.Text = this.Manager.MovesLeft.ToString();
            BounceText(this.movesLeftValueText.transform);
        }

        private void UpdateRoundScore() {
            this.currentRoundScore = this.Manager.RoundScore;

            // Clamped so overshooting fills the bar exactly: 1200 of a 1000 target gives 1, while
            // the text still reads 1200/1000.
            float ratio = Mathf.Min((float)currentRoundScore / Manager.CurrentTargetScore, 1f);
            this.progressBarGUI.DOValue(ratio, 0.5f).SetEase(Ease.OutBack);

            this.targetScoreValueText.Text = $"{currentRoundScore}/{Manager.CurrentTargetScore}";
        }

        private void OnRoundFinished() {
            // Re-enabled for the end panel; it stays on through the following start panel until
            // DisableStartWindow.
            this.tapCollider.gameObject.SetActive(true);

            Framework.Routines.Routine.Start(this.RoundFinishedEnumerator());
        }

        private IEnumerator RoundFinishedEnumerator() {
            endWindowBonusScoreText.Text = LocalizationKeys.MatchThreeBonusScoreAmount.FormatLocalized(0);
            endWindowMovesLeftText.Text = LocalizationKeys.MatchThreeMovesLeftAmount.FormatLocalized(movesLeftValueText.Text);

            endWindowPanel.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.4f);

            this.movesLeftValueText.Text = this.currentMove.ToString();
            endWindowMovesLeftText.Text = LocalizationKeys.MatchThreeMovesLeftAmount.FormatLocalized(movesLeftValueText.Text);

            // Treats the manager's score as already including the leftover-move bonus: a score of
            // 1500 with 5 moves left at 100 each gives a base of 1000.
            int baseScore = this.Manager.Score - this.currentMove * MinigameSettingsSheet.MatchThree.ScorePerMoveLeft;

            // Runs currentMove + 1 times; in the example above the bonus shows 0, 100 … 500 while
            // the score climbs from 1000 to 1500 and moves count 5 down to 0.
            for (int i = this.currentMove; i >= 0; --i) {

                yield return new WaitForSeconds(0.2f);

                this.movesLeftValueText.Text = i.ToString();
                endWindowMovesLeftText.Text = LocalizationKeys.MatchThreeMovesLeftAmount.FormatLocalized(movesLeftValueText.Text);
                int addedScore = (this.currentMove - i) * MinigameSettingsSheet.MatchThree.ScorePerMoveLeft;

                endWindowBonusScoreText.Text = LocalizationKeys.MatchThreeBonusScoreAmount.FormatLocalized(addedScore);

                this.minigameScore.UpdateScore(baseScore + addedScore);
            }

            // Ends on the manager's exact score in case the tally differs from it.
            this.minigameScore.UpdateScore(this.Manager.Score);

            yield return this.tapCollider.WaitForTap();

            // After the tap, totals and the progress bar are refreshed before the next start panel
            // opens.
            this.UpdateScore();
            this.UpdateCoins();
            this.UpdateRoundScore();
            this.DisableEndWindow();

            yield return this.RoundStartEnumerator(true);
        }

        private void DisableStartWindow() {
            this.startWindowPanel.gameObject.SetActive(false);

            this.tapCollider.gameObject.SetActive(false);
        }

        private void DisableEndWindow() {
            this.endWindowPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// With update false, the panel shows the current values and waits for one tap. With update
        /// true it waits 0.4s and reveals the new level. After another 0.4s it reveals the new
        /// target, then waits for a tap.
        /// </summary>
        private IEnumerator RoundStartEnumerator(bool update) {
            startWindowTargetScoreText.Text = LocalizationKeys.MatchThreeTargetScoreAmount.FormatLocalized(currentTargetScore);
            currentGameLevelText.Text = LocalizationKeys.MatchThreeLevel.FormatLocalized(currentLevel);

            startWindowGameLevelText.Text = LocalizationKeys.MatchThreeLevel.FormatLocalized(currentLevel);

            // Resets the moves text from the manager, replacing the 0 the end-of-round tally left
            // behind.
            this.movesLeftValueText.Text = this.Manager.MovesLeft.ToString();
            BounceText(this.movesLeftValueText.transform);

            this.startWindowPanel.gameObject.SetActive(true);

            if (!update) {
                yield return this.tapCollider.WaitForTap();
                DisableStartWindow();
                yield break;
            }

            yield return new WaitForSeconds(0.4f);

            this.currentLevel = this.Manager.CurrentGameLevel;
            currentGameLevelText.Text = LocalizationKeys.MatchThreeLevel.FormatLocalized(currentLevel);
            startWindowGameLevelText.Text = LocalizationKeys.MatchThreeLevel.FormatLocalized(currentLevel);
            BounceText(currentGameLevelText.transform);
            BounceText(startWindowGameLevelText.transform);

            yield return new WaitForSeconds(0.4f);

            this.currentTargetScore = Manager.CurrentTargetScore;
            startWindowTargetScoreText.Text = LocalizationKeys.MatchThreeTargetScoreAmount.FormatLocalized(currentTargetScore);
            BounceText(startWindowTargetScoreText.transform);

            yield return this.tapCollider.WaitForTap();

            DisableStartWindow();
        }

        /// <summary>
        /// Pooled popup placed over the world position using the game camera and canvas.
        /// </summary>
        private void ShowScorePopup(int score, Vector3 position) {
            var scorePopup = SimplePool.Spawn(this.scorePopupPrefab, this.transform);
            scorePopup.Initialize(position, this.Manager.GameCamera, this.canvasRect, score.ToString());
        }

        protected override void OnMinigameSceneUnload() {
            base.OnMinigameSceneUnload();

            this.Manager.OnMoveFinishedEvent -= this.UpdateMoves;
            this.Manager.OnRoundScoreChangedEvent -= this.UpdateRoundScore;
            this.Manager.OnRoundFinishedEvent -= this.OnRoundFinished;
            this.Manager.OnScorePopupEvent -= this.ShowScorePopup;

            // Releases the pooled score popups spawned during this scene.
            SimplePool.ClearPool(this.scorePopupPrefab);
        }
    }
}
