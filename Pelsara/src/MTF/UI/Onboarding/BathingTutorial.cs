/*
 * Tracks the bathing activity itself. When played, it subscribes five handlers to bathing events,
 * sends an analytics event, sets Dirty to 0 and ends at once. The handlers pass soap, rinse and
 * shower events, with their progress values, on to analytics. OnClean sets a flag that allows
 * navigation back to the bath room. Hiding the window unsubscribes all five handlers, sets the
 * minimum level XP progress to 0.8 and marks the tutorial complete.
 */
using System.Collections;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class BathingTutorial : TutorialBehaviour
    {
        protected override TutorialID TutorialID => TutorialID.Bathing;

        /// <summary>
        /// Set only by OnClean and never reset in this class, so once true it stays true for this
        /// instance.
        /// </summary>
        private bool isClean;

        protected override IEnumerator PlayEnumerator()
        {
            Events.Game.Activities.Bathing.OnClean += OnClean;

            Events.Game.Activities.Bathing.OnGrabSoap += OnGrabSoap;
            Events.Game.Activities.Bathing.OnDropSoap += OnDropSoap;

            Events.Game.Activities.Bathing.OnReadyToRinse += OnReadyToRinse;

            Events.Game.Activities.Bathing.OnReleaseShower += OnReleaseShower;

            BathingBathEvent.Send();

            StatType.Dirty.SetValue(0f);

            // The coroutine ends immediately; from here on, everything is driven by the subscribed
            // events.
            yield break;
        }

        private void OnClean()
        {
            isClean = true;
        }

        /// <summary>
        /// These handlers are static and hold no instance state; the -= calls in OnWindowHide match
        /// them by method.
        /// </summary>
        private static void OnReleaseShower(float progress)
        {
            BathingUseShowerEvent.Send(progress);
        }

        private static void OnReadyToRinse()
        {
            BathingShowerEvent.Send();
        }

        private static void OnDropSoap(float progress)
        {
            BathingRubFaceEvent.Send(progress);
        }

        private static void OnGrabSoap()
        {
            BathingGrabSoapEvent.Send();
        }

        /// <summary>
        /// Until OnClean has fired, every navigation request returns false.
        /// </summary>
        protected override bool CanPerformNavigation(WindowID windowID)
        {
            // Once clean, navigation to the bath room window is allowed.
            return isClean && windowID == WindowID.RoomWindowIDs.BathRoom;
        }

        protected override void OnWindowHide()
        {
            // Each -= undoes a += from PlayEnumerator, so later bathing events no longer reach
            // this instance.
            Events.Game.Activities.Bathing.OnGrabSoap -= OnGrabSoap;
            Events.Game.Activities.Bathing.OnDropSoap -= OnDropSoap;

            Events.Game.Activities.Bathing.OnReadyToRinse -= OnReadyToRinse;

            Events.Game.Activities.Bathing.OnReleaseShower -= OnReleaseShower;

            Events.Game.Activities.Bathing.OnClean -= OnClean;

            PlayerData.Instance.SetMinLevelXPProgress(0.8f);

            TutorialID.SetComplete();
        }
    }
}
