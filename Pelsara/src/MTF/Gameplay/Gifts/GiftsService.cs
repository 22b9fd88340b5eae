/*
 * Runs the timed free gift. A timer kept in player data decides when a gift is available, and a
 * pooled present in the town shows it. Clicking the present pays coins and opens the daily gift
 * window. After its dependencies are ready, the service creates a timer if none is saved. GiveGift
 * picks a coin bracket from how long the timer has run, then locks the back button, game state and
 * town input. It plays the box animation, resets the timer and shows the window, whose close
 * callback releases the locks and clears the present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using Pelsara.Framework.Core;
using Pelsara.Framework.Services;
using Services = Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Environments;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.UI.Tamatown;
using Pelsara.Pooling;
using UnityEngine;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.Gifts;

namespace Pelsara.MTF.Gameplay.Gifts
{
    [DependsOn(typeof(PlayerData))]
    [DependsOn(typeof(EnvironmentService))]
    [ServiceInterface]
    [TweakableClass("General")]
    public class GiftsService : AutoRegisterService<GiftsService>
    {
        [SerializeField]
        GameObject presentPrefab;

        GameObject spawnedPresentObject;

        /// <summary>
        /// Caches the pet chosen as the giver, so repeated reads return the same pet until it
        /// becomes the active one.
        /// </summary>
        TamagotchiID giftingTamagotchiID;
        public TamagotchiID GiftingTamagotchiID
        {
            get   
            {
                // No giver is reported while the timer is missing or still running.
                if(!GiftAvailable)
                    return null;

                TamagotchiID activeTamagotchiID = Singleton<ActiveTamagotchi>.Instance.TamagotchiID;
                // A cached pick is kept only while it differs from the active pet; otherwise a new
                // one is drawn.
                if(giftingTamagotchiID != null && giftingTamagotchiID != activeTamagotchiID)
                    return giftingTamagotchiID;

                var unlocked = Singleton<PlayerData>.Instance.UnlockedTamagotchiIDs;
                // The egg and the active pet are removed from the list before a random pick. With
                // no other unlocked pet the result is null.
                unlocked.Remove(TamagotchiID.Egg);
                unlocked.Remove(activeTamagotchiID);

                if(unlocked.Count > 0)
                    giftingTamagotchiID = unlocked.Random();
                else
                    giftingTamagotchiID = null;

                return giftingTamagotchiID;
            }
        }

        public bool GiftAvailable
        {
            get {  return Singleton<PlayerData>.Instance.GiftTimer != null && Singleton<PlayerData>.Instance.GiftTimer.IsFinished; }   
        }

        protected override void Awake()
        {
            base.Awake();
            // Timer setup waits on WaitForDependencies rather than running in Awake, because it
            // reads PlayerData.
            this.WaitForDependencies(Initialize);
        }

        private void Initialize()
        {
            // A saved timer is kept as it is; a new one is started only when none exists.
            if(Singleton<PlayerData>.Instance.GiftTimer == null)
                ResetTimer();
        }

        public float NextGiftRemainingTime
        {
            // A return of -1 tells callers there is no timer at all.
            get { return Singleton<PlayerData>.Instance.GiftTimer == null ? -1 : Singleton<PlayerData>.Instance.GiftTimer.RemainingTimeAsSeconds; } 
        }

        public void HideVisual()
        {
            if(spawnedPresentObject != null)
                spawnedPresentObject.SetActive(false);
        }

        public void ShowVisual()
        {
            if(spawnedPresentObject != null)
                spawnedPresentObject.SetActive(true);
        }

        private void ClearVisual()
        {
            // Outside play mode nothing is despawned or unsubscribed.
            if(!Application.isPlaying)
                return;

            if(spawnedPresentObject != null)
                SimplePool.Despawn(spawnedPresentObject);

            // Unsubscribing pairs with the single subscription made when SpawnVisual creates the
            // present.
            EnvironmentScene.Tamatown.OnUnloadedEvent -= ClearVisual;
            spawnedPresentObject = null;
        }

        public void SpawnVisual(Transform parentTransform)
        {
            // Spawning only when empty keeps one present and one unload subscription. A present still
            // there moves to the new parent, so it does not go with the pet's old model.
            if(spawnedPresentObject == null)
            {
                spawnedPresentObject = SimplePool.Spawn(presentPrefab, parentTransform);
                EnvironmentScene.Tamatown.OnUnloadedEvent += ClearVisual;
            }
            else
                spawnedPresentObject.transform.SetParent(parentTransform, false);
        }

        public void GiveGift()
        {
            // Clicks are ignored while this tutorial is active.
            if(Services.Services.OnboardingService.ActiveTutorial == TutorialID.GoToChristmasTree2018)
                return;

            GiftBoxBehaviour giftBox = spawnedPresentObject.GetComponent<GiftBoxBehaviour>();
            // Clicks during the opening animation are ignored, so one gift pays only once.
            if(giftBox.IsTriggering)
                return;

            DateTime startTime = Singleton<PlayerData>.Instance.GiftTimer.StartTime;
            TimeSpan duration = DateTime.UtcNow - startTime;
            // The quotient is the hours since the timer started divided by the configured hours
            // between gifts. For example, 6 hours on a 4-hour interval gives 1.5.
            float quotient = (float)duration.TotalHours / GeneralSheet.Gift.TimeBetweenGiftsInHours;

            // Rounding down and capping at 3: 1.25 pays bracket 1, 2.5 bracket 2, 5.0 bracket 3; zero or
            // less falls to bracket 1.
            int bracket = Mathf.Min(Mathf.FloorToInt(quotient), 3);

            int coinAmount = 0;
            switch(bracket)
            {
                case 1:
                    coinAmount = GeneralSheet.Gift.CoinsPerGiftBracket1;
                    break;
                case 2:
                    coinAmount = GeneralSheet.Gift.CoinsPerGiftBracket2;
                    break;
                case 3:
                    coinAmount = GeneralSheet.Gift.CoinsPerGiftBracket3;
                    break;
                // A quotient below 1, or a negative one from a clock earlier than the start time,
                // pays bracket 1.
                default:
                    coinAmount = GeneralSheet.Gift.CoinsPerGiftBracket1;
                    break;
            }

            // The back button, the in-sequence state and town interactions are locked here. The
            // back button comes back after the animation; the other two are released only when the
            // gift window closes.
            Services.Services.WindowService.SetAllowBackButton(false);

            GameState.InSequence.Activate(this);

            SingletonBehaviour<TamatownWindow>.Instance.AllowInteractions(false);

            giftBox.Trigger(() =>
            {
                // The giver is read before ResetTimer because the getter returns null whenever the
                // timer is not finished.
                TamagotchiID tamagotchiID = GiftingTamagotchiID;

                Services.Services.WindowService.SetAllowBackButton(true);

                ResetTimer();

                Services.Services.AnalyticsService.SendUiInteractionEvent("free_gift_tamatown", false, true);

                // The coin amount was fixed before the animation, so time spent animating does not
                // change the bracket.
                SingletonBehaviour<DailyGiftWindow>.Instance.Show(tamagotchiID, coinAmount, () => { 
                    GameState.InSequence.Deactivate(this);
                    SingletonBehaviour<TamatownWindow>.Instance.AllowInteractions(true);
                    ClearVisual();
                });
            });
        }

        private void ResetTimer()
        {
            Singleton<PlayerData>.Instance.ResetGiftTimer();
        }

        [TweakAction]
        private void GiveGiftNow()
        {
            // This tweak sets the running timer's remaining time to zero. It needs a GiftTimer to
            // exist.
            Singleton<PlayerData>.Instance.GiftTimer.SetRemainingTime(0);
        }
    }
}
