/*
 * Runs the gift wheel as one routine at a time: each start stops the previous routine, opens the
 * window if needed, then waits either for the confirmation window (first spin) or for the respin
 * window to close (respin). It then draws a sheet record, spins the flower visual to that record's
 * wheel slot and shows the reward window until it hides. The reward is granted only through the
 * reward window's callback. After a first spin the respin window opens and the gift box stays;
 * after a respin, or on cancel, the window closes and the gift box is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.AdGiftBoxes;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.General;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.UI.AdGiftBoxes;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Rewards;
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.MTF.UI.Ads
{
    /// <summary>
    /// The gift wheel after a watched video: a spin (confirmed first) draws a slot of the video
    /// gift sheet by chance and gives its rewards; after the first spin one more is offered for
    /// another video. Cancelling ends it all and puts the gift box away.
    /// </summary>
    public class VideoGiftWindow : SingletonWindow<VideoGiftWindow>
    {
        /// <summary>
        /// The running sequence, or null once it has reached its follow-up step or been cancelled;
        /// kept so a new start or a cancel can stop it.
        /// </summary>
        private Routine sequenceRoutine;
        private VideoGiftRewardsRecord lastReward;

        /// <summary>
        /// The slot the last spin drew.
        /// </summary>
        public VideoGiftRewardsRecord LastReward
        {
            get { return lastReward; }
        }

        public void StartGiftBoxSequence()
        {
            StartSequence(GiftBoxSequenceEnumerator(true));
        }

        public void StartGiftBoxRespinSequence()
        {
            StartSequence(GiftBoxSequenceEnumerator(false));
        }

        public void CancelGiftBoxSequence()
        {
            sequenceRoutine?.Stop();
            sequenceRoutine = null;
            EndSequence();
        }

        private void StartSequence(IEnumerator sequence)
        {
            sequenceRoutine?.Stop();
            sequenceRoutine = Routine.Start(sequence);
        }

        private IEnumerator GiftBoxSequenceEnumerator(bool firstSpin)
        {
            // After a first spin this window stays shown, so a respin skips the opening.
            if (Window.State != WindowState.Shown)
            {
                Window.Open();
                yield return Window.WaitForShown();
            }

            if (firstSpin)
            {
                SingletonBehaviour<AdGiftBoxArea>.Instance.WaitForSpin();
                yield return AdGiftBoxConfirmationWindow.Instance.OpenAndWaitForHiddenEnumerator();
            }
            else
            {
                yield return AdGiftBoxRespinWindow.Instance.CloseAndWaitForHiddenEnumerator();
            }

            lastReward = VideoGiftRewardsSheet.Instance.PickRandom();
            yield return SingletonBehaviour<AdGiftBoxFlowerVisual>.Instance.SpinToSlotEnumerator(lastReward.WheelOrder);

            // Copied into a local so the callback grants this spin's record even if a later spin
            // has replaced lastReward by the time the callback runs.
            VideoGiftRewardsRecord reward = lastReward;
            RewardWindow.Instance.Show(GetRewardTexture(reward), LocalizationKeys.AdsReward.Localized, GetRewardDescription(reward), () => ObtainReward(reward), null);
            yield return RewardWindow.Instance.WaitForHidden();

            // The routine's work is done here, so the field no longer points at it when the respin
            // window or EndSequence takes over.
            sequenceRoutine = null;
            if (firstSpin)
            {
                AdGiftBoxRespinWindow.Instance.Open();
            }
            else
            {
                EndSequence();
            }
        }

        private void EndSequence()
        {
            Window.Close();
            SingletonBehaviour<AdGiftBoxArea>.Instance.HideGiftBox(false);
        }

        /// <summary>
        /// The three food slots and both currencies are granted independently; a slot with no food
        /// or a zero count adds nothing, and a currency is added, with its earn sound, only when
        /// its amount is positive.
        /// </summary>
        private static void ObtainReward(VideoGiftRewardsRecord reward)
        {
            AddFood(reward.FoodItemReward1, reward.FoodItemCount1);
            AddFood(reward.FoodItemReward2, reward.FoodItemCount2);
            AddFood(reward.FoodItemReward3, reward.FoodItemCount3);

            if (reward.Coins > 0)
            {
                Services.AudioService.PlayEarnCurrencyAudio(CurrencyID.Coins);
                CurrencyID.Coins.Add(reward.Coins);
            }

            if (reward.Diamonds > 0)
            {
                Services.AudioService.PlayEarnCurrencyAudio(CurrencyID.Diamonds);
                CurrencyID.Diamonds.Add(reward.Diamonds);
            }
        }

        private static void AddFood(FoodItem foodItem, int count)
        {
            if (foodItem != null && count > 0)
            {
                foodItem.ItemInInventory.Add(count);
            }
        }

        private static ILoadableTexture GetRewardTexture(VideoGiftRewardsRecord reward)
        {
            // Order of choice: diamonds first, then coins; with no coins and no first food item
            // the coin icon is the fallback. Example: 50 coins plus 2 of a food in slot 1 shows
            // the coin icon; food only in slot 2 also shows the coin icon.
            if (reward.Diamonds > 0)
            {
                return CurrencyID.Diamonds.GUITexture;
            }

            if (reward.Coins > 0 || reward.FoodItemReward1 == null)
            {
                return CurrencyID.Coins.GUITexture;
            }

            return reward.FoodItemReward1.GUITexture;
        }

        private static string GetRewardDescription(VideoGiftRewardsRecord reward)
        {
            var parts = new List<string>();
            AddFoodText(parts, reward.FoodItemReward1, reward.FoodItemCount1);
            AddFoodText(parts, reward.FoodItemReward2, reward.FoodItemCount2);
            AddFoodText(parts, reward.FoodItemReward3, reward.FoodItemCount3);

            if (reward.Coins > 0)
            {
                parts.Add(CurrencyID.Coins.GetLocalizedGainTextWithAmount(reward.Coins));
            }

            if (reward.Diamonds > 0)
            {
                parts.Add(CurrencyID.Diamonds.GetLocalizedGainTextWithAmount(reward.Diamonds));
            }

            // One line per granted item, in the order food 1 to 3, coins, diamonds; e.g. 2 of a
            // food and 50 coins give "2 x " plus the food's name, a newline, then the coin gain
            // text. A record with nothing to grant gives an empty string.
            return string.Join("\n", parts);
        }

        private static void AddFoodText(List<string> parts, FoodItem foodItem, int count)
        {
            if (foodItem != null && count > 0)
            {
                parts.Add(count + " x " + foodItem.DisplayName);
            }
        }
    }
}
