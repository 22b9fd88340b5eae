/*
 * Shows one big-smile speech dialog about house customisation, waits for a tap, hides it and marks
 * the tutorial complete; it permits no navigation at all.
 */
using System.Collections;
using Pelsara.Localizations;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using UnityEngine;
using Pelsara.Framework.UserInterface;

namespace Pelsara.MTF.UI.Onboarding
{
    public class HouseItemTutorial : TutorialBehaviour
    {
        protected override TutorialID TutorialID
        {
            get { return TutorialID.HouseItem; }
        }

        protected override IEnumerator PlayEnumerator()
        {
            SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(LocalizationKeys.OnboardingHouseCustomization, SpeechDialogLocation.Bottom, SpeechDialogImage.BigSmile);
            yield return SingletonBehaviour<SpeechDialogOverlay>.Instance.WaitForTap();
            SingletonBehaviour<SpeechDialogOverlay>.Instance.Hide();
            TutorialID.SetComplete();
        }
        
        protected override bool CanPerformNavigation(WindowID windowID)
        {
            // Every window ID is refused, including the main room.
            return false;
        }
    }
}
