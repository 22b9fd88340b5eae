/*
 * Runs the level map screen: it points the camera at the player's current node, places the local
 * player icon and Facebook friends' icons on nodes by their scores, and runs a level-up sequence
 * instead of the normal UI when the player is ready to level. That sequence moves the camera,
 * restyles the old and new nodes, animates the player icon between them and yields
 * LevelNodePopupWindow's reward coroutine. Only then does it apply the level up and coin grant,
 * wait for the popup (and the max-level popup if needed), and restore the UI. UpdatePlayerIcons
 * fills levelToFacebookUsers, which PositionFriendIcons reads, and LateUpdate projects every icon
 * onto its followed transform each frame. GameState.InSequence stays active for the whole sequence
 * and blocks back navigation.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.DefaultWindows;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.Unlocking;
using Pelsara.MTF.UI.Leveling.PlayerIcons;

namespace Pelsara.MTF.UI.Leveling.LevelMap
{
    using Activities;
    using Framework.Audio.Library;
    using Framework.ResourceAssets.Loading;
    using Framework.Routines;
    using Framework.Services;
    using Framework.Social.Facebook;
    using Gameplay.Locations;
    using Player;
    using Sheets;
    using Social.Facebook;
    using UnityEngine;
    using UnityEngine.UI;
    using WindowManager;

    [RequireComponent(typeof(ShowDefaultWindowsOnShow))]
    public class LevelMapWindow : SingletonWindow<LevelMapWindow>,
        IOnWindowShow,
        IOnFacebookLogin,
        IOnFacebookScoresLoaded,
        IOnWindowGetLoadables,
        IOnWindowBackPressed,
        IOnWindowHide
    {
        /// <summary>
        /// Vertical distance the icons on one node are spread over; with 50 and three icons the
        /// offsets are 0, 25 and 50.
        /// </summary>
        [SerializeField]
        private float playerIconsTotalSpreadSpace = 50;

        /// <summary>
        /// Includes the local player's icon on the player's own node.
        /// </summary>
        [SerializeField]
        private int maxIconsPerNode = 3;

        [SerializeField]
        private MTF.Camera.Interaction
            .DragCameraController
            dragCameraController;

        [SerializeField]
        private PlayerIconGUI localPlayerIconGUI;

        [SerializeField]
        private PlayerIconGUIs friendIconGUIs;

        [SerializeField]
        private GenericButtonSubprefab settingsButton;

        [SerializeField]
        private GameObject normalFlowUI;

        [SerializeField]
        [Header("Level up")]
        private GameObject levelUpFlowUI;

        [SerializeField]
        private GenericRewardGUISubPrefab genericRewardGUI;

        [SerializeField]
        private LevelUpRewardGUI levelRewardGUI;

        [SerializeField]
        private GameObject raycastBlocker;

        [SerializeField]
        private AudioKeyReference confettiAudio;

        private RectTransform rectTransform;
        private ShowDefaultWindowsOnShow showDefaultWindowsOnShow;
        /// <summary>
        /// Indexed by level index (a friend's score); entries stay null for levels that never had a
        /// friend.
        /// </summary>
        private List<FacebookUser>[] levelToFacebookUsers;

        /// <summary>
        /// Kept so that hiding the window can stop the camera scroll.
        /// </summary>
        private Routine cameraScrollRoutine;

        /// <summary>
        /// SetVisibilitiesManually lets this window choose when default windows appear: hidden
        /// during level-up, restored through SetWindowVisibilities otherwise.
        /// </summary>
        protected override void OnWindowInitialized()
        {
            settingsButton.OnClickEvent += OnSettingsClicked;
            levelUpFlowUI.SetActive(false);
            rectTransform = (RectTransform) transform;
            showDefaultWindowsOnShow = GetComponent<ShowDefaultWindowsOnShow>();
            showDefaultWindowsOnShow.SetVisibilitiesManually();
        }

        void IOnWindowShow.OnWindowShow()
        {
            // Asks for scores; when they arrive, OnFacebookScoresLoaded rebuilds and animates the
            // friend icons.
            Services.FacebookService.LoadScores();

            Services.CameraController.SetCameraLocation(
                LocationID.CameraIDs.LevelMap);
            dragCameraController
                .SetAndUpdateCameraInteractionReceiver(
                    LocationID.CameraIDs.LevelMap.CameraPositionGroup);

            UpdatePlayerIcons();

            int playerLevelIndex = PlayerData.Instance.LevelIndex;

            LevelNode currentPlayerLevelNode =
                LevelNodesController.Instance
                    .GetLevelNodeOrLast(playerLevelIndex);

            localPlayerIconGUI
                .FollowWorldTransform(
                    currentPlayerLevelNode.transform,
                    Vector2.zero);

            // In the level-up branch, default windows and the normal UI are hidden and the raycast
            // blocker stays on until the sequence releases input.
            if (PlayerData.Instance.IsReadyToLevel)
            {
                showDefaultWindowsOnShow.HideAll();
                Routine.Start(LevelUpSequenceEnumerator());
                normalFlowUI.SetActive(false);
                raycastBlocker.SetActive(true);
            }
            else
            {
                showDefaultWindowsOnShow.SetWindowVisibilities();
                normalFlowUI.SetActive(true);
                raycastBlocker.SetActive(false);
                // The scroll runs over 0.5 s and is stored so OnWindowHide can stop it.
                cameraScrollRoutine = Routine.Start(
                    LocationID.CameraIDs.LevelMap.CameraPositionGroup
                        .MoveToLookAtPositionEnumerator(
                            currentPlayerLevelNode.transform.position, 0.5f,
                            new Vector3(0, 1f, 1f)));
            }
        }

        private IEnumerator LevelUpSequenceEnumerator()
        {
            // Marks the sequence as running; OnWindowBackPressed checks this state, and it is
            // deactivated at the end.
            GameStateMachines.GameState.InSequence.Activate(this);

            // Waits until the full-screen fade is no longer active before animating.
            while (FullScreenFade.Instance.isActiveAndEnabled)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.5f);

            // PlayerData is not leveled until after the popup, so the target is LevelIndex + 1;
            // with LevelIndex 4 the icon moves from node 4 to node 5.
            int nextPlayerLevelIndex = PlayerData.Instance.LevelIndex;
            if (PlayerData.Instance.IsReadyToLevel)
            {
                nextPlayerLevelIndex++;
            }

            LevelNode nextPlayerLevelNode =
                LevelNodesController.Instance
                    .GetLevelNodeOrLast(nextPlayerLevelIndex);

            yield return LocationID.CameraIDs.LevelMap.CameraPositionGroup
                .MoveToLookAtPositionEnumerator(
                    nextPlayerLevelNode.transform.position, 0.5f,
                    new Vector3(0, 1f, 1f));

            // Level up

            LevelNode oldPlayerLevelNode =
                LevelNodesController.Instance
                    .GetLevelNodeOrLast(nextPlayerLevelIndex - 1);

            // The old node is forced to Unlocked because player data still reports it as the
            // current level.
            oldPlayerLevelNode.UpdateNode(LevelNodeState.Unlocked);

            yield return oldPlayerLevelNode
                .transform.DOPunchScale(
                    Vector3.one * -0.2f, 0.5f, 10)
                .WaitForCompletionEnumerator();

            if (Services.FacebookService.IsLoggedIn())
            {
                PositionFriendIcons();
            }

            // Temporary anchor that the player icon follows along the arc; it is destroyed once
            // the icon is moved onto the next node.
            var lerpPlayerGUIPosition = new GameObject("lerpPlayerGUIPosition");
            lerpPlayerGUIPosition.transform.position = oldPlayerLevelNode.transform.position;

            localPlayerIconGUI.FollowWorldTransform(lerpPlayerGUIPosition.transform, Vector2.zero);

            yield return DOVirtual.Float(0, 1, 0.4f,
                delegate(float t)
                {
                    // Arc height Sin(PI * t) * 2 is 0 at t = 0, 2 at t = 0.5 and 0 again at t = 1,
                    // added on top of the straight lerp.
                    Vector3 yBounce = new Vector3(0, Mathf.Sin(Mathf.PI * t) * 2, 0);
                    lerpPlayerGUIPosition.transform.position = Vector3.Lerp(
                        oldPlayerLevelNode.transform.position,
                        nextPlayerLevelNode.transform.position, t) + yBounce;
                }).SetEase(Ease.Linear).WaitForCompletionEnumerator();

            localPlayerIconGUI.FollowWorldTransform(nextPlayerLevelNode.transform, Vector2.zero);

            Destroy(lerpPlayerGUIPosition);

            localPlayerIconGUI.transform
                .DOPunchScale(
                    new Vector3(0, -0.3f, 0), 0.4f, 10);

            // The node shrinks inward to 1.3 scale with InBack, then confetti, the level-up effect
            // and the Current state play before it settles back to 1 with OutBack.
            yield return nextPlayerLevelNode.transform
                .DOScale(1.3f, 0.5f)
                .SetEase(Ease.InBack)
                .WaitForCompletionEnumerator();

            confettiAudio.Play(this);

            nextPlayerLevelNode.PlayLevelUpEffect();
            nextPlayerLevelNode.UpdateNode(LevelNodeState.Current);

            yield return nextPlayerLevelNode
                .transform.DOScale(
                    1f, 0.3f)
                .SetEase(Ease.OutBack)
                .WaitForCompletionEnumerator();

            yield return new WaitForSeconds(0.5f);

            levelUpFlowUI.SetActive(true);

            yield return levelRewardGUI.ShowEnumerator();

            // Shows the reward popup for the new level; this yield ends once the popup's close
            // button starts appearing.
            yield return LevelNodePopupWindow.Instance
                .ShowLevelUpRewardsEnumerator(nextPlayerLevelIndex);

            // Checked again before granting: LevelUp is applied, and coins for
            // nextPlayerLevelIndex are added and reported with the same amount.
            if (PlayerData.Instance.IsReadyToLevel)
            {
                int coinGain = PlayerLevelSheet.GetCoinReward(nextPlayerLevelIndex);

                PlayerData.Instance.LevelUp();

                CurrencyID.Coins.Add(coinGain);

                VirtualTransactionEvents.SendAddCurrency(
                    VirtualTransactionEvent.VirtualTransactionType.level_up,
                    CurrencyID.Coins, coinGain);
            }

            // Input is released here so the player can close the popup.
            raycastBlocker.SetActive(false);

            // The rest of the sequence waits until the popup has been closed.
            yield return
                WindowID.LevelNodePopup.Window.WaitForHidden();

            if (PlayerData.Instance.IsOnMaxLevel)
            {
                Services.WindowService.Open(
                    WindowID.MaxLevelPopup);

                yield return WindowID.MaxLevelPopup.Window.WaitForHidden();
            }

            // Restores the normal map UI and default windows before leaving the sequence state.
            levelUpFlowUI.SetActive(false);
            showDefaultWindowsOnShow.SetWindowVisibilities();
            normalFlowUI.SetActive(true);

            GameStateMachines.GameState.InSequence
                .Deactivate(this);
        }

        /// <summary>
        /// When the player is ready to level, queues the GUI textures of the next level's
        /// unlockables so they load before the reward popup needs them.
        /// </summary>
        void IOnWindowGetLoadables.OnGetLoadables(LoadBatch loadBatch)
        {
            if (!PlayerData.Instance.IsReadyToLevel)
            {
                return;
            }

            var unlockables = Unlockables.GetUnlockablesForLevel(PlayerData.Instance.LevelIndex + 1);
            foreach (ILevelUnlockable levelUnlockable in unlockables)
            {
                loadBatch.Add(levelUnlockable.GUITexture);
            }
        }

        /// <summary>
        /// Rebuilds the icons from the loaded scores, then plays their entry animation.
        /// </summary>
        void IOnFacebookScoresLoaded.OnFacebookScoresLoaded()
        {
            UpdatePlayerIcons();
            friendIconGUIs.AnimateIn();
        }

        void IOnFacebookLogin.OnFacebookLogin()
        {
            UpdatePlayerIcons();
        }

        /// <summary>
        /// The local icon is always initialized from the cached local user, while friend icons are
        /// rebuilt only when logged in. Friends are bucketed by score into levelToFacebookUsers,
        /// each bucket is trimmed to fit maxIconsPerNode, and all remaining friends are populated
        /// and positioned.
        /// </summary>
        private void UpdatePlayerIcons()
        {
            IFacebookService facebookService = Services.FacebookService;

            ((IItemGUI<FacebookUser>) localPlayerIconGUI)
                .Initialize(facebookService
                    .CachedLocalUser);

            friendIconGUIs.Clear();

            if (!facebookService.IsLoggedIn())
            {
                return;
            }

            var orphanedFriends = new List<FacebookUser>();

            // The array is allocated once; later calls clear the existing lists instead of
            // allocating new ones.
            if (levelToFacebookUsers == null)
            {
                // Sized by the number of levels; friends whose score lies outside it are skipped
                // below.
                levelToFacebookUsers = new List<FacebookUser>[PlayerLevelSheet.Instance.Count];
            }
            else
            {
                for (int i = 0; i < levelToFacebookUsers.Length; i++)
                {
                    levelToFacebookUsers[i]?.Clear();
                }
            }

            for (int i = 0; i < facebookService.CachedFriends.Count; i++)
            {
                FacebookUser facebookUser = facebookService.CachedFriends[i];
                int facebookUserScore = (int)facebookUser.Score;

                // Facebook user has no score, or a score outside the level range
                if(facebookUserScore <= 0 || facebookUserScore >= levelToFacebookUsers.Length)
                {
                    continue;
                }

                if (levelToFacebookUsers[facebookUserScore] == null)
                {
                    levelToFacebookUsers[facebookUserScore] = new List<FacebookUser>();
                }

                levelToFacebookUsers[facebookUserScore].Add(facebookUser);
            }

            // Walks levels from highest to lowest, collecting each trimmed bucket into
            // orphanedFriends.
            for (var i = levelToFacebookUsers.Length - 1; i >= 0; i--)
            {
                List<FacebookUser> usersForLevel = levelToFacebookUsers[i];

                if (usersForLevel == null)
                {
                    continue;
                }

                int totalUserInForLevel = usersForLevel.Count;

                // Account for placing the player icon in this node
                if (i == PlayerData.Instance.LevelIndex)
                {
                    totalUserInForLevel++;
                }

                // Keeps a random subset; on the player's node one slot goes to the player, so with
                // maxIconsPerNode 3 and 4 friends the total is 5 and RemoveRange(2, 2) keeps 2
                // friends. On another node with 5 friends, RemoveRange(3, 2) keeps 3.
                if (totalUserInForLevel > maxIconsPerNode)
                {
                    usersForLevel.Shuffle();

                    // Adjust for player icon placed in this node
                    if (i == PlayerData.Instance.LevelIndex)
                    {
                        usersForLevel.RemoveRange(maxIconsPerNode - 1,
                            totalUserInForLevel - maxIconsPerNode);
                    }
                    else
                    {
                        usersForLevel.RemoveRange(maxIconsPerNode,
                            totalUserInForLevel - maxIconsPerNode);
                    }
                }

                orphanedFriends.AddRange(usersForLevel);
            }

            friendIconGUIs.Populate(orphanedFriends);
            PositionFriendIcons();
        }

        /// <summary>
        /// Reads levelToFacebookUsers, so UpdatePlayerIcons must have built it first. The local
        /// player icon is placed here only when the player's level has a non-null bucket; otherwise
        /// it keeps the node set in OnWindowShow.
        /// </summary>
        private void PositionFriendIcons()
        {
            var playerIconGUIs = new List<PlayerIconGUI>();

            for (int i = PlayerLevelSheet.Instance.Count - 1; i >= 0; i--)
            {
                List<FacebookUser> usersForLevel = levelToFacebookUsers[i];

                if (usersForLevel == null)
                {
                    continue;
                }

                LevelNode levelNode =
                    LevelNodesController.Instance.GetLevelNodeOrLast(i);

                playerIconGUIs.Clear();

                if (PlayerData.Instance.LevelIndex == i)
                {
                    playerIconGUIs.Add(localPlayerIconGUI);
                }

                for (int j = 0; j < usersForLevel.Count; j++)
                {
                    // Items is keyed by FacebookUser and was populated from these same trimmed
                    // buckets.
                    playerIconGUIs.Add(friendIconGUIs.Items[usersForLevel[j]]);
                }

                // With one icon the divisor is zero and the step is infinite, but that icon is
                // placed at offset 0 before the step is ever added.
                float verticalOffset = playerIconsTotalSpreadSpace /
                                       (playerIconGUIs.Count - 1);
                float currentVerticalOffset = 0;

                for (int j = 0; j < playerIconGUIs.Count; j++)
                {
                    playerIconGUIs[j]
                        .FollowWorldTransform(
                            levelNode.transform,
                            new Vector2(0, currentVerticalOffset));

                    currentVerticalOffset += verticalOffset;
                }
            }
        }

        /// <summary>
        /// Each frame, every icon is repositioned within this window's rect from the world
        /// transform and offset it was told to follow.
        /// </summary>
        private void LateUpdate()
        {
            localPlayerIconGUI
                .SetPositionOnWorldTransform(rectTransform);

            foreach (PlayerIconGUI friendPlayerIconGUI in friendIconGUIs.Items.Values)
            {
                friendPlayerIconGUI
                    .SetPositionOnWorldTransform(rectTransform);
            }
        }

        /// <summary>
        /// Unsubscribes the settings handler added in OnWindowInitialized.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            settingsButton.OnClickEvent -= OnSettingsClicked;
        }

        private void OnSettingsClicked()
        {
            WindowID.Settings.Window.Open();
        }

        /// <summary>
        /// Back is ignored while the level-up sequence holds the InSequence state.
        /// </summary>
        void IOnWindowBackPressed.OnWindowBackPressed()
        {
            if (GameStateMachines.GameState.InSequence.IsInState)
            {
                return;
            }

            Services.WindowService.NavigateBack();
        }

        /// <summary>
        /// Stops both the camera group's movement and the stored scroll routine, then clears the
        /// routine reference.
        /// </summary>
        void IOnWindowHide.OnWindowHide()
        {
            LocationID.CameraIDs.LevelMap.CameraPositionGroup
                .StopCameraMovement();
            cameraScrollRoutine?.Stop();
            cameraScrollRoutine = null;
        }
    }
}
