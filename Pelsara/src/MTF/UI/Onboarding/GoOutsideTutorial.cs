/*
 * Fills all of the active character's stats, then after a two-second pause shows a tap-through
 * speech bubble and a second bubble. It then reveals the town button and points the hand at it.
 * Loading start and finish analytics are hooked once for the trip, and town is the only permitted
 * navigation target. Hiding the window sends the go-outside event and marks the tutorial complete.
 */
using System.Collections;
using Pelsara.Framework.Enums;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.MainButtons;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class GoOutsideTutorial : TutorialBehaviour
    {
        protected override TutorialID TutorialID
        {
            get { return TutorialID.GoOutside; }
        }

        protected override IEnumerator PlayEnumerator()
        {
            Singleton<ActiveTamagotchi>.Instance.Stats.FillAll();

            yield return new WaitForSeconds(2f);
            
            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Show(LocalizationKeys.OnboardingGoOutsideFeelGreat, true);
            yield return SingletonBehaviour<SpeechBubbleOverlay>.Instance.WaitForTap();
        
            GoOutsideLetsGoOutsideEvent.Send();
            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Show(LocalizationKeys.OnboardingGoOutsideLetGo, true);
            // The second bubble is not waited on; after one second the town button appears while
            // the bubble is still showing.
            yield return new WaitForSeconds(1);

            SingletonBehaviour<MainButtonsWindow>.Instance.ShowTamatownButton();
            SingletonBehaviour<HandOverlay>.Instance.PointAt(SingletonBehaviour<MainButtonsWindow>.Instance.GetTamatownButtonTransform(),
                HandAnimation.Click, 180, 100);

            Events.Core.Loading.OnLoadingStarted.SubscribeOnce(GoOutsideLoadingStartEvent.Send);
            Events.Core.Loading.OnLoadingFinished.SubscribeOnce(GoOutsideLoadingEndEvent.Send);
        }

        protected override bool CanPerformNavigation(WindowID windowID)
        {
            return windowID == WindowID.NavigationWindowIDs.Tamatown;
        }

        protected override void OnWindowHide()
        {
            GoOutsideGoOutsideEvent.Send();
            TutorialID.SetComplete();
        }
    }
}
