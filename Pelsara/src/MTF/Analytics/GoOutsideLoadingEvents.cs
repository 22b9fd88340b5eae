/*
 * Two FTUE tutorial events. Each passes its fixed step number, step level, step name and flag UI
 * type to TutorialEvent and is sent through SendInternal.
 */
namespace Pelsara.MTF.Analytics
{
	// The two loading steps of go_outside (53 and 54), between go_outside and buy_town_item's tamatown.

	public class GoOutsideLoadingStartEvent : TutorialEvent
	{
		/// <summary>
		/// The completion fraction becomes a truncated percentage: 0.5 gives 50, 0.999 gives 99,
		/// and the default of 1 gives 100.
		/// </summary>
		public GoOutsideLoadingStartEvent(float stepCompletion = 1f)
			: base(53, AnalyticsFTUEStepLevel.go_outside, AnalyticsFTUEStepName.loading_start, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new GoOutsideLoadingStartEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class GoOutsideLoadingEndEvent : TutorialEvent
	{
		public GoOutsideLoadingEndEvent(float stepCompletion = 1f)
			: base(54, AnalyticsFTUEStepLevel.go_outside, AnalyticsFTUEStepName.loading_end, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new GoOutsideLoadingEndEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}
}
