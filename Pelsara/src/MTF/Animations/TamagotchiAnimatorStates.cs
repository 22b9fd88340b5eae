/*
 * Names the animator states used by the Tamagotchi animations, each as a static read-only
 * TamagotchiAnimatorState wrapping the state's name string. Entries are ordered alphabetically by
 * their string and grouped by its leading segment, such as Adult_AR, Bathing, Eating, Pooping or
 * Sleeping, so a new entry belongs where its string sorts. Several strings here also appear in
 * TamagotchiAnimatorParameters, such as "Cheer" or "Telegraph_Hunger". Here they are wrapped as
 * states and there as parameters, and the two objects are separate.
 */
namespace Pelsara.MTF.Animations
{
	/// <summary>
	/// The class holds only fields. Every object in it is created once during type initialization,
	/// and the readonly fields cannot be pointed elsewhere afterwards.
	/// </summary>
	public static class TamagotchiAnimatorStates
	{
		/// <summary>
		/// The Adult_AR group runs down to AdultARTurnTo. Its field names keep AR in capitals and
		/// drop the underscores, so "Adult_AR_Celebrate" becomes AdultARCelebrate.
		/// </summary>
		public static readonly TamagotchiAnimatorState AdultARCelebrate = new TamagotchiAnimatorState("Adult_AR_Celebrate");
		/// <summary>
		/// The numbered variants keep an underscore before the digit in the string,
		/// "Adult_AR_Celebrate_1", while the field name simply ends in 1.
		/// </summary>
		public static readonly TamagotchiAnimatorState AdultARCelebrate1 = new TamagotchiAnimatorState("Adult_AR_Celebrate_1");
		public static readonly TamagotchiAnimatorState AdultARCelebrate2 = new TamagotchiAnimatorState("Adult_AR_Celebrate_2");
		public static readonly TamagotchiAnimatorState AdultARCelebrate3 = new TamagotchiAnimatorState("Adult_AR_Celebrate_3");
		public static readonly TamagotchiAnimatorState AdultARCheer = new TamagotchiAnimatorState("Adult_AR_Cheer");
		public static readonly TamagotchiAnimatorState AdultARCounting = new TamagotchiAnimatorState("Adult_AR_Counting");
		public static readonly TamagotchiAnimatorState AdultAREat = new TamagotchiAnimatorState("Adult_AR_Eat");
		public static readonly TamagotchiAnimatorState AdultARGreeting = new TamagotchiAnimatorState("Adult_AR_Greeting");
		public static readonly TamagotchiAnimatorState AdultARHideRun = new TamagotchiAnimatorState("Adult_AR_HideRun");
		public static readonly TamagotchiAnimatorState AdultARHideSeekCall = new TamagotchiAnimatorState("Adult_AR_HideSeekCall");
		public static readonly TamagotchiAnimatorState AdultARIdle = new TamagotchiAnimatorState("Adult_AR_Idle");
		public static readonly TamagotchiAnimatorState AdultARReactBad = new TamagotchiAnimatorState("Adult_AR_ReactBad");
		public static readonly TamagotchiAnimatorState AdultARReactGood = new TamagotchiAnimatorState("Adult_AR_ReactGood");
		public static readonly TamagotchiAnimatorState AdultARRejectFish = new TamagotchiAnimatorState("Adult_AR_RejectFish");
		public static readonly TamagotchiAnimatorState AdultARRun = new TamagotchiAnimatorState("Adult_AR_Run");
		public static readonly TamagotchiAnimatorState AdultARSadBored = new TamagotchiAnimatorState("Adult_AR_SadBored");
		public static readonly TamagotchiAnimatorState AdultARScramble = new TamagotchiAnimatorState("Adult_AR_Scramble");
		public static readonly TamagotchiAnimatorState AdultARSeekingIdle = new TamagotchiAnimatorState("Adult_AR_SeekingIdle");
		public static readonly TamagotchiAnimatorState AdultARShock = new TamagotchiAnimatorState("Adult_AR_Shock");
		public static readonly TamagotchiAnimatorState AdultARSorry = new TamagotchiAnimatorState("Adult_AR_Sorry");
		public static readonly TamagotchiAnimatorState AdultARTapOut = new TamagotchiAnimatorState("Adult_AR_TapOut");
		public static readonly TamagotchiAnimatorState AdultARTelegraphHungry = new TamagotchiAnimatorState("Adult_AR_TelegraphHungry");
		public static readonly TamagotchiAnimatorState AdultARThrowEnd = new TamagotchiAnimatorState("Adult_AR_ThrowEnd");
		public static readonly TamagotchiAnimatorState AdultARThrowLoop = new TamagotchiAnimatorState("Adult_AR_ThrowLoop");
		public static readonly TamagotchiAnimatorState AdultARTurnBack = new TamagotchiAnimatorState("Adult_AR_TurnBack");
		public static readonly TamagotchiAnimatorState AdultARTurnTo = new TamagotchiAnimatorState("Adult_AR_TurnTo");
		/// <summary>
		/// The L and R entries are two distinct states whose strings differ only in the last
		/// segment.
		/// </summary>
		public static readonly TamagotchiAnimatorState AdultMMCelebrateNewL = new TamagotchiAnimatorState("Adult_MM_CelebrateNew_L");
		public static readonly TamagotchiAnimatorState AdultMMCelebrateNewR = new TamagotchiAnimatorState("Adult_MM_CelebrateNew_R");
		public static readonly TamagotchiAnimatorState BasketballBummer = new TamagotchiAnimatorState("Basketball_Bummer");
		/// <summary>
		/// Unlike the Adult_AR numbered states, these strings put the digit straight after the
		/// word, as in "Basketball_Cheer1". The field name BasketballCheer1 hides this difference,
		/// so check the string before adding another entry.
		/// </summary>
		public static readonly TamagotchiAnimatorState BasketballCheer1 = new TamagotchiAnimatorState("Basketball_Cheer1");
		public static readonly TamagotchiAnimatorState BasketballCheer2 = new TamagotchiAnimatorState("Basketball_Cheer2");
		public static readonly TamagotchiAnimatorState BasketballCheer3 = new TamagotchiAnimatorState("Basketball_Cheer3");
		/// <summary>
		/// The Bathing states are listed alphabetically, so Ending and Finished come before Start.
		/// The listing order says nothing about the order in which the states play.
		/// </summary>
		public static readonly TamagotchiAnimatorState BathingEnding = new TamagotchiAnimatorState("Bathing_Ending");
		public static readonly TamagotchiAnimatorState BathingFinished = new TamagotchiAnimatorState("Bathing_Finished");
		public static readonly TamagotchiAnimatorState BathingIdle = new TamagotchiAnimatorState("Bathing_Idle");
		public static readonly TamagotchiAnimatorState BathingRinsing = new TamagotchiAnimatorState("Bathing_Rinsing");
		public static readonly TamagotchiAnimatorState BathingStandstill = new TamagotchiAnimatorState("Bathing_Standstill");
		public static readonly TamagotchiAnimatorState BathingStart = new TamagotchiAnimatorState("Bathing_Start");
		/// <summary>
		/// Same text as the Cheer trigger in TamagotchiAnimatorParameters. This object is a
		/// separate state wrapper, and changing one string does not change the other.
		/// </summary>
		public static readonly TamagotchiAnimatorState Cheer = new TamagotchiAnimatorState("Cheer");
		public static readonly TamagotchiAnimatorState CheerIdle = new TamagotchiAnimatorState("CheerIdle");
		public static readonly TamagotchiAnimatorState CheerShort = new TamagotchiAnimatorState("CheerShort");
		/// <summary>
		/// Two celebrate states, A and B, plus ClothingShopDefaultIdle; the ClothingShopCelebrate
		/// trigger in the parameters table has neither suffix.
		/// </summary>
		public static readonly TamagotchiAnimatorState ClothingShopCelebrateA = new TamagotchiAnimatorState("ClothingShop_Celebrate_A");
		public static readonly TamagotchiAnimatorState ClothingShopCelebrateB = new TamagotchiAnimatorState("ClothingShop_Celebrate_B");
		public static readonly TamagotchiAnimatorState ClothingShopDefaultIdle = new TamagotchiAnimatorState("ClothingShop_DefaultIdle");
		/// <summary>
		/// Eating states split into Dragging and Eating sub-groups by the second segment. Like and
		/// Neutral appear under both, while Reject and Urgency appear only under Dragging.
		/// </summary>
		public static readonly TamagotchiAnimatorState EatingDraggingLike = new TamagotchiAnimatorState("Eating_Dragging_Like");
		public static readonly TamagotchiAnimatorState EatingDraggingNeutral = new TamagotchiAnimatorState("Eating_Dragging_Neutral");
		public static readonly TamagotchiAnimatorState EatingDraggingReject = new TamagotchiAnimatorState("Eating_Dragging_Reject");
		public static readonly TamagotchiAnimatorState EatingDraggingUrgency = new TamagotchiAnimatorState("Eating_Dragging_Urgency");
		public static readonly TamagotchiAnimatorState EatingEatingLike = new TamagotchiAnimatorState("Eating_Eating_Like");
		public static readonly TamagotchiAnimatorState EatingEatingNeutral = new TamagotchiAnimatorState("Eating_Eating_Neutral");
		public static readonly TamagotchiAnimatorState EatingFinished = new TamagotchiAnimatorState("Eating_Finished");
		/// <summary>
		/// EatingNotHungry and EatingReject share their strings with a bool and a trigger in the
		/// parameters table.
		/// </summary>
		public static readonly TamagotchiAnimatorState EatingNotHungry = new TamagotchiAnimatorState("Eating_Not_Hungry");
		public static readonly TamagotchiAnimatorState EatingReject = new TamagotchiAnimatorState("Eating_Reject");
		public static readonly TamagotchiAnimatorState EatingStart = new TamagotchiAnimatorState("Eating_Start");
		public static readonly TamagotchiAnimatorState EatingTelegraphHunger = new TamagotchiAnimatorState("Eating_Telegraph_Hunger");
		public static readonly TamagotchiAnimatorState EatingTelegraphUrgency = new TamagotchiAnimatorState("Eating_Telegraph_Urgency");
		/// <summary>
		/// The only EggOpening state listed here.
		/// </summary>
		public static readonly TamagotchiAnimatorState EggOpeningStart = new TamagotchiAnimatorState("EggOpening_Start");
		/// <summary>
		/// The string is "Idle" with a capital I, unlike the lowercase "idle" tag in
		/// TamagotchiAnimatorTags. A case-sensitive comparison treats the two as different names.
		/// </summary>
		public static readonly TamagotchiAnimatorState Idle = new TamagotchiAnimatorState("Idle");
		public static readonly TamagotchiAnimatorState InteractionReject = new TamagotchiAnimatorState("Interaction_Reject");
		public static readonly TamagotchiAnimatorState InteractionRub = new TamagotchiAnimatorState("Interaction_Rub");
		public static readonly TamagotchiAnimatorState InteractionRubFinished = new TamagotchiAnimatorState("Interaction_RubFinished");
		public static readonly TamagotchiAnimatorState InteractionTap = new TamagotchiAnimatorState("Interaction_Tap");
		/// <summary>
		/// The Kuchipatchi, Lovelitchy and Memetchi groups each name a Find and a HideIdle state.
		/// Only Kuchipatchi has Hide and Celebrate, and only Lovelitchy has TreeExit.
		/// </summary>
		public static readonly TamagotchiAnimatorState KuchipatchiARCelebrate = new TamagotchiAnimatorState("Kuchipatchi_AR_Celebrate");
		public static readonly TamagotchiAnimatorState KuchipatchiARFind = new TamagotchiAnimatorState("Kuchipatchi_AR_Find");
		public static readonly TamagotchiAnimatorState KuchipatchiARHide = new TamagotchiAnimatorState("Kuchipatchi_AR_Hide");
		public static readonly TamagotchiAnimatorState KuchipatchiARHideIdle = new TamagotchiAnimatorState("Kuchipatchi_AR_HideIdle");
		/// <summary>
		/// LevelUp states are in alphabetical order, so Start follows Idle and Loop here.
		/// </summary>
		public static readonly TamagotchiAnimatorState LevelUpIdle = new TamagotchiAnimatorState("LevelUp_Idle");
		public static readonly TamagotchiAnimatorState LevelUpLoop = new TamagotchiAnimatorState("LevelUp_Loop");
		public static readonly TamagotchiAnimatorState LevelUpStart = new TamagotchiAnimatorState("LevelUp_Start");
		public static readonly TamagotchiAnimatorState LovelitchyARFind = new TamagotchiAnimatorState("Lovelitchy_AR_Find");
		public static readonly TamagotchiAnimatorState LovelitchyARHideIdle = new TamagotchiAnimatorState("Lovelitchy_AR_HideIdle");
		public static readonly TamagotchiAnimatorState LovelitchyARTreeExit = new TamagotchiAnimatorState("Lovelitchy_AR_TreeExit");
		public static readonly TamagotchiAnimatorState MemetchiARFind = new TamagotchiAnimatorState("Memetchi_AR_Find");
		public static readonly TamagotchiAnimatorState MemetchiARHideIdle = new TamagotchiAnimatorState("Memetchi_AR_HideIdle");
		/// <summary>
		/// PoopingProgress and the float parameter of the same name share the string
		/// "Pooping_Progress"; the state and the parameter are separate objects.
		/// </summary>
		public static readonly TamagotchiAnimatorState PoopingFinished = new TamagotchiAnimatorState("Pooping_Finished");
		public static readonly TamagotchiAnimatorState PoopingIdleFinished = new TamagotchiAnimatorState("Pooping_IdleFinished");
		public static readonly TamagotchiAnimatorState PoopingProgress = new TamagotchiAnimatorState("Pooping_Progress");
		public static readonly TamagotchiAnimatorState PoopingStart = new TamagotchiAnimatorState("Pooping_Start");
		/// <summary>
		/// Run and its four variants use the same suffixes as the Telegraph states at the end:
		/// Happiness, Hunger, Sleepiness and Urgency.
		/// </summary>
		public static readonly TamagotchiAnimatorState Run = new TamagotchiAnimatorState("Run");
		public static readonly TamagotchiAnimatorState RunHappiness = new TamagotchiAnimatorState("Run_Happiness");
		public static readonly TamagotchiAnimatorState RunHunger = new TamagotchiAnimatorState("Run_Hunger");
		public static readonly TamagotchiAnimatorState RunSleepiness = new TamagotchiAnimatorState("Run_Sleepiness");
		public static readonly TamagotchiAnimatorState RunUrgency = new TamagotchiAnimatorState("Run_Urgency");
		/// <summary>
		/// Sleeping is the largest group after the Adult_AR and Eating ones, with nine states.
		/// </summary>
		public static readonly TamagotchiAnimatorState SleepingGoToSleep = new TamagotchiAnimatorState("Sleeping_GoToSleep");
		public static readonly TamagotchiAnimatorState SleepingIdleAwake = new TamagotchiAnimatorState("Sleeping_Idle_Awake");
		public static readonly TamagotchiAnimatorState SleepingIdleSleepy = new TamagotchiAnimatorState("Sleeping_Idle_Sleepy");
		public static readonly TamagotchiAnimatorState SleepingReject = new TamagotchiAnimatorState("Sleeping_Reject");
		public static readonly TamagotchiAnimatorState SleepingSleep = new TamagotchiAnimatorState("Sleeping_Sleep");
		public static readonly TamagotchiAnimatorState SleepingTelegraphSleepinessSlumber = new TamagotchiAnimatorState("Sleeping_Telegraph_Sleepiness_Slumber");
		public static readonly TamagotchiAnimatorState SleepingTelegraphUrgency = new TamagotchiAnimatorState("Sleeping_Telegraph_Urgency");
		public static readonly TamagotchiAnimatorState SleepingWakeUp = new TamagotchiAnimatorState("Sleeping_WakeUp");
		/// <summary>
		/// The field joins the four segments of "Sleeping_WakeUp_Telegraph_Sleepiness" with the
		/// underscores removed.
		/// </summary>
		public static readonly TamagotchiAnimatorState SleepingWakeUpTelegraphSleepiness = new TamagotchiAnimatorState("Sleeping_WakeUp_Telegraph_Sleepiness");
		/// <summary>
		/// These four strings match the four Telegraph bool parameters letter for letter.
		/// </summary>
		public static readonly TamagotchiAnimatorState TelegraphHappiness = new TamagotchiAnimatorState("Telegraph_Happiness");
		public static readonly TamagotchiAnimatorState TelegraphHunger = new TamagotchiAnimatorState("Telegraph_Hunger");
		public static readonly TamagotchiAnimatorState TelegraphSleepiness = new TamagotchiAnimatorState("Telegraph_Sleepiness");
		/// <summary>
		/// Last entry; strings that sort after "Telegraph_Urgency" go below it.
		/// </summary>
		public static readonly TamagotchiAnimatorState TelegraphUrgency = new TamagotchiAnimatorState("Telegraph_Urgency");
	}
}
