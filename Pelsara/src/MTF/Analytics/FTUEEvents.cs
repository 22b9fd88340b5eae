/*
 * Declares one tutorial analytics event class per onboarding step; each fixes its id, level, step
 * name and UI type in the base constructor call, so callers only say how far through the step they
 * are. X.Send(fraction) and X.Send() both build a fresh instance and hand it to the inherited
 * SendInternal, so each call yields a separate event object and nothing is cached. The fraction
 * becomes a whole percentage before it reaches TutorialEvent. Ids restart at 1 per level except in
 * go_back_to_home, egg_opening and ftue_end, which run 73 to 79, so an id identifies a step only
 * together with its level.
 */
namespace Pelsara.MTF.Analytics
{
	#region GoBackToHomeTamatown2Event
	/// <summary>
	/// Step 73 of the go_back_to_home level, reported with the flag UI type; the next three classes
	/// continue that level with ids 74 to 76.
	/// </summary>
	public class GoBackToHomeTamatown2Event : TutorialEvent
	{
		/// <summary>
		/// stepCompletion is multiplied by 100 and truncated toward zero, not rounded: 1 gives 100,
		/// 0.5 gives 50 and 0.257 gives 25. Nothing here clamps the value, so 1.5 becomes 150 and
		/// -0.1 becomes -10.
		/// </summary>
		public GoBackToHomeTamatown2Event(float stepCompletion = 1f) : base(id: 73,
																			level: AnalyticsFTUEStepLevel.go_back_to_home,
																			step: AnalyticsFTUEStepName.tamatown_2,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		/// <summary>
		/// Builds a new event on every call, so calling it twice for the same step hands two
		/// separate events to SendInternal.
		/// </summary>
		public static void Send(float stepCompletion)
		{
			new GoBackToHomeTamatown2Event(stepCompletion).SendInternal();
		}

		/// <summary>
		/// Shorthand for a finished step: it forwards 1f, which the constructor turns into a
		/// completion of 100, the same value the constructor's own default gives.
		/// </summary>
		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region GoBackToHomeGoHomeEvent
	/// <summary>
	/// Id 74 in go_back_to_home, and the only click-typed step in that level; the other three are
	/// flags.
	/// </summary>
	public class GoBackToHomeGoHomeEvent : TutorialEvent
	{
		public GoBackToHomeGoHomeEvent(float stepCompletion = 1f) : base(id: 74,
																			level: AnalyticsFTUEStepLevel.go_back_to_home,
																			step: AnalyticsFTUEStepName.go_home,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		/// <summary>
		/// stepCompletion is a fraction, not a percentage: passing 50 here would report 5000, while
		/// 0.5 reports 50.
		/// </summary>
		public static void Send(float stepCompletion)
		{
			new GoBackToHomeGoHomeEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region GoBackToHomeLoadingStart3Event
	/// <summary>
	/// Id 75, a flag step that pairs with GoBackToHomeLoadingEnd3Event (id 76); the two share level
	/// and UI type and differ only in id and step name.
	/// </summary>
	public class GoBackToHomeLoadingStart3Event : TutorialEvent
	{
		public GoBackToHomeLoadingStart3Event(float stepCompletion = 1f) : base(id: 75,
																			level: AnalyticsFTUEStepLevel.go_back_to_home,
																			step: AnalyticsFTUEStepName.loading_start_3,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new GoBackToHomeLoadingStart3Event(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region GoBackToHomeLoadingEnd3Event
	/// <summary>
	/// Id 76 closes the go_back_to_home level; the next class switches to the egg_opening level but
	/// carries the numbering on to 77.
	/// </summary>
	public class GoBackToHomeLoadingEnd3Event : TutorialEvent
	{
		public GoBackToHomeLoadingEnd3Event(float stepCompletion = 1f) : base(id: 76,
																			level: AnalyticsFTUEStepLevel.go_back_to_home,
																			step: AnalyticsFTUEStepName.loading_end_3,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new GoBackToHomeLoadingEnd3Event(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region EggOpeningNewEggEvent
	/// <summary>
	/// Id 77, the first of two egg_opening steps, reported as a flag; the level changes from the
	/// previous class while the id keeps counting up.
	/// </summary>
	public class EggOpeningNewEggEvent : TutorialEvent
	{
		public EggOpeningNewEggEvent(float stepCompletion = 1f) : base(id: 77,
																			level: AnalyticsFTUEStepLevel.egg_opening,
																			step: AnalyticsFTUEStepName.new_egg,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new EggOpeningNewEggEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region EggOpeningTapEggEvent
	/// <summary>
	/// Id 78, the click-typed companion to id 77 in egg_opening.
	/// </summary>
	public class EggOpeningTapEggEvent : TutorialEvent
	{
		public EggOpeningTapEggEvent(float stepCompletion = 1f) : base(id: 78,
																			level: AnalyticsFTUEStepLevel.egg_opening,
																			step: AnalyticsFTUEStepName.tap_egg,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new EggOpeningTapEggEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region FtueEndFtueEndEvent
	/// <summary>
	/// Id 79 is the highest id in this file and the only step of the ftue_end level, whose step
	/// name is also ftue_end.
	/// </summary>
	public class FtueEndFtueEndEvent : TutorialEvent
	{
		public FtueEndFtueEndEvent(float stepCompletion = 1f) : base(id: 79,
																			level: AnalyticsFTUEStepLevel.ftue_end,
																			step: AnalyticsFTUEStepName.ftue_end,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new FtueEndFtueEndEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region CareerWelcomeEvent
	/// <summary>
	/// Career level step 1. From here each level restarts at id 1, so this event's id, step name
	/// and UI type equal those of ArcadeWelcomeEvent and the other welcome events, and only the
	/// level value tells them apart.
	/// </summary>
	public class CareerWelcomeEvent : TutorialEvent
	{
		public CareerWelcomeEvent(float stepCompletion = 1f) : base(id: 1,
																			level: AnalyticsFTUEStepLevel.career,
																			step: AnalyticsFTUEStepName.welcome,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new CareerWelcomeEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region CareerStudyEvent
	/// <summary>
	/// Career step 2, reported with the click UI type.
	/// </summary>
	public class CareerStudyEvent : TutorialEvent
	{
		public CareerStudyEvent(float stepCompletion = 1f) : base(id: 2,
																			level: AnalyticsFTUEStepLevel.career,
																			step: AnalyticsFTUEStepName.study,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new CareerStudyEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region CareerCloseEvent
	/// <summary>
	/// Career step 3, also click-typed; no other class here uses the step name close.
	/// </summary>
	public class CareerCloseEvent : TutorialEvent
	{
		public CareerCloseEvent(float stepCompletion = 1f) : base(id: 3,
																			level: AnalyticsFTUEStepLevel.career,
																			step: AnalyticsFTUEStepName.close,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new CareerCloseEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region CareerCompleteEvent
	/// <summary>
	/// Career step 4, the last career step in this file, and a flag like the welcome step.
	/// </summary>
	public class CareerCompleteEvent : TutorialEvent
	{
		public CareerCompleteEvent(float stepCompletion = 1f) : base(id: 4,
																			level: AnalyticsFTUEStepLevel.career,
																			step: AnalyticsFTUEStepName.complete,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new CareerCompleteEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region ArcadeWelcomeEvent
	/// <summary>
	/// The only arcade step in this file: id 1, step welcome, flag. It matches CareerWelcomeEvent
	/// in every base argument except the level.
	/// </summary>
	public class ArcadeWelcomeEvent : TutorialEvent
	{
		public ArcadeWelcomeEvent(float stepCompletion = 1f) : base(id: 1,
																			level: AnalyticsFTUEStepLevel.arcade,
																			step: AnalyticsFTUEStepName.welcome,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new ArcadeWelcomeEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region PlanetHopWelcomeEvent
	/// <summary>
	/// The single planet_hop step, built with the same id, step and UI type as the other welcome
	/// events.
	/// </summary>
	public class PlanetHopWelcomeEvent : TutorialEvent
	{
		public PlanetHopWelcomeEvent(float stepCompletion = 1f) : base(id: 1,
																			level: AnalyticsFTUEStepLevel.planet_hop,
																			step: AnalyticsFTUEStepName.welcome,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new PlanetHopWelcomeEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region BandPracticeWelcomeEvent
	/// <summary>
	/// The single band_practice step; sending it with 0.75 reports a completion of 75 under this
	/// level's welcome step.
	/// </summary>
	public class BandPracticeWelcomeEvent : TutorialEvent
	{
		public BandPracticeWelcomeEvent(float stepCompletion = 1f) : base(id: 1,
																			level: AnalyticsFTUEStepLevel.band_practice,
																			step: AnalyticsFTUEStepName.welcome,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new BandPracticeWelcomeEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region MatchThreeWelcomeEvent
	/// <summary>
	/// Opens the match_three level at id 1; the three click steps that follow take ids 2 to 4.
	/// </summary>
	public class MatchThreeWelcomeEvent : TutorialEvent
	{
		public MatchThreeWelcomeEvent(float stepCompletion = 1f) : base(id: 1,
																			level: AnalyticsFTUEStepLevel.match_three,
																			step: AnalyticsFTUEStepName.welcome,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new MatchThreeWelcomeEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region MatchThreeSwapBlocksEvent
	/// <summary>
	/// match_three step 2, click-typed.
	/// </summary>
	public class MatchThreeSwapBlocksEvent : TutorialEvent
	{
		public MatchThreeSwapBlocksEvent(float stepCompletion = 1f) : base(id: 2,
																			level: AnalyticsFTUEStepLevel.match_three,
																			step: AnalyticsFTUEStepName.swap_blocks,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new MatchThreeSwapBlocksEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region MatchThreeCombinationsEvent
	/// <summary>
	/// match_three step 3, click-typed; its step name combinations appears only here.
	/// </summary>
	public class MatchThreeCombinationsEvent : TutorialEvent
	{
		public MatchThreeCombinationsEvent(float stepCompletion = 1f) : base(id: 3,
																			level: AnalyticsFTUEStepLevel.match_three,
																			step: AnalyticsFTUEStepName.combinations,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new MatchThreeCombinationsEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region MatchThreeHelpEvent
	/// <summary>
	/// match_three step 4, the last of that level. Its step is help, which is separate from the
	/// dialog_help step in the hide_and_seek level.
	/// </summary>
	public class MatchThreeHelpEvent : TutorialEvent
	{
		public MatchThreeHelpEvent(float stepCompletion = 1f) : base(id: 4,
																			level: AnalyticsFTUEStepLevel.match_three,
																			step: AnalyticsFTUEStepName.help,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new MatchThreeHelpEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region HideAndSeekFlatSurfaceFoundEvent
	/// <summary>
	/// Starts the hide_and_seek level, the longest here with ids 1 to 14; unlike the welcome
	/// events, its first step is named flat_surface_found.
	/// </summary>
	public class HideAndSeekFlatSurfaceFoundEvent : TutorialEvent
	{
		public HideAndSeekFlatSurfaceFoundEvent(float stepCompletion = 1f) : base(id: 1,
																			level: AnalyticsFTUEStepLevel.hide_and_seek,
																			step: AnalyticsFTUEStepName.flat_surface_found,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new HideAndSeekFlatSurfaceFoundEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region HideAndSeekScaleTownEvent
	/// <summary>
	/// hide_and_seek step 2, the second flag step in a row before the level's first click step.
	/// </summary>
	public class HideAndSeekScaleTownEvent : TutorialEvent
	{
		public HideAndSeekScaleTownEvent(float stepCompletion = 1f) : base(id: 2,
																			level: AnalyticsFTUEStepLevel.hide_and_seek,
																			step: AnalyticsFTUEStepName.scale_town,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new HideAndSeekScaleTownEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region HideAndSeekPlaceTamatownEvent
	/// <summary>
	/// hide_and_seek step 3, the first click-typed step of that level.
	/// </summary>
	public class HideAndSeekPlaceTamatownEvent : TutorialEvent
	{
		public HideAndSeekPlaceTamatownEvent(float stepCompletion = 1f) : base(id: 3,
																			level: AnalyticsFTUEStepLevel.hide_and_seek,
																			step: AnalyticsFTUEStepName.place_tamatown,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new HideAndSeekPlaceTamatownEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region HideAndSeekMissionStartEvent
	/// <summary>
	/// Step 4, click-typed. Its step name mission_start differs only in ending from step 5's
	/// mission_started, so callers must pick the class by step order rather than by a
	/// similar-looking name.
	/// </summary>
	public class HideAndSeekMissionStartEvent : TutorialEvent
	{
		public HideAndSeekMissionStartEvent(float stepCompletion = 1f) : base(id: 4,
																			level: AnalyticsFTUEStepLevel.hide_and_seek,
																			step: AnalyticsFTUEStepName.mission_start,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new HideAndSeekMissionStartEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region HideAndSeekMissionStartedEvent
	/// <summary>
	/// Step 5, a flag that follows the click at step 4.
	/// </summary>
	public class HideAndSeekMissionStartedEvent : TutorialEvent
	{
		public HideAndSeekMissionStartedEvent(float stepCompletion = 1f) : base(id: 5,
																			level: AnalyticsFTUEStepLevel.hide_and_seek,
																			step: AnalyticsFTUEStepName.mission_started,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new HideAndSeekMissionStartedEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region HideAndSeekDialogFriendsEvent
	/// <summary>
	/// Step 6 begins a run of five click-typed dialog steps, ids 6 to 10.
	/// </summary>
	public class HideAndSeekDialogFriendsEvent : TutorialEvent
	{
		public HideAndSeekDialogFriendsEvent(float stepCompletion = 1f) : base(id: 6,
																			level: AnalyticsFTUEStepLevel.hide_and_seek,
																			step: AnalyticsFTUEStepName.dialog_friends,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new HideAndSeekDialogFriendsEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region HideAndSeekDialogReadyEvent
	/// <summary>
	/// Step 7 in that dialog run.
	/// </summary>
	public class HideAndSeekDialogReadyEvent : TutorialEvent
	{
		public HideAndSeekDialogReadyEvent(float stepCompletion = 1f) : base(id: 7,
																			level: AnalyticsFTUEStepLevel.hide_and_seek,
																			step: AnalyticsFTUEStepName.dialog_ready,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new HideAndSeekDialogReadyEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region HideAndSeekDialogWalkEvent
	/// <summary>
	/// Step 8, dialog_walk, click-typed.
	/// </summary>
	public class HideAndSeekDialogWalkEvent : TutorialEvent
	{
		public HideAndSeekDialogWalkEvent(float stepCompletion = 1f) : base(id: 8,
																			level: AnalyticsFTUEStepLevel.hide_and_seek,
																			step: AnalyticsFTUEStepName.dialog_walk,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new HideAndSeekDialogWalkEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region HideAndSeekDialogHelpEvent
	/// <summary>
	/// Step 9, dialog_help, click-typed.
	/// </summary>
	public class HideAndSeekDialogHelpEvent : TutorialEvent
	{
		public HideAndSeekDialogHelpEvent(float stepCompletion = 1f) : base(id: 9,
																			level: AnalyticsFTUEStepLevel.hide_and_seek,
																			step: AnalyticsFTUEStepName.dialog_help,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new HideAndSeekDialogHelpEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region HideAndSeekDialogTapEvent
	/// <summary>
	/// Step 10 closes the dialog run.
	/// </summary>
	public class HideAndSeekDialogTapEvent : TutorialEvent
	{
		public HideAndSeekDialogTapEvent(float stepCompletion = 1f) : base(id: 10,
																			level: AnalyticsFTUEStepLevel.hide_and_seek,
																			step: AnalyticsFTUEStepName.dialog_tap,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new HideAndSeekDialogTapEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region HideAndSeekFlagCharacterFoundEvent
	/// <summary>
	/// Step 11 is a flag whose step name is flag_character_found, while step 12 is the click-typed
	/// character_found; the two share a name suffix but not an id or UI type.
	/// </summary>
	public class HideAndSeekFlagCharacterFoundEvent : TutorialEvent
	{
		public HideAndSeekFlagCharacterFoundEvent(float stepCompletion = 1f) : base(id: 11,
																			level: AnalyticsFTUEStepLevel.hide_and_seek,
																			step: AnalyticsFTUEStepName.flag_character_found,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new HideAndSeekFlagCharacterFoundEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region HideAndSeekCharacterFoundEvent
	/// <summary>
	/// Step 12, click-typed.
	/// </summary>
	public class HideAndSeekCharacterFoundEvent : TutorialEvent
	{
		public HideAndSeekCharacterFoundEvent(float stepCompletion = 1f) : base(id: 12,
																			level: AnalyticsFTUEStepLevel.hide_and_seek,
																			step: AnalyticsFTUEStepName.character_found,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new HideAndSeekCharacterFoundEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region HideAndSeekDialogFoundEvent
	/// <summary>
	/// Step 13, the last click step before the completion flag.
	/// </summary>
	public class HideAndSeekDialogFoundEvent : TutorialEvent
	{
		public HideAndSeekDialogFoundEvent(float stepCompletion = 1f) : base(id: 13,
																			level: AnalyticsFTUEStepLevel.hide_and_seek,
																			step: AnalyticsFTUEStepName.dialog_found,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new HideAndSeekDialogFoundEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region HideAndSeekTutorialCompleteEvent
	/// <summary>
	/// Step 14 ends hide_and_seek with a flag; calling Send() with no argument reports 100.
	/// </summary>
	public class HideAndSeekTutorialCompleteEvent : TutorialEvent
	{
		public HideAndSeekTutorialCompleteEvent(float stepCompletion = 1f) : base(id: 14,
																			level: AnalyticsFTUEStepLevel.hide_and_seek,
																			step: AnalyticsFTUEStepName.tutorial_complete,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new HideAndSeekTutorialCompleteEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region Christmas2018TreeTutorialBeginEvent
	/// <summary>
	/// First of five steps in the christmas2018_tree level: a flag that pairs with the tutorial_end
	/// flag at id 5, with click steps at ids 2 to 4 between them.
	/// </summary>
	public class Christmas2018TreeTutorialBeginEvent : TutorialEvent
	{
		public Christmas2018TreeTutorialBeginEvent(float stepCompletion = 1f) : base(id: 1,
																			level: AnalyticsFTUEStepLevel.christmas2018_tree,
																			step: AnalyticsFTUEStepName.tutorial_begin,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new Christmas2018TreeTutorialBeginEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region Christmas2018TreeCheckItOutEvent
	/// <summary>
	/// Tree level step 2, click-typed.
	/// </summary>
	public class Christmas2018TreeCheckItOutEvent : TutorialEvent
	{
		public Christmas2018TreeCheckItOutEvent(float stepCompletion = 1f) : base(id: 2,
																			level: AnalyticsFTUEStepLevel.christmas2018_tree,
																			step: AnalyticsFTUEStepName.check_it_out,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new Christmas2018TreeCheckItOutEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region Christmas2018TreeLightItUpEvent
	/// <summary>
	/// Tree level step 3, click-typed.
	/// </summary>
	public class Christmas2018TreeLightItUpEvent : TutorialEvent
	{
		public Christmas2018TreeLightItUpEvent(float stepCompletion = 1f) : base(id: 3,
																			level: AnalyticsFTUEStepLevel.christmas2018_tree,
																			step: AnalyticsFTUEStepName.light_it_up,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new Christmas2018TreeLightItUpEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region Christmas2018TreeClickTreeEvent
	/// <summary>
	/// Tree level step 4, click-typed.
	/// </summary>
	public class Christmas2018TreeClickTreeEvent : TutorialEvent
	{
		public Christmas2018TreeClickTreeEvent(float stepCompletion = 1f) : base(id: 4,
																			level: AnalyticsFTUEStepLevel.christmas2018_tree,
																			step: AnalyticsFTUEStepName.click_tree,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.click)
		{}

		public static void Send(float stepCompletion)
		{
			new Christmas2018TreeClickTreeEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion

	#region Christmas2018TreeTutorialEndEvent
	/// <summary>
	/// Step 5 ends the tree level; as elsewhere, Send() and new Christmas2018TreeTutorialEndEvent()
	/// both carry a completion of 100.
	/// </summary>
	public class Christmas2018TreeTutorialEndEvent : TutorialEvent
	{
		public Christmas2018TreeTutorialEndEvent(float stepCompletion = 1f) : base(id: 5,
																			level: AnalyticsFTUEStepLevel.christmas2018_tree,
																			step: AnalyticsFTUEStepName.tutorial_end,
																			stepCompletion: (int)(stepCompletion * 100),
																			ui: TutorialEvent.UIType.flag)
		{}

		public static void Send(float stepCompletion)
		{
			new Christmas2018TreeTutorialEndEvent(stepCompletion).SendInternal();
		}

		public static void Send()
		{
			Send(1f);
		}
	}
	#endregion
}
