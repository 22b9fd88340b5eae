/*
 * Teaches cleaning up a dropping and then using the toilet. PlayEnumerator sets urgency to 0,
 * makes the serialized dropping visible and points at its location. It polls each frame until the
 * dropping is no longer visible. It then sets cleanedDropping and points at the toilet button.
 * CanPerformNavigation uses that flag, so the toilet window can only be reached after cleaning.
 * Leaving through it marks the CleanUpPoo tutorial complete.
 */
using System.Collections;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Activities.Pooping;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.Activities.Pooping;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class CleanUpPooTutorial : TutorialBehaviour
    {
        /// <summary>
        /// Identifies the dropping to show and watch, and looks up its location.
        /// </summary>
        [SerializeField]
        private int droppingId;

        /// <summary>
        /// Set once the dropping disappears; until then, every navigation request is refused.
        /// </summary>
        private bool cleanedDropping;

        protected override TutorialID TutorialID
        {
            get { return TutorialID.CleanUpPoo; }
        }

        protected override IEnumerator PlayEnumerator()
        {
            StatType.Urgency.SetValue( 0 );
            ActiveTamagotchi.Instance.Droppings.SetDroppingVisible( droppingId );

            yield return new WaitForSeconds( 1 );

            CleanUpPooBathroomEvent.Send();

            SpeechBubbleOverlay.Instance.Show( Localizations.LocalizationKeys.OnboardingCleanUpPoo, true );

            DroppingLocation droppingLocation = DroppingLocations.Instance.GetDroppingLocation( droppingId );
            HandOverlay.Instance.PointAt( droppingLocation.transform, HandAnimation.Click, 0, 0 );

            while( ActiveTamagotchi.Instance.Droppings.IsDroppingVisible( droppingId ) )
            {
                yield return null;
            }

            cleanedDropping = true;

            CleanUpPooCollectPooEvent.Send();

            // The toilet button is found among the children of the pooping area, and the hand is
            // offset 200 from it.
            HandOverlay.Instance.PointAt( PoopingArea.Instance.GetComponentInChildren<ToiletButton>(),
                HandAnimation.Click, 0, 200 );

            CleanUpPooUrgency2Event.Send();

            SpeechBubbleOverlay.Instance.Show( Localizations.LocalizationKeys.OnboardingCleanUpPooStillNeedToGo, true );
        }

        protected override void OnWindowHide()
        {
            PoopingClickWcEvent.Send();

            TutorialID.SetComplete();
        }

        protected override bool CanPerformNavigation( WindowID windowID )
        {
            // Needs both the cleaned flag and the toilet window, so the toilet cannot be opened
            // before the dropping is cleared.
            return cleanedDropping && windowID == WindowID.Toilet;
        }
    }
}
