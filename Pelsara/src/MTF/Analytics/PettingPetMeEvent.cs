/*
 * Reports tutorial step 8 of the petting level, the pet_me prompt, as a flag-type step with
 * completion sent as a truncated percentage.
 */
namespace Pelsara.MTF.Analytics
{
    public class PettingPetMeEvent : TutorialEvent
    {
        public PettingPetMeEvent(
            float stepCompletion=1.0f
        ) : base(
            8,
            Analytics.AnalyticsFTUEStepLevel.petting,
            Analytics.AnalyticsFTUEStepName.pet_me,
            (int) (stepCompletion * 100),
            UIType.flag
        ) {}

        public static void Send(
            float stepCompletion
        ) {
            PettingPetMeEvent pettingPetMeEvent = new PettingPetMeEvent(
                stepCompletion
            );
            pettingPetMeEvent.SendInternal();
        }

        /// <summary>
        /// Equivalent to Send(1.0f), which is stored as stepCompletion 100.
        /// </summary>
        public static void Send() { Send(1.0f); }
    }
}
