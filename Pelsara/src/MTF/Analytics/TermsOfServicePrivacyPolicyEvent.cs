/*
 * Reports the privacy_policy click inside the terms_of_service level as tutorial step 2;
 * AgeMenuPrivacyPolicyEvent sends the same stepName under the age_menu level.
 */
namespace Pelsara.MTF.Analytics
{
    public class TermsOfServicePrivacyPolicyEvent : TutorialEvent
    {
        public TermsOfServicePrivacyPolicyEvent(
            float stepCompletion=1.0f
        ) : base(
            2,
            Analytics.AnalyticsFTUEStepLevel.terms_of_service,
            Analytics.AnalyticsFTUEStepName.privacy_policy,
            (int) (stepCompletion * 100),
            UIType.click
        ) {}

        public static void Send(
            float stepCompletion
        ) {
            TermsOfServicePrivacyPolicyEvent termsOfServicePrivacyPolicyEvent = new TermsOfServicePrivacyPolicyEvent(
                stepCompletion
            );
            termsOfServicePrivacyPolicyEvent.SendInternal();
        }

        /// <summary>
        /// Send() fixes completion at 1.0f, which becomes 100.
        /// </summary>
        public static void Send() { Send(1.0f); }
    }
}
