/*
 * Scripts the match-three onboarding as one coroutine. It seeds the board from a serialized color
 * grid and waits for the board to accept input. It then takes the player through one forced swap,
 * a bonus gem and the help button, pairing each step with a speech dialog, a hand pointer and a
 * blocking wait. While the swap is pending, board interaction and hints are off, the target gem is
 * enabled on its own, swipes are limited to the right, and a separate routine pulses the match
 * gems. An editor context-menu command copies the live board into the seeding grid.
 */
using System.Collections;
using System.Collections.Generic;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.General;
using Pelsara.MTF.Minigames.MatchThree.UI;
using Pelsara.MTF.UI.Onboarding;
using Pelsara.MTF.UI.WaitForTap;
using Pelsara.MTF.UI.Windows;
using UnityEngine;
using MatchThree = Pelsara.MTF.Minigames.MatchThree;

namespace Pelsara.MTF.Onboarding
{
    public class MatchThreeTutorial : TutorialBehaviour
    {
        protected override TutorialID TutorialID { get { return TutorialID.MatchThree; } }

        /// <summary>
        /// Kept so the highlight loop, which never ends by itself, can be stopped once the swap has
        /// happened.
        /// </summary>
        private Routine highlightRoutine;

        [SerializeField] private MatchThreeTapCollider tapCollider;
        [SerializeField] private RectTransform helpButtonRectTransform;
        [SerializeField] private GameObject overlayFirstMatch;
        /// <summary>
        /// Grid coordinates of the gems to pulse. They are read only after StartWithTutorial, so
        /// they refer to gems of the seeded board.
        /// </summary>
        [SerializeField] private Minigames.Point[] targetMatchPositions;
        [SerializeField] private Minigames.Point targetGemToMove;
        /// <summary>
        /// Flattened board colors passed to StartWithTutorial. SaveTutorialGemGrid fills them with
        /// the first dimension outer and the second inner, so cell [i, j] lands at i * GetLength(1)
        /// + j. For example, [2, 3] on an 8x8 board lands at 19.
        /// </summary>
        [SerializeField] private MatchThree.GemColor[] initialGrid;

        protected override IEnumerator PlayEnumerator()
        {
            yield return new WaitForSeconds(1f);

            SingletonBehaviour<MatchThree.MatchThreeManager>
                .Instance
                .StartWithTutorial(initialGrid);

            // Polls once per frame until the manager reports the board interactable, so the
            // welcome dialog appears only once the seeded board is ready.
            while (!SingletonBehaviour<MatchThree.MatchThreeManager>.Instance.IsInteractable)
                yield return null;

            MatchThreeWelcomeEvent.Send();
            SingletonBehaviour<SpeechDialogOverlay>
                .Instance
                .Show(
                    LocalizationKeys.OnboardingMatchThreeReachTheTarget.Localized,
                    SpeechDialogLocation.Top,
                    SpeechDialogImage.Smile);

            // The tap collider is active only for this single wait and is switched off right after
            // it.
            tapCollider.gameObject.SetActive(true);
            yield return tapCollider.WaitForTap();
            tapCollider.gameObject.SetActive(false);

            SingletonBehaviour<SpeechDialogOverlay>
                .Instance
                .Show(
                    LocalizationKeys.OnboardingMatchThreeSwapBlocks.Localized,
                    SpeechDialogLocation.Top,
                    SpeechDialogImage.Smile);

            // Interaction and hints are turned off before the target gem is enabled and the swipe
            // is constrained to the right. The only move offered then matches the DragRight hand
            // animation.
            SingletonBehaviour<MatchThree.MatchThreeManager>
                .Instance
                .ToggleInteraction(false);

            SingletonBehaviour<MatchThree.MatchThreeManager>
                .Instance
                .ToggleHints(false);

            overlayFirstMatch.SetActive(true);

            var gemsToBeHighlighted = GetMatchGems();
            // ToArray is needed because HighlightGemsEnumerator takes a params array. The routine
            // is owned by this behaviour.
            highlightRoutine = Routine.Start(HighlightGemsEnumerator(gemsToBeHighlighted.ToArray()), this);

            var targetGem = GetTargetGem();
            targetGem.ToggleInteractable(true);

            SingletonBehaviour<MatchThree.MatchThreeManager>
                .Instance
                .SetSwipeConstraint(MatchThree.SwipeDirection.Right);

            SingletonBehaviour<HandOverlay>
                .Instance
                .PointAt(targetGem, HandAnimation.DragRight, 0f, 20f);

            yield return SingletonBehaviour<MatchThree.MatchThreeManager>
                             .Instance
                             .WaitForPlayerMovement();

            MatchThreeSwapBlocksEvent.Send();

            // After the move, the constraint is cleared and interaction is restored before the
            // guidance visuals are removed and the highlight loop is stopped.
            SingletonBehaviour<MatchThree.MatchThreeManager>
                .Instance
                .ClearSwipeConstraint();

            SingletonBehaviour<MatchThree.MatchThreeManager>
                .Instance
                .ToggleInteraction(true);


            overlayFirstMatch.SetActive(false);
            // Without this stop, the loop would keep calling ShowHighlight every 0.2 seconds for
            // the rest of the game.
            highlightRoutine.Stop();
            SingletonBehaviour<HandOverlay>.Instance.Hide();
            SingletonBehaviour<SpeechDialogOverlay>.Instance.Hide();

            // Waits for a bonus gem to appear and then for the board to settle before querying it,
            // so the hand points at the gem after movement has stopped.
            yield return SingletonBehaviour<MatchThree.MatchThreeManager>
                             .Instance
                             .WaitForBonusGem();

            yield return SingletonBehaviour<MatchThree.MatchThreeManager>
                             .Instance
                             .WaitUntilBoardHasSettled();

            var bonusGem = SingletonBehaviour<MatchThree.MatchThreeManager>
                .Instance
                .GetFirstBonusGem();

            SingletonBehaviour<SpeechDialogOverlay>
                .Instance
                .Show(
                    LocalizationKeys.OnboardingMatchThreeCreateBigger.Localized,
                    SpeechDialogLocation.Top,
                    SpeechDialogImage.Smile);

            SingletonBehaviour<HandOverlay>
                .Instance
                .PointAt(
                    bonusGem,
                    HandAnimation.None,
                    0f,
                    20f);

            // Blocks on a tap anywhere in the tap window before moving on to the help-button step.
            yield return SingletonBehaviour<WaitForTapWindow>
                             .Instance
                             .ShowAndWaitForTap(null);

            MatchThreeCombinationsEvent.Send();

            SingletonBehaviour<SpeechDialogOverlay>.Instance.Hide();
            SingletonBehaviour<HandOverlay>.Instance.Hide();

            SingletonBehaviour<SpeechDialogOverlay>
                .Instance
                .Show(
                    LocalizationKeys.OnboardingMatchThreeTapHelp.Localized,
                    SpeechDialogLocation.Middle,
                    SpeechDialogImage.Smile);

            SingletonBehaviour<HandOverlay>
                .Instance
                .PointAt(
                    helpButtonRectTransform,
                    HandAnimation.None,
                    0f,
                    20f);

            yield return SingletonBehaviour<WaitForTapWindow>
                             .Instance
                             .ShowAndWaitForTap(null);

            MatchThreeHelpEvent.Send();

            #region Completed

            // Completion is marked only when the coroutine reaches its end, after the help-button
            // tap.
            SingletonBehaviour<SpeechDialogOverlay>.Instance.Hide();
            SingletonBehaviour<HandOverlay>.Instance.Hide();
            TutorialID.SetComplete();

            #endregion
        }

        /// <summary>
        /// Loops forever over the gems, highlighting one every 0.2 seconds. With three gems, each
        /// gem pulses every 0.6 seconds. Only an external Stop ends it.
        /// </summary>
        private IEnumerator HighlightGemsEnumerator(params MatchThree.Gem[] gems)
        {
            while (true)
            foreach (var matchGem in gems)
            {
                matchGem.ShowHighlight();
                yield return new WaitForSeconds(0.2f);
            }
        }

        protected override void OnWindowHide()
        {
            base.OnWindowHide();
            // Keeps the first-match overlay from staying visible if the window hides in the middle
            // of the tutorial.
            overlayFirstMatch.SetActive(false);
        }

        /// <summary>
        /// Returns one gem per configured position, in array order. That order is also the order in
        /// which the highlight loop visits the gems.
        /// </summary>
        private List<MatchThree.Gem> GetMatchGems()
        {
            var result = new List<MatchThree.Gem>();
            for (int i = 0; i < targetMatchPositions.Length; i++)
            {
                var targetMatchPosition = targetMatchPositions[i];
                result.Add(SingletonBehaviour<MatchThree.MatchThreeManager>
                               .Instance
                               .GetGridGem(
                                   targetMatchPosition.x,
                                   targetMatchPosition.y));
            }

            return result;
        }

        private MatchThree.Gem GetTargetGem()
        {
            return SingletonBehaviour<MatchThree.MatchThreeManager>
                .Instance
                .GetGridGem(
                    targetGemToMove.x,
                    targetGemToMove.y);
        }

        //used from context menu
        // ReSharper disable once UnusedMember.Local
        [ContextMenu("Save Tutorial Gem")]
        private void SaveTutorialGemGrid()
        {
            // Needs the live board from the manager, so it does nothing outside play mode.
            if (!Application.isPlaying)
                return;

            var matchThreeManager = SingletonBehaviour<MatchThree.MatchThreeManager>.Instance;
            var grid = matchThreeManager
                .GetGrid();

            // Sized to the total cell count of the 2D grid. Each cell's color is then written with
            // a running index.
            initialGrid = new MatchThree.GemColor[grid.Length];
            int index = 0;

            for (int i = 0; i < grid.GetLength(0); i++)
            {
                for (int j = 0; j < grid.GetLength(1); j++)
                {
                    initialGrid[index] = grid[i, j].GemColor;
                    index ++;
                }
            }
        }
    }
}
