/*
 * Reports tutorial step 1 of the terms_of_service level, the terms_menu flag step; the other
 * events in this level are step-2 clicks.
 */
namespace Pelsara.MTF.Analytics
{
    public class TermsOfServiceTermsMenuEvent : TutorialEvent
    {
        /// <summary>
        /// A fraction of 0.25f becomes 25 after it is multiplied by 100 and truncated.
        /// </summary>
        public TermsOfServiceTermsMenuEvent(
            float stepCompletion=1.0f
        ) : base(
            1,
            Analytics.AnalyticsFTUEStepLevel.terms_of_service,
            Analytics.AnalyticsFTUEStepName.terms_menu,
            (int) (stepCompletion * 100),
            UIType.flag
        ) {}

        public static void Send(
            float stepCompletion
        ) {
            TermsOfServiceTermsMenuEvent termsOfServiceTermsMenuEvent = new TermsOfServiceTermsMenuEvent(
                stepCompletion
            );
            termsOfServiceTermsMenuEvent.SendInternal();
        }

        public static void Send() { Send(1.0f); }
    }
}
