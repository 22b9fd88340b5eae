using System;
using System.Collections;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Rewards
{
    /// <summary>
    /// Shows one reward with its picture. The reward is given only when the player collects it
    /// (the collect button or back), then the window closes and the caller's callback runs once it
    /// is hidden.
    /// </summary>
    public class RewardWindow : SingletonWindow<RewardWindow>, IOnWindowHidden, IOnWindowBackPressed
    {
        [SerializeField]
        private StyledText titleText = null;
        [SerializeField]
        private StyledText descriptionText = null;
        [SerializeField]
        private RawImage rewardImage = null;
        [SerializeField]
        private GenericButtonSubprefab collectButton = null;
        [SerializeField]
        [LocalizationKey]
        private string currencyRewardTitle = null;

        private Action obtainReward;
        private Action onHiddenCallback;

        protected override void OnWindowInitialized()
        {
            collectButton.OnClickEvent += Collect;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            collectButton.OnClickEvent -= Collect;
        }

        public void Show(ILoadableTexture texture, string title, string description, Action obtainReward, Action callback)
        {
            this.obtainReward = obtainReward;
            onHiddenCallback = callback;

            titleText.Text = title;
            descriptionText.Text = description;
            rewardImage.texture = texture != null ? (Texture)texture.Texture : null;

            Window.Open();
        }

        /// <summary>
        /// Shows the currency gain and adds it on collect; ends when the window is hidden.
        /// </summary>
        public IEnumerator ShowAndAddCurrencyEnumerator(CurrencyID currencyID, int amount)
        {
            Show(currencyID.GUITexture, currencyRewardTitle.Localize(), currencyID.GetLocalizedGainTextWithAmount(amount), () =>
            {
                Services.AudioService.PlayEarnCurrencyAudio(currencyID);
                currencyID.Add(amount);
            }, null);

            yield return WaitForHidden();
        }

        public IEnumerator WaitForHidden()
        {
            return Window.WaitForHidden();
        }

        private void Collect()
        {
            // Cleared before it runs, so a second click while the window hides gives nothing more.
            Action reward = obtainReward;
            obtainReward = null;
            reward.Dispatch();

            Window.Close();
        }

        void IOnWindowBackPressed.OnWindowBackPressed()
        {
            Collect();
        }

        void IOnWindowHidden.OnWindowHidden()
        {
            Action callback = onHiddenCallback;
            onHiddenCallback = null;
            callback.Dispatch();
        }
    }
}
