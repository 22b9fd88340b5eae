/*
 * Reports tutorial step 1 of the age_menu level as a flag-type step, converting a completion
 * fraction into an integer percentage.
 */
namespace Pelsara.MTF.Analytics
{
    public class AgeMenuAgeMenuEvent : TutorialEvent
    {
        /// <summary>
        /// The cast truncates rather than rounds, so 0.755f gives 75; nothing clamps values above 1
        /// or below 0.
        /// </summary>
        public AgeMenuAgeMenuEvent(
            float stepCompletion=1.0f
        ) : base(
            1,
            Analytics.AnalyticsFTUEStepLevel.age_menu,
            Analytics.AnalyticsFTUEStepName.age_menu,
            (int) (stepCompletion * 100),
            UIType.flag
        ) {}

        public static void Send(
            float stepCompletion
        ) {
            AgeMenuAgeMenuEvent ageMenuAgeMenuEvent = new AgeMenuAgeMenuEvent(
                stepCompletion
            );
            ageMenuAgeMenuEvent.SendInternal();
        }

        public static void Send() { Send(1.0f); }
    }
}
