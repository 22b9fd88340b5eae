/*
 * Reports the terms_of_service click in the terms_of_service level as tutorial step 2, converting
 * the completion fraction to an integer percentage.
 */
namespace Pelsara.MTF.Analytics
{
    public class TermsOfServiceTermsOfServiceEvent : TutorialEvent
    {
        /// <summary>
        /// Because of truncation, 0.999f becomes 99, not 100.
        /// </summary>
        public TermsOfServiceTermsOfServiceEvent(
            float stepCompletion=1.0f
        ) : base(
            2,
            Analytics.AnalyticsFTUEStepLevel.terms_of_service,
            Analytics.AnalyticsFTUEStepName.terms_of_service,
            (int) (stepCompletion * 100),
            UIType.click
        ) {}

        public static void Send(
            float stepCompletion
        ) {
            TermsOfServiceTermsOfServiceEvent termsOfServiceTermsOfServiceEvent = new TermsOfServiceTermsOfServiceEvent(
                stepCompletion
            );
            termsOfServiceTermsOfServiceEvent.SendInternal();
        }

        /// <summary>
        /// The parameterless form sends completion 100 by calling Send(1.0f).
        /// </summary>
        public static void Send() { Send(1.0f); }
    }
}
