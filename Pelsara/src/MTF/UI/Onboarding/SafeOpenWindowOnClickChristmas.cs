/*
 * Extends the safe window-opening click: after the base navigation runs, the GoToChristmasTree2018
 * tutorial is marked complete if it is not already.
 */
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.Generic;

namespace Pelsara.MTF.UI.Onboarding
{
    public class SafeOpenWindowOnClickChristmas : SafeOpenWindowOnClick
    {
        protected override void PerformNavigation()
        {
            base.PerformNavigation();

            if (!TutorialID.GoToChristmasTree2018.IsComplete)
                TutorialID.GoToChristmasTree2018.SetComplete();
        }
    }
}
