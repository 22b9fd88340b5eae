/*
 * Pairs a gem with a bonus value as a small value type.
 */
namespace Pelsara.MTF.Minigames.MatchThree
{
    public struct MatchThreeTriggerInfo
    {
        public Gem gem;
        public GemBonus bonus;

        public MatchThreeTriggerInfo(Gem gem, GemBonus bonus)
        {
            this.gem = gem;
            this.bonus = bonus;
        }
    }
}
