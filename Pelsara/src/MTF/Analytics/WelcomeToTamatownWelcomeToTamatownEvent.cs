/*
 * Reports tutorial step 5 in the welcome_to_tamatown level, whose stepName has the same text as
 * the level, welcome_to_tamatown.
 */
namespace Pelsara.MTF.Analytics
{
    public class WelcomeToTamatownWelcomeToTamatownEvent : TutorialEvent
    {
        /// <summary>
        /// Because the level and the name match, DebugID shows the same text twice after Name.
        /// </summary>
        public WelcomeToTamatownWelcomeToTamatownEvent(
            float stepCompletion=1.0f
        ) : base(
            5,
            Analytics.AnalyticsFTUEStepLevel.welcome_to_tamatown,
            Analytics.AnalyticsFTUEStepName.welcome_to_tamatown,
            (int) (stepCompletion * 100),
            UIType.flag
        ) {}

        public static void Send(
            float stepCompletion
        ) {
            WelcomeToTamatownWelcomeToTamatownEvent welcomeToTamatownWelcomeToTamatownEvent = new WelcomeToTamatownWelcomeToTamatownEvent(
                stepCompletion
            );
            welcomeToTamatownWelcomeToTamatownEvent.SendInternal();
        }

        /// <summary>
        /// Sends completion 100.
        /// </summary>
        public static void Send() { Send(1.0f); }
    }
}
