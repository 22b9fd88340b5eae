/*
 * Reports tutorial step 6, loading_start, in the welcome_to_tamatown level as a flag step; step 7
 * is loading_end.
 */
namespace Pelsara.MTF.Analytics
{
    public class WelcomeToTamatownLoadingStartEvent : TutorialEvent
    {
        /// <summary>
        /// Because of truncation, 0.349f gives 34, not 35; stepCompletion is a fraction here but an
        /// int percentage once it reaches TutorialEvent.
        /// </summary>
        public WelcomeToTamatownLoadingStartEvent(
            float stepCompletion=1.0f
        ) : base(
            6,
            Analytics.AnalyticsFTUEStepLevel.welcome_to_tamatown,
            Analytics.AnalyticsFTUEStepName.loading_start,
            (int) (stepCompletion * 100),
            UIType.flag
        ) {}

        public static void Send(
            float stepCompletion
        ) {
            WelcomeToTamatownLoadingStartEvent welcomeToTamatownLoadingStartEvent = new WelcomeToTamatownLoadingStartEvent(
                stepCompletion
            );
            welcomeToTamatownLoadingStartEvent.SendInternal();
        }

        public static void Send() { Send(1.0f); }
    }
}
