/*
 * A singleton popup that, while open, holds the game in the InSequence state, plays an attention
 * animation on its four buttons one after another, and counts down to the Christmas end date. Each
 * button closes this window and opens a different one, but clicks are ignored until the attention
 * animation has finished. Ticking the "don't show again" box records the local time when the
 * window hides, and ShouldShow uses that record to keep the popup hidden for the rest of that day
 * of the year.
 */
using UnityEngine;
using TMPro;
using Pelsara.MTF.General;
using System.Collections;
using Pelsara.Framework.Services;
using UnityEngine.UI;
using System;
using Pelsara.Framework.UserInterface;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Routines;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.Audio;
using Pelsara.MTF.Items.House;
using Pelsara.MTF.UI.HouseItemShop;

namespace Pelsara.MTF.UI.Christmas2018
{
    public class Christmas2018StartUpWindow : SingletonWindow<Christmas2018StartUpWindow>, IOnWindowShow, IOnWindowHide
    {
        /// <summary>
        /// Sent as the analytics interaction ID when the "don't show again" box is toggled, in
        /// place of a window ID.
        /// </summary>
        private const string DONT_SHOW_ANALYTICS_EVENT = "dont_show";

        [SerializeField] private StyledText timerText = null;
        [SerializeField] private IconGenericButton dailyGiftsButton = null;
        [SerializeField] private IconGenericButton shopSaleButton = null;
        [SerializeField] private IconGenericButton decorateHouseButton = null;
        [SerializeField] private IconGenericButton seeTamatownButton = null;
        [SerializeField] private Button dontShowAgainCheckBox = null;
        [SerializeField] private GameObject dontShowCheckmark = null;
        [SerializeField] private HouseItem christmasTreeHouseItem = null;

        /// <summary>
        /// True while ShowEnumerator runs; every button handler returns early while it is set, so a
        /// click cannot close the window in the middle of the animation.
        /// </summary>
        private bool showSequenceActive = false;

        /// <summary>
        /// Seconds component last written to the timer; Update rebuilds the text only when it
        /// changes, so roughly once per second rather than every frame.
        /// </summary>
        private int lastSeconds = -1;

        protected override void OnWindowInitialized()
        {
            dontShowAgainCheckBox.onClick.AddListener(OnDontShowAgainCheckBoxClicked);
            dontShowCheckmark.SetActive(false);

            dailyGiftsButton.OnClickEvent += OnDailyGiftsButtonClicked;
            shopSaleButton.OnClickEvent += OnShopSaleButtonClicked;
            decorateHouseButton.OnClickEvent += OnDecorateHouseButtonClicked;
            seeTamatownButton.OnClickEvent += OnSeeTamatownButtonClicked;

            // Set on all four buttons because OnWindowShow activates GameState.InSequence for as
            // long as this window is open.
            dailyGiftsButton.SetAllowClickWhenSequenceIsQueued(true);
            shopSaleButton.SetAllowClickWhenSequenceIsQueued(true);
            decorateHouseButton.SetAllowClickWhenSequenceIsQueued(true);
            seeTamatownButton.SetAllowClickWhenSequenceIsQueued(true);

            // Each button reports the analytics ID of the window it opens.
            dailyGiftsButton.SetAnalyticsTargetID(WindowID.ChristmasTree2018.AnalyticsID);
            shopSaleButton.SetAnalyticsTargetID(WindowID.NavigationWindowIDs.Store.AnalyticsID);
            decorateHouseButton.SetAnalyticsTargetID(WindowID.HouseItemShop.AnalyticsID);
            seeTamatownButton.SetAnalyticsTargetID(WindowID.NavigationWindowIDs.Tamatown.AnalyticsID);
        }

        void IOnWindowShow.OnWindowShow()
        {
            // Activated with this window as owner and deactivated in OnWindowHide; the two calls
            // must stay paired.
            GameState.InSequence.Activate(this);

            Services.AnalyticsService.SendUiInteractionEvent(Window.ID.AnalyticsID);

            Routine.Start(ShowEnumerator());
        }

        private IEnumerator ShowEnumerator()
        {
            // After a half-second pause each DrawAttention is yielded in turn, so the buttons
            // animate one at a time, not together.
            showSequenceActive = true;

            yield return new WaitForSeconds(0.5f);
            yield return dailyGiftsButton.DrawAttention();

            yield return shopSaleButton.DrawAttention();

            yield return decorateHouseButton.DrawAttention();

            yield return seeTamatownButton.DrawAttention();

            showSequenceActive = false;
        }

        void IOnWindowHide.OnWindowHide()
        {
            // The checkmark's active state is the checkbox value; local DateTime.Now is stored
            // because ShouldShow compares it against DateTime.Now.DayOfYear.
            if (dontShowCheckmark.activeInHierarchy)
            {
                PlayerDataLocal.Instance.Christmas2018DontShowPopupTime = DateTime.Now;
            }

            GameState.InSequence.Deactivate(this);
        }

        private void OnDontShowAgainCheckBoxClicked()
        {
            Services.AnalyticsService.SendUiInteractionEvent(DONT_SHOW_ANALYTICS_EVENT);
            // Flips the checkmark; the analytics event is sent on every toggle, both checking and
            // unchecking.
            dontShowCheckmark.SetActive(!dontShowCheckmark.activeInHierarchy);
        }

        private void OnDailyGiftsButtonClicked()
        {
            if (showSequenceActive)
            {
                return;
            }

            Window.Close();

            WindowID.ChristmasTree2018.Window.Open();
        }

        private void OnShopSaleButtonClicked()
        {
            if (showSequenceActive)
            {
                return;
            }

            Window.Close();

            WindowID.NavigationWindowIDs.Store.Window.Open();
        }

        private void OnDecorateHouseButtonClicked()
        {
            if (showSequenceActive)
            {
                return;
            }

            Window.Close();

            // The tree item is selected on the shop window before that window is opened.
            HouseItemShopWindow.Instance.SelectHouseItem(christmasTreeHouseItem);
            WindowID.HouseItemShop.Window.Open();
        }

        private void OnSeeTamatownButtonClicked()
        {
            if (showSequenceActive)
            {
                return;
            }

            Window.Close();

            WindowID.NavigationWindowIDs.Tamatown.Window.Open();
        }

        private void Update()
        {
            var offset = TimeUntilChristmasIsOver;

            // With less than one second left, including any time after the end, the timer stops
            // updating and keeps its last text.
            if (offset.TotalSeconds < 1)
            {
                return;
            }

            // TimeSpan.Seconds is the 0–59 component, so 1 day 2:03:04 gives 4; the text is
            // rebuilt only when this component differs from the last one.
            if (lastSeconds == offset.Seconds)
            {
                return;
            }

            lastSeconds = offset.Seconds;

            timerText.Text = MTFUtility.TimeSpanToText(offset);
        }

        /// <summary>
        /// Positive while the end date is in the future and negative once it has passed.
        /// </summary>
        private TimeSpan TimeUntilChristmasIsOver => GeneralSheet.Christmas2018EndDate - DateTime.UtcNow;

        /// <summary>
        /// True only if the end date has not passed, LevelIndex is above 2, and "don't show" was
        /// either never recorded (MinValue) or recorded on a different day of year; only DayOfYear
        /// is compared, not the year, so a record on day 358 hides the popup on day 358 and shows
        /// it again on day 359.
        /// </summary>
        public bool ShouldShow 
            => TimeUntilChristmasIsOver.TotalSeconds >= 0 && 
               PlayerData.Instance.LevelIndex > 2 && 
               (PlayerDataLocal.Instance.Christmas2018DontShowPopupTime == DateTime.MinValue || DateTime.Now.DayOfYear != PlayerDataLocal.Instance.Christmas2018DontShowPopupTime.DayOfYear);
    }
}
