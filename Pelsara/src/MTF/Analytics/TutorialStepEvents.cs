/*
 * Defines one small event class per tutorial step, each binding a fixed step number, step level,
 * step name and UI type to the TutorialEvent base constructor. Callers report a step through the
 * static Send methods, which build a throwaway event and hand it to SendInternal on the base
 * class. The only value a caller supplies is how far the step has got, as a fraction that each
 * constructor turns into a whole percent. No class keeps state between calls, so the events can be
 * sent in any order and as often as the tutorial code calls them.
 */
namespace Pelsara.MTF.Analytics
{
	// The steps of the first-time tutorial between petting and going back home, in the form of
	// PettingPetMeEvent. Step numbers follow the order of AnalyticsFTUEStepName; from tamatown on they
	// are two further on, after the two loading steps of go_outside (tamatown_2 is 73). Steps the
	// player taps through are clicks, the others flags.

	public class PettingHungryEvent : TutorialEvent
	{
		/// <summary>
		/// The fraction becomes a percent by multiplying by 100 and casting to int, which cuts
		/// toward zero instead of rounding: 0.5f gives 50, 0.25f gives 25 and 0.999f gives 99.9,
		/// which is cut to 99. Nothing clamps the value, so a fraction of 1.5f would pass 150 to
		/// the base.
		/// </summary>
		public PettingHungryEvent(float stepCompletion = 1f)
			: base(10, AnalyticsFTUEStepLevel.petting, AnalyticsFTUEStepName.hungry, (int)(stepCompletion * 100), UIType.flag) {}

		/// <summary>
		/// Each call builds a new event and sends it at once through the base class. Nothing is
		/// kept or checked for repeats, so calling this twice for the same step reports that step
		/// twice.
		/// </summary>
		public static void Send(float stepCompletion) { new PettingHungryEvent(stepCompletion).SendInternal(); }

		/// <summary>
		/// With no argument the step counts as complete: 1f becomes 100, the same value the
		/// constructor's default gives.
		/// </summary>
		public static void Send() { Send(1f); }
	}

	public class BuyFoodGoKitchenEvent : TutorialEvent
	{
		/// <summary>
		/// From step 10 on, the numbers climb by one per class within a level. Here buy_food takes
		/// steps 11 to 17, starting with going to the kitchen. The number is a hand-written literal
		/// and is not read from the enum, so a step added or moved in AnalyticsFTUEStepName needs
		/// its number changed here as well.
		/// </summary>
		public BuyFoodGoKitchenEvent(float stepCompletion = 1f)
			: base(11, AnalyticsFTUEStepLevel.buy_food, AnalyticsFTUEStepName.go_kitchen, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new BuyFoodGoKitchenEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BuyFoodKitchenEvent : TutorialEvent
	{
		/// <summary>
		/// The level argument groups the steps of one part of the tutorial. Each class passes the
		/// same level as its neighbours in the group and a step name of its own.
		/// </summary>
		public BuyFoodKitchenEvent(float stepCompletion = 1f)
			: base(12, AnalyticsFTUEStepLevel.buy_food, AnalyticsFTUEStepName.kitchen, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new BuyFoodKitchenEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BuyFoodClickPlateEvent : TutorialEvent
	{
		/// <summary>
		/// Up to step 30, even numbers are flags and odd numbers are clicks: 12 kitchen is a flag,
		/// 13 click_plate a click.
		/// </summary>
		public BuyFoodClickPlateEvent(float stepCompletion = 1f)
			: base(13, AnalyticsFTUEStepLevel.buy_food, AnalyticsFTUEStepName.click_plate, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new BuyFoodClickPlateEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BuyFoodShopEvent : TutorialEvent
	{
		/// <summary>
		/// Reaching the shop is shown to the player, not tapped, so this step is a flag.
		/// </summary>
		public BuyFoodShopEvent(float stepCompletion = 1f)
			: base(14, AnalyticsFTUEStepLevel.buy_food, AnalyticsFTUEStepName.shop, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new BuyFoodShopEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BuyFoodBuyAppleEvent : TutorialEvent
	{
		/// <summary>
		/// The apple purchase is a tap. Passing a fraction, for example Send(0.5f), reports the
		/// step as 50 percent done instead of finished.
		/// </summary>
		public BuyFoodBuyAppleEvent(float stepCompletion = 1f)
			: base(15, AnalyticsFTUEStepLevel.buy_food, AnalyticsFTUEStepName.buy_apple, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new BuyFoodBuyAppleEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BuyFoodShoppingDoneEvent : TutorialEvent
	{
		/// <summary>
		/// shopping_done is step 16, the last flag of buy_food before the click that leaves the
		/// shop.
		/// </summary>
		public BuyFoodShoppingDoneEvent(float stepCompletion = 1f)
			: base(16, AnalyticsFTUEStepLevel.buy_food, AnalyticsFTUEStepName.shopping_done, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new BuyFoodShoppingDoneEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BuyFoodExitShopEvent : TutorialEvent
	{
		/// <summary>
		/// Step 17 closes buy_food. The next level, eating, goes on at 18 with no gap.
		/// </summary>
		public BuyFoodExitShopEvent(float stepCompletion = 1f)
			: base(17, AnalyticsFTUEStepLevel.buy_food, AnalyticsFTUEStepName.exit_shop, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new BuyFoodExitShopEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class EatingKitchen2Event : TutorialEvent
	{
		/// <summary>
		/// eating spans steps 18 to 20. Its first step uses the name kitchen_2 because kitchen is
		/// already taken by step 12.
		/// </summary>
		public EatingKitchen2Event(float stepCompletion = 1f)
			: base(18, AnalyticsFTUEStepLevel.eating, AnalyticsFTUEStepName.kitchen_2, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new EatingKitchen2Event(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class EatingGiveFoodEvent : TutorialEvent
	{
		/// <summary>
		/// The click that feeds the pet is step 19, between the two eating flags.
		/// </summary>
		public EatingGiveFoodEvent(float stepCompletion = 1f)
			: base(19, AnalyticsFTUEStepLevel.eating, AnalyticsFTUEStepName.give_food, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new EatingGiveFoodEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class EatingUrgencyEvent : TutorialEvent
	{
		/// <summary>
		/// The eating level ends on this flag. The next number, 21, opens clean_up_poo.
		/// </summary>
		public EatingUrgencyEvent(float stepCompletion = 1f)
			: base(20, AnalyticsFTUEStepLevel.eating, AnalyticsFTUEStepName.urgency, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new EatingUrgencyEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class CleanUpPooGoBathroomEvent : TutorialEvent
	{
		/// <summary>
		/// clean_up_poo covers steps 21 to 24, starting with the click that leads to the bathroom.
		/// </summary>
		public CleanUpPooGoBathroomEvent(float stepCompletion = 1f)
			: base(21, AnalyticsFTUEStepLevel.clean_up_poo, AnalyticsFTUEStepName.go_bathroom, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new CleanUpPooGoBathroomEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class CleanUpPooBathroomEvent : TutorialEvent
	{
		/// <summary>
		/// Step 22 is the flag for arriving in the bathroom. It keeps the even-flag rule of the
		/// earlier levels.
		/// </summary>
		public CleanUpPooBathroomEvent(float stepCompletion = 1f)
			: base(22, AnalyticsFTUEStepLevel.clean_up_poo, AnalyticsFTUEStepName.bathroom, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new CleanUpPooBathroomEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class CleanUpPooCollectPooEvent : TutorialEvent
	{
		/// <summary>
		/// Collecting the poo is a click, step 23.
		/// </summary>
		public CleanUpPooCollectPooEvent(float stepCompletion = 1f)
			: base(23, AnalyticsFTUEStepLevel.clean_up_poo, AnalyticsFTUEStepName.collect_poo, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new CleanUpPooCollectPooEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class CleanUpPooUrgency2Event : TutorialEvent
	{
		/// <summary>
		/// urgency_2 is a name of its own, apart from step 20's urgency, so the two urgency flags
		/// stay apart in the data.
		/// </summary>
		public CleanUpPooUrgency2Event(float stepCompletion = 1f)
			: base(24, AnalyticsFTUEStepLevel.clean_up_poo, AnalyticsFTUEStepName.urgency_2, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new CleanUpPooUrgency2Event(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class PoopingClickWcEvent : TutorialEvent
	{
		/// <summary>
		/// pooping takes steps 25 to 27 and opens with a click on the toilet.
		/// </summary>
		public PoopingClickWcEvent(float stepCompletion = 1f)
			: base(25, AnalyticsFTUEStepLevel.pooping, AnalyticsFTUEStepName.click_wc, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new PoopingClickWcEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class PoopingSitWcEvent : TutorialEvent
	{
		/// <summary>
		/// Sitting on the toilet is step 26, a flag.
		/// </summary>
		public PoopingSitWcEvent(float stepCompletion = 1f)
			: base(26, AnalyticsFTUEStepLevel.pooping, AnalyticsFTUEStepName.sit_wc, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new PoopingSitWcEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class PoopingTapWcEvent : TutorialEvent
	{
		/// <summary>
		/// tap_wc is step 27, the last step of pooping, and a click.
		/// </summary>
		public PoopingTapWcEvent(float stepCompletion = 1f)
			: base(27, AnalyticsFTUEStepLevel.pooping, AnalyticsFTUEStepName.tap_wc, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new PoopingTapWcEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BathingDirtyEvent : TutorialEvent
	{
		/// <summary>
		/// bathing runs from 28 to 34, the longest level before level_up. Step 28 is a flag, in
		/// line with the even-flag rule.
		/// </summary>
		public BathingDirtyEvent(float stepCompletion = 1f)
			: base(28, AnalyticsFTUEStepLevel.bathing, AnalyticsFTUEStepName.dirty, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new BathingDirtyEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BathingGoBathEvent : TutorialEvent
	{
		/// <summary>
		/// The click that leads to the bath is step 29.
		/// </summary>
		public BathingGoBathEvent(float stepCompletion = 1f)
			: base(29, AnalyticsFTUEStepLevel.bathing, AnalyticsFTUEStepName.go_bath, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new BathingGoBathEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BathingBathEvent : TutorialEvent
	{
		/// <summary>
		/// Step 30 is the last step where an even number marks a flag.
		/// </summary>
		public BathingBathEvent(float stepCompletion = 1f)
			: base(30, AnalyticsFTUEStepLevel.bathing, AnalyticsFTUEStepName.bath, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new BathingBathEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BathingGrabSoapEvent : TutorialEvent
	{
		/// <summary>
		/// grab_soap (31) and rub_face (32) are both clicks. This is the one place where the
		/// flag/click order breaks, and from step 33 on odd numbers are flags.
		/// </summary>
		public BathingGrabSoapEvent(float stepCompletion = 1f)
			: base(31, AnalyticsFTUEStepLevel.bathing, AnalyticsFTUEStepName.grab_soap, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new BathingGrabSoapEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BathingRubFaceEvent : TutorialEvent
	{
		/// <summary>
		/// rub_face is the second click in a row, step 32.
		/// </summary>
		public BathingRubFaceEvent(float stepCompletion = 1f)
			: base(32, AnalyticsFTUEStepLevel.bathing, AnalyticsFTUEStepName.rub_face, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new BathingRubFaceEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BathingShowerEvent : TutorialEvent
	{
		/// <summary>
		/// shower is step 33, a flag under the odd-number rule that holds from here on.
		/// </summary>
		public BathingShowerEvent(float stepCompletion = 1f)
			: base(33, AnalyticsFTUEStepLevel.bathing, AnalyticsFTUEStepName.shower, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new BathingShowerEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BathingUseShowerEvent : TutorialEvent
	{
		/// <summary>
		/// use_shower is step 34, the last bathing step. The next class jumps to 43.
		/// </summary>
		public BathingUseShowerEvent(float stepCompletion = 1f)
			: base(34, AnalyticsFTUEStepLevel.bathing, AnalyticsFTUEStepName.use_shower, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new BathingUseShowerEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class LevelUpLevelUpEvent : TutorialEvent
	{
		/// <summary>
		/// The numbers jump from 34 to 43 here. The step name level_up is the same as its level
		/// name.
		/// </summary>
		public LevelUpLevelUpEvent(float stepCompletion = 1f)
			: base(43, AnalyticsFTUEStepLevel.level_up, AnalyticsFTUEStepName.level_up, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new LevelUpLevelUpEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class LevelUpLevelContinueEvent : TutorialEvent
	{
		/// <summary>
		/// Each reward in level_up is a flag followed by a continue click: 43/44 for the level
		/// itself, then coins at 45/46, food at 47/48 and the item at 49/50.
		/// </summary>
		public LevelUpLevelContinueEvent(float stepCompletion = 1f)
			: base(44, AnalyticsFTUEStepLevel.level_up, AnalyticsFTUEStepName.level_continue, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new LevelUpLevelContinueEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class LevelUpCoinsRewardEvent : TutorialEvent
	{
		/// <summary>
		/// The coins reward flag is step 45, paired with coins_continue at 46.
		/// </summary>
		public LevelUpCoinsRewardEvent(float stepCompletion = 1f)
			: base(45, AnalyticsFTUEStepLevel.level_up, AnalyticsFTUEStepName.coins_reward, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new LevelUpCoinsRewardEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class LevelUpCoinsContinueEvent : TutorialEvent
	{
		public LevelUpCoinsContinueEvent(float stepCompletion = 1f)
			: base(46, AnalyticsFTUEStepLevel.level_up, AnalyticsFTUEStepName.coins_continue, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new LevelUpCoinsContinueEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class LevelUpFoodRewardEvent : TutorialEvent
	{
		/// <summary>
		/// The food reward flag is step 47.
		/// </summary>
		public LevelUpFoodRewardEvent(float stepCompletion = 1f)
			: base(47, AnalyticsFTUEStepLevel.level_up, AnalyticsFTUEStepName.food_reward, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new LevelUpFoodRewardEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class LevelUpFoodContinueEvent : TutorialEvent
	{
		public LevelUpFoodContinueEvent(float stepCompletion = 1f)
			: base(48, AnalyticsFTUEStepLevel.level_up, AnalyticsFTUEStepName.food_continue, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new LevelUpFoodContinueEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class LevelUpItemRewardEvent : TutorialEvent
	{
		/// <summary>
		/// The item reward flag is step 49. Its continue click, step 50, ends level_up.
		/// </summary>
		public LevelUpItemRewardEvent(float stepCompletion = 1f)
			: base(49, AnalyticsFTUEStepLevel.level_up, AnalyticsFTUEStepName.item_reward, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new LevelUpItemRewardEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class LevelUpItemContinueEvent : TutorialEvent
	{
		public LevelUpItemContinueEvent(float stepCompletion = 1f)
			: base(50, AnalyticsFTUEStepLevel.level_up, AnalyticsFTUEStepName.item_continue, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new LevelUpItemContinueEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class GoOutsideLetsGoOutsideEvent : TutorialEvent
	{
		/// <summary>
		/// go_outside opens at 51 with a flag and runs right on from level_up at 50.
		/// </summary>
		public GoOutsideLetsGoOutsideEvent(float stepCompletion = 1f)
			: base(51, AnalyticsFTUEStepLevel.go_outside, AnalyticsFTUEStepName.lets_go_outside, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new GoOutsideLetsGoOutsideEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class GoOutsideGoOutsideEvent : TutorialEvent
	{
		/// <summary>
		/// Step 52 is the click that goes outside. Its step name is the same as its level name.
		/// </summary>
		public GoOutsideGoOutsideEvent(float stepCompletion = 1f)
			: base(52, AnalyticsFTUEStepLevel.go_outside, AnalyticsFTUEStepName.go_outside, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new GoOutsideGoOutsideEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BuyTownItemTamatownEvent : TutorialEvent
	{
		/// <summary>
		/// tamatown is step 55. buy_town_item then runs from 55 to 62, keeping the odd-flag,
		/// even-click order.
		/// </summary>
		public BuyTownItemTamatownEvent(float stepCompletion = 1f)
			: base(55, AnalyticsFTUEStepLevel.buy_town_item, AnalyticsFTUEStepName.tamatown, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new BuyTownItemTamatownEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BuyTownItemSwipTamatownEvent : TutorialEvent
	{
		/// <summary>
		/// swip_tamatown is the swipe on the town, sent as a click (56). The name is spelled as the
		/// enum member is.
		/// </summary>
		public BuyTownItemSwipTamatownEvent(float stepCompletion = 1f)
			: base(56, AnalyticsFTUEStepLevel.buy_town_item, AnalyticsFTUEStepName.swip_tamatown, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new BuyTownItemSwipTamatownEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BuyTownItemEmptyFieldEvent : TutorialEvent
	{
		/// <summary>
		/// The flag for the empty field is step 57.
		/// </summary>
		public BuyTownItemEmptyFieldEvent(float stepCompletion = 1f)
			: base(57, AnalyticsFTUEStepLevel.buy_town_item, AnalyticsFTUEStepName.empty_field, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new BuyTownItemEmptyFieldEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BuyTownItemGoItemShopEvent : TutorialEvent
	{
		/// <summary>
		/// The click that goes to the item shop is step 58.
		/// </summary>
		public BuyTownItemGoItemShopEvent(float stepCompletion = 1f)
			: base(58, AnalyticsFTUEStepLevel.buy_town_item, AnalyticsFTUEStepName.go_item_shop, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new BuyTownItemGoItemShopEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BuyTownItemItemShopEvent : TutorialEvent
	{
		/// <summary>
		/// Step 59 is the flag for arriving in the item shop.
		/// </summary>
		public BuyTownItemItemShopEvent(float stepCompletion = 1f)
			: base(59, AnalyticsFTUEStepLevel.buy_town_item, AnalyticsFTUEStepName.item_shop, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new BuyTownItemItemShopEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BuyTownItemBuyFootbalFieldEvent : TutorialEvent
	{
		/// <summary>
		/// The member is spelled buy_footbal_field in the enum, and this class name follows that
		/// spelling.
		/// </summary>
		public BuyTownItemBuyFootbalFieldEvent(float stepCompletion = 1f)
			: base(60, AnalyticsFTUEStepLevel.buy_town_item, AnalyticsFTUEStepName.buy_footbal_field, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new BuyTownItemBuyFootbalFieldEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BuyTownItemItemBoughtEvent : TutorialEvent
	{
		/// <summary>
		/// item_bought is step 61, the flag shown once the purchase is done.
		/// </summary>
		public BuyTownItemItemBoughtEvent(float stepCompletion = 1f)
			: base(61, AnalyticsFTUEStepLevel.buy_town_item, AnalyticsFTUEStepName.item_bought, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new BuyTownItemItemBoughtEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class BuyTownItemExitItemShopEvent : TutorialEvent
	{
		/// <summary>
		/// Leaving the item shop is step 62, the last step of buy_town_item. The next class jumps
		/// to 69.
		/// </summary>
		public BuyTownItemExitItemShopEvent(float stepCompletion = 1f)
			: base(62, AnalyticsFTUEStepLevel.buy_town_item, AnalyticsFTUEStepName.exit_item_shop, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new BuyTownItemExitItemShopEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class PhotoCollectionPhotoRewardEvent : TutorialEvent
	{
		/// <summary>
		/// photo_collection covers steps 69 to 72, again as flag and click pairs.
		/// </summary>
		public PhotoCollectionPhotoRewardEvent(float stepCompletion = 1f)
			: base(69, AnalyticsFTUEStepLevel.photo_collection, AnalyticsFTUEStepName.photo_reward, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new PhotoCollectionPhotoRewardEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class PhotoCollectionPhotoRewardContinueEvent : TutorialEvent
	{
		/// <summary>
		/// The continue click after the photo reward is step 70.
		/// </summary>
		public PhotoCollectionPhotoRewardContinueEvent(float stepCompletion = 1f)
			: base(70, AnalyticsFTUEStepLevel.photo_collection, AnalyticsFTUEStepName.photo_reward_continue, (int)(stepCompletion * 100), UIType.click) {}

		public static void Send(float stepCompletion) { new PhotoCollectionPhotoRewardContinueEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class PhotoCollectionMametchiMomentsEvent : TutorialEvent
	{
		/// <summary>
		/// mametchi_moments is the flag at step 71.
		/// </summary>
		public PhotoCollectionMametchiMomentsEvent(float stepCompletion = 1f)
			: base(71, AnalyticsFTUEStepLevel.photo_collection, AnalyticsFTUEStepName.mametchi_moments, (int)(stepCompletion * 100), UIType.flag) {}

		public static void Send(float stepCompletion) { new PhotoCollectionMametchiMomentsEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}

	public class PhotoCollectionExitMomentsEvent : TutorialEvent
	{
		/// <summary>
		/// exit_moments is step 72, the highest number in this group of classes and a click like
		/// every even step since 33.
		/// </summary>
		public PhotoCollectionExitMomentsEvent(float stepCompletion = 1f)
			: base(72, AnalyticsFTUEStepLevel.photo_collection, AnalyticsFTUEStepName.exit_moments, (int)(stepCompletion * 100), UIType.click) {}

		/// <summary>
		/// As in every class here, this builds an event and sends it right away. The bare Send()
		/// below reports the step as finished.
		/// </summary>
		public static void Send(float stepCompletion) { new PhotoCollectionExitMomentsEvent(stepCompletion).SendInternal(); }

		public static void Send() { Send(1f); }
	}
}
