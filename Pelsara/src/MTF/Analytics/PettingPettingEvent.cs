/*
 * Reports tutorial step 9, the petting click in the petting level; step 8 is the flag-type pet_me
 * event.
 */
namespace Pelsara.MTF.Analytics
{
    public class PettingPettingEvent : TutorialEvent
    {
        /// <summary>
        /// stepCompletion is multiplied by 100 and truncated, so 0.5f gives 50 and the default 1.0f
        /// gives 100.
        /// </summary>
        public PettingPettingEvent(
            float stepCompletion=1.0f
        ) : base(
            9,
            Analytics.AnalyticsFTUEStepLevel.petting,
            Analytics.AnalyticsFTUEStepName.petting,
            (int) (stepCompletion * 100),
            UIType.click
        ) {}

        public static void Send(
            float stepCompletion
        ) {
            PettingPettingEvent pettingPettingEvent = new PettingPettingEvent(
                stepCompletion
            );
            pettingPettingEvent.SendInternal();
        }

        public static void Send() { Send(1.0f); }
    }
}
