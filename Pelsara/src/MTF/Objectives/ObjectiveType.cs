/*
 * Kinds of objective, in alphabetical order; inserting a member changes the integer of each later
 * one.
 */
namespace Pelsara.MTF.Objectives {

  public enum ObjectiveType {
    Career,
    CostumeItem,
    DailyChallenge,
    DailyGift,
    Evolution,
    FoodItem,
    HouseItem,
    MemorableMoment,
    Minigame,
    OwnCostume,
    PerformActivity,
    SpendCurrency,
    TownItem,
    UnlockCostume,
    UnlockTamagotchi
    }
}
