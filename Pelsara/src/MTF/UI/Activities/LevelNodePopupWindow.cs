/*
 * Shows a popup for one level with its unlockable items (or a no-unlocks layout), title, coin
 * reward, lock icon and the Facebook friends whose leaderboard score equals that level index. Show
 * opens it for browsing, and ShowLevelUpRewardsEnumerator opens it inside a level-up sequence,
 * animating unlocks and the coin reward before revealing the close button. Both paths run Setup
 * before Window.Open, and both do nothing for level index 0 or when the popup is already active.
 * isDoneLeveling is set true only when the close button's scale-in tween completes, and back
 * navigation is ignored until then.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.General;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Unlocking;
using Pelsara.MTF.UI.Leveling;
using Pelsara.MTF.UI.Leveling.LevelMap;
using Pelsara.MTF.UI.Leveling.PlayerIcons;
using Pelsara.MTF.UI.Generic;

namespace Pelsara.MTF.UI.Activities
{
    using Framework.Services;
    using Framework.Social.Facebook;
    using Gameplay.Locations;
    using UnityEngine;
    using UnityEngine.UI;
    using static Events.Game.LevelUp;
    using UnityEngine.UI.Extensions;
    using DefaultWindows;
    using GameStateMachines;

    public class LevelNodePopupWindow :
        SingletonWindow<LevelNodePopupWindow>,
        IOnWindowBackPressed,
        IOnWindowHidden
    {
        /// <summary>
        /// Cap on friend icons shown; with 4 and 7 matching friends, the list is shuffled and cut
        /// to 4.
        /// </summary>
        [SerializeField]
        private int maxFriendDisplay = 4;

        [SerializeField]
        private GameObject withItemUnlocks;

        [SerializeField]
        private GameObject withoutItemUnlocks;

        [SerializeField]
        private LevelRewardGUIs levelRewardGUIs;

        [SerializeField]
        private PlayerIconGUIs playerIconGUIs;

        [SerializeField]
        private StyledText titleText;

        [SerializeField]
        private StyledText coinsRewardText;

        [SerializeField]
        private Image coinImage;

        [SerializeField]
        private Image lockImage;

        [SerializeField]
        private RectTransform popup;

        /// <summary>
        /// UpdateFriendsStatus picks one of these two popup heights depending on whether any friend
        /// icon was populated.
        /// </summary>
        [SerializeField]
        private int heightWithFriendDisplay = 1175;

        [SerializeField]
        private int heightWithoutFriendDisplay= 870;

        [SerializeField]
        private GenericButtonSubprefab closeButton;

        [SerializeField]
        private Transform coinsRewardOnlyBackground;

        [SerializeField]
        private StyledText coinsRewardOnlyText;

        private bool isDoneLeveling;

        /// <summary>
        /// Static and reused: it is cleared at the start of each query instead of being
        /// reallocated.
        /// </summary>
        private static readonly List<FacebookUser> facebookUserQueryResults =
            new List<FacebookUser>();

        /// <summary>
        /// Collects cached leaderboard entries whose Score equals levelIndex and keeps a random
        /// subset of at most maxFriendDisplay; with 6 matches and a cap of 4, RemoveRange(4, 2)
        /// drops the last two after shuffling. When logged out the icons are only cleared, so the
        /// height falls to the no-friends value.
        /// </summary>
        private void UpdateFriendsStatus(int levelIndex)
        {
            playerIconGUIs.Clear();

            IFacebookService facebookService = Services.FacebookService;

            if (facebookService.IsLoggedIn())
            {
                facebookUserQueryResults.Clear();

                for (int i = 0; i < facebookService.CachedLeaderboard.Count; i++)
                {
                    FacebookUser item = facebookService.CachedLeaderboard[i];
                    if (item.Score == levelIndex)
                    {
                        facebookUserQueryResults.Add(item);
                    }
                }

                if (facebookUserQueryResults.Count > 0)
                {
                    if (facebookUserQueryResults.Count > maxFriendDisplay)
                    {
                        facebookUserQueryResults.Shuffle();
                        facebookUserQueryResults.RemoveRange(maxFriendDisplay,
                            facebookUserQueryResults.Count - maxFriendDisplay);
                    }

                    playerIconGUIs.Populate(facebookUserQueryResults);
                }
            }

            // The height is set on every call, logged in or not, so it always matches the current
            // icon count.
            popup.sizeDelta = new Vector2(popup.sizeDelta.x, playerIconGUIs.Count > 0 ? heightWithFriendDisplay : heightWithoutFriendDisplay);
        }

        /// <summary>
        /// Fills every static part of the popup for levelIndex; both opening paths call it before
        /// the window opens.
        /// </summary>
        private void Setup(int levelIndex)
        {
            // Check for unlocked items.
            var unlockables = Unlockables.GetUnlockablesForLevel(levelIndex);
            bool isWithItemUnlocks = unlockables.Count > 0;
            withItemUnlocks.SetActive(isWithItemUnlocks);
            withoutItemUnlocks.SetActive(!isWithItemUnlocks);
            if (isWithItemUnlocks)
            {
                levelRewardGUIs.Initialize(unlockables);
            }

            // Level info.
            titleText.Text = LocalizationKeys.LevelInformationLevel.FormatLocalized(levelIndex+1);

            int coinsReward = PlayerLevelSheet.GetCoinReward(levelIndex);
            coinsRewardText.Text = LocalizationKeys.LevelInformationCoinsReward.FormatLocalized(coinsReward);
            // The coins-only layout reuses the same text; it is the one visible when the level has
            // no unlockables.
            coinsRewardOnlyText.Text = coinsRewardText.Text;

            LevelNodeState state = LevelNodeStateUtility.GetLevelNodeStateForLevel(levelIndex);
            lockImage.gameObject.SetActive(state == LevelNodeState.Locked);

            UpdateFriendsStatus(levelIndex);
        }

        public void Show(int levelIndex)
        {
            // Index 0 and an already visible popup are both ignored, so an open popup is not
            // refreshed by a second call.
            if (levelIndex == 0 || gameObject.activeInHierarchy)
            {
                return;
            }

            Setup(levelIndex);
            Window.Open();
        }

        /// <summary>
        /// Coroutine meant to be yielded by the caller; it returns once the close button's tween
        /// has started, not when it ends.
        /// </summary>
        public IEnumerator ShowLevelUpRewardsEnumerator(int levelIndex)
        {
            isDoneLeveling = false;

            // The close button is hidden before the guard below, so an early exit leaves it
            // hidden.
            closeButton.gameObject.SetActive(false);

            if (levelIndex == 0 || gameObject.activeInHierarchy)
            {
                yield break;
            }

            Setup(levelIndex);

            // Setup showed the rewards; hiding them lets AnimateUnlockingEnumerator reveal them.
            levelRewardGUIs.HideAll();
            Window.Open();

            // The lock icon is hidden whatever state Setup found for this level.
            lockImage.gameObject.SetActive(false);

            // Items is filled by levelRewardGUIs.Initialize in Setup, so this matches the
            // unlockables check there.
            bool hasUnlockables =
                levelRewardGUIs.Items.Count > 0;

            if (hasUnlockables)
            {
                // The coin line is hidden while unlocks animate and shown again afterwards.
                coinImage.gameObject.SetActive(false);
                coinsRewardText.gameObject.SetActive(false);

                yield return levelRewardGUIs
                    .AnimateUnlockingEnumerator();

                coinImage.gameObject.SetActive(true);
                coinsRewardText.gameObject.SetActive(true);
            }
            else
            {
                // Starts at zero scale, then grows to 1 over 0.5 s after 0.2 s, with OutBack
                // overshooting briefly.
                coinsRewardOnlyBackground.localScale = Vector3.zero;

                yield return new WaitForSeconds(0.2f);

                yield return coinsRewardOnlyBackground
                    .DOScale(1f, 0.5f)
                    .SetEase(Ease.OutBack)
                    .WaitForCompletionEnumerator();
            }

            // With a reward of 0, the punch, sound, coin event and 0.2 s wait are all skipped.
            int coinGainForNextLevel = PlayerLevelSheet.GetCoinReward(levelIndex);
            string coinAmountText =
                    LocalizationKeys.LevelInformationCoinsReward
                        .FormatLocalized(coinGainForNextLevel);

            if (coinGainForNextLevel > 0)
            {
                // The punch goes to whichever coin text is visible in the current layout.
                if (hasUnlockables)
                {
                    coinsRewardText.Text = coinAmountText;

                    coinsRewardText.transform
                        .DOPunchScale(Vector3.one*0.5f, 0.2f, 10);

                    coinImage.transform
                        .DOPunchScale(Vector3.one*0.5f, 0.2f, 10);
                }
                else
                {
                    coinsRewardOnlyText.Text = coinAmountText;

                    coinsRewardOnlyText.transform
                        .DOPunchScale(Vector3.one*0.5f, 0.2f, 10);
                }

                Services.AudioService
                    .PlayEarnCurrencyAudio(CurrencyID.Coins);

                OnCoinReward.Dispatch();

                yield return new WaitForSeconds(0.2f);
            }

            closeButton.gameObject.SetActive(true);

            // The button grows from zero; only when this tween completes is back navigation
            // allowed.
            closeButton.transform.localScale = Vector3.zero;

            closeButton.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).OnComplete(()=>
            {
                isDoneLeveling = true;
            });
        }

        public Transform GetCloseButtonTransform()
        {
            return closeButton.transform;
        }

        /// <summary>
        /// Back presses are ignored until the level-up close button has finished appearing.
        /// </summary>
        void IOnWindowBackPressed.OnWindowBackPressed()
        {
            if (!isDoneLeveling)
            {
                return;
            }

            Services.WindowService.NavigateBack();
        }

        void IOnWindowHidden.OnWindowHidden()
        {
            // Reward item GUIs are cleared whenever the window is hidden, so the next Setup starts
            // empty.
            levelRewardGUIs.Clear();
        }
    }
}
