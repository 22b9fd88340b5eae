using System.Collections.Generic;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Items.Town;

namespace Pelsara.MTF.Unlocking {
    /// <summary>
    /// Finds what a player level unlocks.
    /// </summary>
    public static class Unlockables {
        /// <summary>
        /// The food and town items that unlock on reaching the level index, food first, each in enum order.
        /// </summary>
        public static List<ILevelUnlockable> GetUnlockablesForLevel(int levelIndex) {
            var unlockables = new List<ILevelUnlockable>();
            for (int i = 0; i < FoodItem.Values.Count; i++) {
                if (FoodItem.Values[i].UnlocksAtLevel == levelIndex && !FoodItem.Values[i].IsDisabled)
                    unlockables.Add(FoodItem.Values[i]);
            }
            for (int i = 0; i < TownItem.Values.Count; i++) {
                if (TownItem.Values[i].UnlocksAtLevel == levelIndex && !TownItem.Values[i].IsDisabled)
                    unlockables.Add(TownItem.Values[i]);
            }
            return unlockables;
        }
    }
}
