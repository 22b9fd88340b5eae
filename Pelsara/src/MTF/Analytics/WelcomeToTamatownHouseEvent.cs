/*
 * Reports tutorial step 3, the house flag step in the welcome_to_tamatown level; completion is
 * sent as a truncated percentage.
 */
namespace Pelsara.MTF.Analytics
{
    public class WelcomeToTamatownHouseEvent : TutorialEvent
    {
        /// <summary>
        /// Steps 3 to 7 all belong to this level: house, knock, welcome_to_tamatown, loading_start
        /// and loading_end.
        /// </summary>
        public WelcomeToTamatownHouseEvent(
            float stepCompletion=1.0f
        ) : base(
            3,
            Analytics.AnalyticsFTUEStepLevel.welcome_to_tamatown,
            Analytics.AnalyticsFTUEStepName.house,
            (int) (stepCompletion * 100),
            UIType.flag
        ) {}

        public static void Send(
            float stepCompletion
        ) {
            WelcomeToTamatownHouseEvent welcomeToTamatownHouseEvent = new WelcomeToTamatownHouseEvent(
                stepCompletion
            );
            welcomeToTamatownHouseEvent.SendInternal();
        }

        public static void Send() { Send(1.0f); }
    }
}
