/*
 * Maps each ObjectiveType value to its concrete objective class, either as a Type through ToType
 * or as a new instance built from an ObjectiveRecord through CreateInstance. Both are extension
 * methods, so callers write e.ToType() or e.CreateInstance(record), and both switch over the same
 * fifteen members in the same order.
 */
using System;

namespace Pelsara.MTF.Objectives
{
    /// <summary>
    /// Adding an ObjectiveType member means adding a case to both switches; if one switch lacks the
    /// case, that method throws for the new value while the other still succeeds.
    /// </summary>
    public static class ObjectiveTypeUtility
    {
        /// <summary>
        /// For each listed member, the returned Type is exactly the runtime type CreateInstance
        /// builds for the same value, so one can be used to inspect what the other creates.
        /// </summary>
        public static Type ToType(this ObjectiveType e)
        {
            switch (e)
            {
                case ObjectiveType.Career:
                    return typeof(CareerObjective);
                case ObjectiveType.CostumeItem:
                    return typeof(CostumeItemObjective);
                case ObjectiveType.DailyChallenge:
                    return typeof(DailyChallengeObjective);
                case ObjectiveType.DailyGift:
                    return typeof(DailyGiftObjective);
				case ObjectiveType.Evolution:
					return typeof(EvolutionObjective);
                case ObjectiveType.FoodItem:
                    return typeof(FoodItemObjective);
                case ObjectiveType.HouseItem:
                    return typeof(HouseItemObjective);
                case ObjectiveType.MemorableMoment:
                    return typeof(MemorableMomentObjective);
                case ObjectiveType.Minigame:
                    return typeof(MinigameObjective);
                case ObjectiveType.OwnCostume:
                    return typeof(OwnCostumeObjective);
                case ObjectiveType.PerformActivity:
                    return typeof(PerformActivityObjective);
                case ObjectiveType.SpendCurrency:
                    return typeof(SpendCurrencyObjective);
                case ObjectiveType.TownItem:
                    return typeof(TownItemObjective);
                case ObjectiveType.UnlockCostume:
                    return typeof(UnlockCostumeObjective);
                case ObjectiveType.UnlockTamagotchi:
                    return typeof(UnlockTamagotchiObjective);
                default:
                    // Reached by any value with no case, such as an integer cast to ObjectiveType
                    // that names no member; the exception's parameter name is e.
                    throw new ArgumentOutOfRangeException(nameof(e));
            }
        }

        /// <summary>
        /// p0 goes unchanged to the chosen constructor, with no null check here, so how a null
        /// record is handled depends on each objective class. The result is typed as Objective, and
        /// every listed class must derive from it for this to compile.
        /// </summary>
        public static Objective CreateInstance(this ObjectiveType e, ObjectiveRecord p0)
        {
            switch (e)
            {
                case ObjectiveType.Career:
                    return new CareerObjective(p0);
                case ObjectiveType.CostumeItem:
                    return new CostumeItemObjective(p0);
                case ObjectiveType.DailyChallenge:
                    return new DailyChallengeObjective(p0);
                case ObjectiveType.DailyGift:
                    return new DailyGiftObjective(p0);
				case ObjectiveType.Evolution:
					return new EvolutionObjective(p0);
                case ObjectiveType.FoodItem:
                    return new FoodItemObjective(p0);
                case ObjectiveType.HouseItem:
                    return new HouseItemObjective(p0);
                case ObjectiveType.MemorableMoment:
                    return new MemorableMomentObjective(p0);
                case ObjectiveType.Minigame:
                    return new MinigameObjective(p0);
                case ObjectiveType.OwnCostume:
                    return new OwnCostumeObjective(p0);
                case ObjectiveType.PerformActivity:
                    return new PerformActivityObjective(p0);
                case ObjectiveType.SpendCurrency:
                    return new SpendCurrencyObjective(p0);
                case ObjectiveType.TownItem:
                    return new TownItemObjective(p0);
                case ObjectiveType.UnlockCostume:
                    return new UnlockCostumeObjective(p0);
                case ObjectiveType.UnlockTamagotchi:
                    return new UnlockTamagotchiObjective(p0);
                default:
                    // Same exception as in ToType, thrown before any constructor sees the record.
                    throw new ArgumentOutOfRangeException(nameof(e));
            }
        }
    }
}
