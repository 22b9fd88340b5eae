/*
 * State of a level map node: unlocked, the current one, or locked.
 */
namespace Pelsara.MTF.UI.Leveling.LevelMap {
    public enum LevelNodeState {
        Unlocked,
        Current,
        Locked
    }
}
