/*
 * Reports tutorial step 7, the loading_end flag step in the welcome_to_tamatown level, which
 * follows the loading_start event at step 6.
 */
namespace Pelsara.MTF.Analytics
{
    public class WelcomeToTamatownLoadingEndEvent : TutorialEvent
    {
        public WelcomeToTamatownLoadingEndEvent(
            float stepCompletion=1.0f
        ) : base(
            7,
            Analytics.AnalyticsFTUEStepLevel.welcome_to_tamatown,
            Analytics.AnalyticsFTUEStepName.loading_end,
            (int) (stepCompletion * 100),
            UIType.flag
        ) {}

        public static void Send(
            float stepCompletion
        ) {
            WelcomeToTamatownLoadingEndEvent welcomeToTamatownLoadingEndEvent = new WelcomeToTamatownLoadingEndEvent(
                stepCompletion
            );
            welcomeToTamatownLoadingEndEvent.SendInternal();
        }

        /// <summary>
        /// The parameterless Send reports completion 100 by calling Send(1.0f).
        /// </summary>
        public static void Send() { Send(1.0f); }
    }
}
