/*
 * Kinds of reward an ad can grant: coins, diamonds or food.
 */
namespace Pelsara.MTF.AdRewards {
	public enum AdRewardType 
  { 
    Coins, 
    Diamonds, 
    Food 
  }
}
