/*
 * Reports the age_menu confirm click as tutorial step 2; the completion fraction becomes a
 * truncated percentage and defaults to 1.0.
 */
namespace Pelsara.MTF.Analytics
{
    public class AgeMenuConfirmEvent : TutorialEvent
    {
        public AgeMenuConfirmEvent(
            float stepCompletion=1.0f
        ) : base(
            2,
            Analytics.AnalyticsFTUEStepLevel.age_menu,
            Analytics.AnalyticsFTUEStepName.confirm,
            (int) (stepCompletion * 100),
            UIType.click
        ) {}

        public static void Send(
            float stepCompletion
        ) {
            AgeMenuConfirmEvent ageMenuConfirmEvent = new AgeMenuConfirmEvent(
                stepCompletion
            );
            ageMenuConfirmEvent.SendInternal();
        }

        /// <summary>
        /// Shorthand for Send(1.0f), which stores stepCompletion 100.
        /// </summary>
        public static void Send() { Send(1.0f); }
    }
}
