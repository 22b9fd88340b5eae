/*
 * Names the animator parameters that drive the Tamagotchi animations. Each one is a static
 * read-only field wrapping its name string in a type that marks the parameter's kind: int,
 * trigger, bool or float. Callers pass these fields instead of raw strings, so each name string is
 * written once here rather than at each use.
 */
namespace Pelsara.MTF.Animations
{
	/// <summary>
	/// Each object is built once, when the class is first initialized, and readonly keeps the field
	/// from being pointed at another object.
	/// </summary>
	public static class TamagotchiAnimatorParameters
	{
		/// <summary>
		/// Field names are the strings with underscores removed, e.g. "Bathing_Sequence" becomes
		/// BathingSequence. The string is the only value given to each wrapper, so renaming a field
		/// keeps behavior, while editing a string changes which name is used.
		/// </summary>
		public static readonly TamagotchiAnimatorInt BathingSequence = new TamagotchiAnimatorInt("Bathing_Sequence");
		public static readonly TamagotchiAnimatorTrigger Cheer = new TamagotchiAnimatorTrigger("Cheer");
		public static readonly TamagotchiAnimatorTrigger CheerIdle = new TamagotchiAnimatorTrigger("CheerIdle");
		public static readonly TamagotchiAnimatorTrigger CheerShort = new TamagotchiAnimatorTrigger("CheerShort");
		/// <summary>
		/// The string is "ClothingShop_Celebrate", while the state table lists
		/// "ClothingShop_Celebrate_A" and "ClothingShop_Celebrate_B"; this parameter text equals
		/// neither state name.
		/// </summary>
		public static readonly TamagotchiAnimatorTrigger ClothingShopCelebrate = new TamagotchiAnimatorTrigger("ClothingShop_Celebrate");
		public static readonly TamagotchiAnimatorBool EatingDraggingFood = new TamagotchiAnimatorBool("Eating_Dragging_Food");
		public static readonly TamagotchiAnimatorTrigger EatingEat = new TamagotchiAnimatorTrigger("Eating_Eat");
		public static readonly TamagotchiAnimatorInt EatingLikeStatus = new TamagotchiAnimatorInt("Eating_Like_Status");
		public static readonly TamagotchiAnimatorBool EatingNotHungry = new TamagotchiAnimatorBool("Eating_Not_Hungry");
		public static readonly TamagotchiAnimatorTrigger EatingReject = new TamagotchiAnimatorTrigger("Eating_Reject");
		public static readonly TamagotchiAnimatorTrigger InteractionReject = new TamagotchiAnimatorTrigger("Interaction_Reject");
		public static readonly TamagotchiAnimatorBool InteractionRub = new TamagotchiAnimatorBool("Interaction_Rub");
		public static readonly TamagotchiAnimatorTrigger InteractionTap = new TamagotchiAnimatorTrigger("Interaction_Tap");
		public static readonly TamagotchiAnimatorFloat PoopingProgress = new TamagotchiAnimatorFloat("Pooping_Progress");
		public static readonly TamagotchiAnimatorInt PoopingSequence = new TamagotchiAnimatorInt("Pooping_Sequence");
		/// <summary>
		/// Random, Random2 and Random3 are three separate float parameters, each with its own name
		/// string.
		/// </summary>
		public static readonly TamagotchiAnimatorFloat Random = new TamagotchiAnimatorFloat("Random");
		public static readonly TamagotchiAnimatorFloat Random2 = new TamagotchiAnimatorFloat("Random2");
		public static readonly TamagotchiAnimatorFloat Random3 = new TamagotchiAnimatorFloat("Random3");
		public static readonly TamagotchiAnimatorTrigger Reset = new TamagotchiAnimatorTrigger("Reset");
		public static readonly TamagotchiAnimatorBool Sleeping = new TamagotchiAnimatorBool("Sleeping");
		public static readonly TamagotchiAnimatorTrigger SleepingReject = new TamagotchiAnimatorTrigger("Sleeping_Reject");
		public static readonly TamagotchiAnimatorBool TelegraphHappiness = new TamagotchiAnimatorBool("Telegraph_Happiness");
		public static readonly TamagotchiAnimatorBool TelegraphHunger = new TamagotchiAnimatorBool("Telegraph_Hunger");
		public static readonly TamagotchiAnimatorBool TelegraphSleepiness = new TamagotchiAnimatorBool("Telegraph_Sleepiness");
		public static readonly TamagotchiAnimatorBool TelegraphUrgency = new TamagotchiAnimatorBool("Telegraph_Urgency");
		public static readonly TamagotchiAnimatorBool Walking = new TamagotchiAnimatorBool("Walking");
	}
}
