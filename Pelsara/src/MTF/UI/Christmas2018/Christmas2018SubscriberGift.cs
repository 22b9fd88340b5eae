/*
 * A singleton window that offers a choice between subscribing and watching an ad. Show stores a
 * subscribe action that opens the subscription upsell window, along with the caller's ad action,
 * and then opens the window; each button records which of the two to run and closes the window.
 * The chosen action runs only once the window is fully hidden, after which all stored actions are
 * cleared.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.Store;
using UnityEngine;
using System;


namespace Pelsara.MTF.UI.Christmas2018
{
    public class Christmas2018SubscriberGift : SingletonWindow<Christmas2018SubscriberGift>, IOnWindowHidden
    {
        [SerializeField] private TextGenericButtonSubprefab subscribeButtonSubPrefab = null;
        [SerializeField] private TextGenericButtonSubprefab watchAdButtonSubprefab = null;
        [SerializeField] private StyledText clubPriceText = null;

        private Action onSubscribeAction = null;
        private Action onWatchAdAction = null;
        private Action targetAction = null;

        /// <summary>
        /// True from a button click until the end of OnWindowHidden, while the chosen action is
        /// waiting to run.
        /// </summary>
        public bool IsClosing { get { return targetAction != null; } }
        
        public void Show(Action targetOnWatchAdAction )
        {
            // Shows the price of the forever subscription store item.
            clubPriceText.Text = StoreItem.MySubscriptionForever.DisplayPrice;

            onSubscribeAction = () =>
            {
                // open subscription store
                WindowID.SubscriptionUpsell.Window.Open();
            };
            onWatchAdAction = targetOnWatchAdAction;

            Window.Open();
        }

        private void OnClickWatchAd()
        {
            targetAction = onWatchAdAction;
            Window.Close();
        }

        private void OnClickSubscribe()
        {
            targetAction = onSubscribeAction;
            Window.Close();
        }
        
        protected override void Awake()
        {
            base.Awake();
            subscribeButtonSubPrefab.OnClickEvent += OnClickSubscribe;
            watchAdButtonSubprefab.OnClickEvent += OnClickWatchAd;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            subscribeButtonSubPrefab.OnClickEvent -= OnClickSubscribe;
            watchAdButtonSubprefab.OnClickEvent -= OnClickWatchAd;
        }

        void IOnWindowHidden.OnWindowHidden()
        {
            onSubscribeAction = null;
            onWatchAdAction = null;

            // Both stored actions are cleared first; the chosen one then runs and is reset, so
            // IsClosing turns false again.
            targetAction.Dispatch();
            targetAction = null;
        }
    }
}
