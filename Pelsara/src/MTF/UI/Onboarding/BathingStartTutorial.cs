/*
 * Sets up the bathing introduction. Urgency, Happiness, Sleepiness and Hunger go to 1 and Dirty
 * goes to 0, then after one second an analytics event is sent. A speech bubble appears and the
 * hand points at the bathing area's window-opening control. Only the Bathing window can be opened,
 * and hiding the window sends another analytics event without completing the tutorial.
 */
using System.Collections;
using Pelsara.Framework.UserInterface;
using Pelsara.Framework.UserInterface.Utilities;
using Pelsara.Localizations;
using Pelsara.MTF.Activities.Bathing;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public class BathingStartTutorial : TutorialBehaviour
    {
        /// <summary>
        /// Uses the same TutorialID.Bathing as BathingTutorial, and that class is the one that
        /// calls SetComplete.
        /// </summary>
        protected override TutorialID TutorialID => TutorialID.Bathing;

        protected override IEnumerator PlayEnumerator()
        {
            StatType.Urgency.SetValue(1f);
            StatType.Happiness.SetValue(1f);
            StatType.Sleepiness.SetValue(1f);
            StatType.Hunger.SetValue(1f);

            StatType.Dirty.SetValue(0f);

            // The one-second pause separates the stat changes from the speech bubble and the
            // pointer.
            yield return new WaitForSeconds(1f);

            BathingDirtyEvent.Send();

            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Show(LocalizationKeys.OnboardingBathingLetTakeBath, true);
            SingletonBehaviour<HandOverlay>.Instance.PointAt(SingletonBehaviour<BathingArea>.Instance.GetComponentInChildren<OpenWindowOnClick>());
        }

        protected override void OnWindowHide()
        {
            BathingGoBathEvent.Send();
        }

        protected override bool CanPerformNavigation(WindowID windowID)
        {
            return windowID == WindowID.Bathing;
        }

    }
}
