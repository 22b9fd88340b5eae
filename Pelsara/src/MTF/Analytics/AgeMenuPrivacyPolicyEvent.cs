/*
 * Reports the privacy_policy click within the age_menu level as tutorial step 2, sharing that
 * number with the confirm click, so only stepName separates the two.
 */
namespace Pelsara.MTF.Analytics
{
    public class AgeMenuPrivacyPolicyEvent : TutorialEvent
    {
        public AgeMenuPrivacyPolicyEvent(
            float stepCompletion=1.0f
        ) : base(
            2,
            Analytics.AnalyticsFTUEStepLevel.age_menu,
            Analytics.AnalyticsFTUEStepName.privacy_policy,
            (int) (stepCompletion * 100),
            UIType.click
        ) {}

        public static void Send(
            float stepCompletion
        ) {
            AgeMenuPrivacyPolicyEvent ageMenuPrivacyPolicyEvent = new AgeMenuPrivacyPolicyEvent(
                stepCompletion
            );
            ageMenuPrivacyPolicyEvent.SendInternal();
        }

        /// <summary>
        /// Sends full completion: 1.0f times 100 casts to 100.
        /// </summary>
        public static void Send() { Send(1.0f); }
    }
}
