/*
 * Reports tutorial step 4, the knock click in the welcome_to_tamatown level, which follows the
 * house flag at step 3.
 */
namespace Pelsara.MTF.Analytics
{
    public class WelcomeToTamatownKnockEvent : TutorialEvent
    {
        /// <summary>
        /// A completion of 0.6f becomes 60; values are not clamped, so 1.5f gives 150.
        /// </summary>
        public WelcomeToTamatownKnockEvent(
            float stepCompletion=1.0f
        ) : base(
            4,
            Analytics.AnalyticsFTUEStepLevel.welcome_to_tamatown,
            Analytics.AnalyticsFTUEStepName.knock,
            (int) (stepCompletion * 100),
            UIType.click
        ) {}

        public static void Send(
            float stepCompletion
        ) {
            WelcomeToTamatownKnockEvent welcomeToTamatownKnockEvent = new WelcomeToTamatownKnockEvent(
                stepCompletion
            );
            welcomeToTamatownKnockEvent.SendInternal();
        }

        public static void Send() { Send(1.0f); }
    }
}
