/*
 * Reports the accept_and_continue click in the terms_of_service level as tutorial step 2, with
 * completion sent as a truncated percentage.
 */
namespace Pelsara.MTF.Analytics
{
    public class TermsOfServiceAcceptAndContinueEvent : TutorialEvent
    {
        /// <summary>
        /// Three terms_of_service events use step 2, so DebugID, which is built from stepLevel and
        /// stepName, is what separates them.
        /// </summary>
        public TermsOfServiceAcceptAndContinueEvent(
            float stepCompletion=1.0f
        ) : base(
            2,
            Analytics.AnalyticsFTUEStepLevel.terms_of_service,
            Analytics.AnalyticsFTUEStepName.accept_and_continue,
            (int) (stepCompletion * 100),
            UIType.click
        ) {}

        public static void Send(
            float stepCompletion
        ) {
            TermsOfServiceAcceptAndContinueEvent termsOfServiceAcceptAndContinueEvent = new TermsOfServiceAcceptAndContinueEvent(
                stepCompletion
            );
            termsOfServiceAcceptAndContinueEvent.SendInternal();
        }

        public static void Send() { Send(1.0f); }
    }
}
