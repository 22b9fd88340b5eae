/*
 * Home-screen button that brings up the ad gift box. After the window initializes, it waits for
 * the save and ads services, then either treats forever subscribers as always available or listens
 * for rewarded-video availability changes. A routine polling every five seconds shows the gift box
 * in AdGiftBoxArea whenever CanShow is true; it starts on an availability change, on show or on
 * focus, and stops on hide. Clicking opens the gift box window only while the box is available.
 */
using System.Collections;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Ads;
using Pelsara.MTF.AdGiftBoxes;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Store;
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.AdGiftBoxes
{
    [DependsOn(typeof(SaveFileService))]
    [DependsOn(typeof(AdsService))]
    public class AdGiftBoxButton : MonoBehaviour, IOnWindowInitialized, IWidgetAnimationCondition, IOnWindowHide, IOnWindowHidden, IOnWindowShown, IOnWindowFocus
    {
        [UnityEngine.SerializeField]
        private GenericButtonSubprefab button;
        [UnityEngine.SerializeField]
        private AnimatedWidget enterExitAnimationWidget;

        /// <summary>
        /// Polling routine; null means none is running, and every start site checks this so at most
        /// one runs.
        /// </summary>
        private Routine tryToShowRoutine;
        /// <summary>
        /// Set only when the ads event was subscribed, so OnDestroy unsubscribes only in that case.
        /// </summary>
        private bool subscribedToAdAvailability;
        /// <summary>
        /// Cached wait reused by every pass of the loop.
        /// </summary>
        private readonly WaitForSeconds waitForFiveSeconds = new WaitForSeconds(5f);

        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            button.OnClickEvent += OnButtonClick;
            
            // Initialize runs once the services named in the DependsOn attributes are ready.
            this.WaitForDependencies(Initialize, false);
        }

        private void Initialize()
        {
            if (StoreItem.MySubscriptionForever.Subscribed)
            {
                OnAdAvailabilityChanged(true);
            }
            else
            {
                Services.AdsService.RewardedVideos.OnAdAvailabilityChangedEvent += OnAdAvailabilityChanged;
                subscribedToAdAvailability = true;
            }
        }

        /// <summary>
        /// Ignored while the object is inactive in the hierarchy. Otherwise it makes sure polling
        /// runs and hides the box at once when the gift box window reports it unavailable, rather
        /// than waiting for the next poll.
        /// </summary>
        private void OnAdAvailabilityChanged(bool isAvailable)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            
            if (tryToShowRoutine == null)
            {
                tryToShowRoutine = Routine.Start(TryToShowEnumerator());
            }
            
            if (!SingletonBehaviour<AdGiftBoxWindow>.Instance.IsAdGiftBoxAvailable)
            {
                SingletonBehaviour<AdGiftBoxArea>.Instance.HideGiftBox(false);
            }
        }

        private void OnButtonClick()
        {
            if (SingletonBehaviour<AdGiftBoxWindow>.Instance.IsAdGiftBoxAvailable)
            {
                WindowID.AdGiftBox.Window.Open();
            }
        }

        /// <summary>
        /// Editor context-menu entry that runs the availability handler as if an ad became
        /// available.
        /// </summary>
        [ContextMenu("Force available")]
        private void ForceAvailable()
        {
            OnAdAvailabilityChanged(true);
        }
        
        /// <summary>
        /// False until the last mandatory tutorial is complete or while the gift box window
        /// singleton is missing; otherwise it is the window's availability.
        /// </summary>
        public bool CanShow
        { 
            get
            {
                if (!TutorialID.LastMandatoryTutorial.IsComplete)
                {
                    return false;
                }
                
                if (SingletonBehaviour<AdGiftBoxWindow>.Instance == null)
                {
                    return false;
                }

                return SingletonBehaviour<AdGiftBoxWindow>.Instance.IsAdGiftBoxAvailable;
            }
        }

        /// <summary>
        /// Endless loop; it ends only through Stop in OnWindowHide.
        /// </summary>
        private IEnumerator TryToShowEnumerator()
        {
            while (true)
            {
                if (CanShow && SingletonBehaviour<AdGiftBoxArea>.Instance != null)
                {
                    SingletonBehaviour<AdGiftBoxArea>.Instance.ShowGiftBox();
                }

                yield return waitForFiveSeconds;
            }
        }
        
        void IOnWindowShown.OnWindowShown()
        {
            if (tryToShowRoutine == null)
            {
                tryToShowRoutine = Routine.Start(TryToShowEnumerator());
            }
        }
        
        void IOnWindowFocus.OnWindowFocus()
        {
            if (tryToShowRoutine == null)
            {
                tryToShowRoutine = Routine.Start(TryToShowEnumerator());
            }
            
            // On focus, an unavailable box is hidden right away.
            if (!CanShow)
            {
                SingletonBehaviour<AdGiftBoxArea>.Instance.HideGiftBox(false);
            }
        }

        void IOnWindowHide.OnWindowHide()
        {
            if (tryToShowRoutine != null)
            {
                tryToShowRoutine.Stop();    
            }

            // Cleared so the next show or focus starts a new routine.
            tryToShowRoutine = null;
        }

        void IOnWindowHidden.OnWindowHidden()
        {
            if (SingletonBehaviour<AdGiftBoxArea>.Instance != null)
            {
                SingletonBehaviour<AdGiftBoxArea>.Instance.HideGiftBox(true);
            }
        }

        private void OnDestroy()
        {
            // Checks that the ads service still exists before unsubscribing during teardown.
            if (subscribedToAdAvailability && Services.References.AdsService.Exists)
            {
                Services.AdsService.RewardedVideos.OnAdAvailabilityChangedEvent -= OnAdAvailabilityChanged;
                subscribedToAdAvailability = false;
            }
        }
    }
}
