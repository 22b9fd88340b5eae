using Pelsara.MTF.Player;

namespace Pelsara.MTF.UI.Leveling.LevelMap
{
    public static class LevelNodeStateUtility
    {
        /// <summary>
        /// Levels below the player's are unlocked, the player's own is current, the ones above are
        /// locked.
        /// </summary>
        public static LevelNodeState GetLevelNodeStateForLevel(int levelIndex)
        {
            int playerLevelIndex = PlayerData.Instance.LevelIndex;

            if (levelIndex < playerLevelIndex)
            {
                return LevelNodeState.Unlocked;
            }

            return levelIndex == playerLevelIndex ? LevelNodeState.Current : LevelNodeState.Locked;
        }
    }
}
