/*
 * Shows one gift and pays it out at most once. Show stores the amount and the callback, loads the
 * giver's avatar at once, fills the labels and opens the window. The collect button and the back
 * key both lead to Collect, which pays out and closes the window. Once the window is hidden,
 * OnWindowHidden runs the stored callback and clears it. Show must come first, because coinAmount
 * and onClosedCallback are set only there.
 */
using System;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Gifts
{
    /// <summary>
    /// A town pet's daily present: it shows the giver and the coins; collecting adds the coins,
    /// and the caller's callback runs once the window is hidden.
    /// </summary>
    public class DailyGiftWindow : SingletonWindow<DailyGiftWindow>, IOnWindowHidden, IOnWindowBackPressed
    {
        [SerializeField]
        private RawImage giverRawImage = null;
        [SerializeField]
        private StyledText giverNameText = null;
        [SerializeField]
        private StyledText coinAmountText = null;
        [SerializeField]
        private GenericButtonSubprefab collectButton = null;

        /// <summary>
        /// Set by Show and zeroed by Collect, so it is nonzero only between a Show and the first
        /// collect after it.
        /// </summary>
        private int coinAmount;
        private Action onClosedCallback;

        protected override void OnWindowInitialized()
        {
            collectButton.OnClickEvent += Collect;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            collectButton.OnClickEvent -= Collect;
        }

        public void Show(TamagotchiID giver, int coinAmount, Action onClosed)
        {
            this.coinAmount = coinAmount;
            onClosedCallback = onClosed;

            // Loaded before the avatar's Texture is read on the next line.
            giver.AvatarTexture.LoadInstantly();
            giverRawImage.texture = giver.AvatarTexture.Texture;
            giverNameText.Text = giver.DisplayName;
            coinAmountText.Text = CurrencyID.Coins.GetLocalizedGainTextWithAmount(coinAmount);

            Window.Open();
        }

        private void Collect()
        {
            // Zeroed first, so a second click while hiding adds nothing.
            int amount = coinAmount;
            coinAmount = 0;
            if (amount > 0)
            {
                Services.AudioService.PlayEarnCurrencyAudio(CurrencyID.Coins);
                CurrencyID.Coins.Add(amount);
                Events.Game.DailyGifts.OnObtained.Dispatch();
            }

            Window.Close();
        }

        void IOnWindowBackPressed.OnWindowBackPressed()
        {
            // Back pays out in the same way as the collect button, instead of dismissing the gift
            // unpaid.
            Collect();
        }

        void IOnWindowHidden.OnWindowHidden()
        {
            // The callback is cleared before it is dispatched, so a later hide with no new Show
            // runs nothing.
            Action callback = onClosedCallback;
            onClosedCallback = null;
            callback.Dispatch();
        }
    }
}
