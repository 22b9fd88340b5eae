/*
 * Guides the player through the first level-up. At level index 0 it raises the minimum XP
 * progress, hooks analytics handlers to the level-up events, and waits for the level-up sequence
 * and its popup to finish. It then loops, pointing the hand at the back button while the popup is
 * closed and at the popup's close button while it is open. The loop runs until the tutorial is
 * complete. OnWindowHide unsubscribes the handlers, opens the main room and marks completion.
 * Navigation is limited to the main room and the level node popup.
 */
using System.Collections;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.General;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Activities;
using Pelsara.MTF.UI.DefaultWindows;
using Pelsara.MTF.Unlocking;

namespace Pelsara.MTF.UI.Onboarding
{
    public class LevelUpTutorial : TutorialBehaviour
    {
        protected override TutorialID TutorialID { get { return TutorialID.LevelUp; } }

        protected override IEnumerator PlayEnumerator()
        {
            // Only a player still at level index 0 gets the minimum XP progress set to 1. Other
            // levels are left as they are.
            if (PlayerData.Instance.LevelIndex == 0)
                PlayerData.Instance.SetMinLevelXPProgress(1f);

            LevelUpLevelUpEvent.Send();

            // These subscriptions are removed only in OnWindowHide, so the handlers keep reporting
            // for as long as the tutorial window is up.
            Events.Game.LevelUp.OnTapToContinue += OnTapToContinue;
            Events.Game.LevelUp.OnCoinReward += OnCoinReward;
            Events.Game.LevelUp.OnCoinRewardTapToContinue += OnCoinRewardTapToContinue;
            Events.Game.LevelUp.OnReward += OnReward;
            Events.Game.LevelUp.OnRewardTapToContinue += OnRewardTapToContinue;

            #region WAIT FOR LEVEL UP TO SHOW
            // Polls once per frame while the game is in its sequence state.
            while (GameStateMachines.GameState.InSequence.IsInState)
                yield return null;
            #endregion
            #region CLOSE LEVEL UP
            // The hand is hidden as soon as the popup starts hiding. Pointing at the back button
            // waits until the popup is fully hidden.
            yield return WindowID.LevelNodePopup.Window.WaitForHide();
            SingletonBehaviour<HandOverlay>.Instance.Hide();
            yield return WindowID.LevelNodePopup.Window.WaitForHidden();
            #endregion

            SingletonBehaviour<HandOverlay>
                .Instance
                .PointAt(
                    SingletonBehaviour<DefaultBackButton>
                        .Instance
                        .GetButtonTransform(),
                    HandAnimation.Click);

            #region LEVEL UP UNTIL COMPLETE
            // In the code shown, IsComplete is set only in OnWindowHide, so this loop follows the
            // popup through any number of open and close cycles until then.
            while (!TutorialID.IsComplete)
            {
                #region WAIT FOR SHOW
                yield return WindowID.LevelNodePopup.Window.WaitForShow();
                SingletonBehaviour<HandOverlay>.Instance.Hide();
                #endregion

                yield return WindowID.LevelNodePopup.Window.WaitForShown();
                SingletonBehaviour<HandOverlay>
                    .Instance
                    .PointAt(
                        SingletonBehaviour<LevelNodePopupWindow>
                            .Instance
                            .GetCloseButtonTransform(),
                        HandAnimation.Click);

                #region WAIT FOR HIDE
                yield return WindowID.LevelNodePopup.Window.WaitForHide();
                SingletonBehaviour<HandOverlay>.Instance.Hide();
                #endregion

                yield return WindowID.LevelNodePopup.Window.WaitForHidden();
                SingletonBehaviour<HandOverlay>
                    .Instance
                    .PointAt(
                        SingletonBehaviour<DefaultBackButton>
                            .Instance
                            .GetButtonTransform(),
                        HandAnimation.Click);
            }
            #endregion
        }

        /// <summary>
        /// Picks the analytics event from the reward's runtime type. A reward that is neither
        /// FoodItem nor TownItem sends nothing.
        /// </summary>
        private void OnRewardTapToContinue(ILevelUnlockable reward)
        {
            if (reward is FoodItem)
                LevelUpFoodContinueEvent.Send();
            else if (reward is TownItem)
                LevelUpItemContinueEvent.Send();
        }

        private void OnReward(ILevelUnlockable reward)
        {
            if (reward is FoodItem)
                LevelUpFoodRewardEvent.Send();
            else if (reward is TownItem)
                LevelUpItemRewardEvent.Send();
        }

        private static void OnCoinRewardTapToContinue()
        { LevelUpCoinsContinueEvent.Send(); }

        /// <summary>
        /// Besides the analytics event, moves the hand to the popup's close button while the coin
        /// reward is shown.
        /// </summary>
        private static void OnCoinReward()
        {
            LevelUpCoinsRewardEvent.Send();
            SingletonBehaviour<HandOverlay>
                .Instance
                .PointAt(
                    SingletonBehaviour<LevelNodePopupWindow>
                        .Instance
                        .GetCloseButtonTransform(),
                    HandAnimation.Click);
        }

        private static void OnTapToContinue()
        { LevelUpLevelContinueEvent.Send(); }

        protected override void OnWindowHide()
        {
            Events.Game.LevelUp.OnTapToContinue -= OnTapToContinue;
            Events.Game.LevelUp.OnCoinReward -= OnCoinReward;
            Events.Game.LevelUp.OnCoinRewardTapToContinue -= OnCoinRewardTapToContinue;
            Events.Game.LevelUp.OnReward -= OnReward;
            Events.Game.LevelUp.OnRewardTapToContinue -= OnRewardTapToContinue;

            // Opens the main room as part of hiding, then marks the tutorial complete, which also
            // lets the loop in PlayEnumerator end.
            Services
                .WindowService
                .Open(WindowID.RoomWindowIDs.MainRoom, true);
            TutorialID.SetComplete();
        }

        protected override bool CanPerformNavigation(WindowID windowID)
        { return windowID == WindowID.RoomWindowIDs.MainRoom || windowID == WindowID.LevelNodePopup; }
    }
}
