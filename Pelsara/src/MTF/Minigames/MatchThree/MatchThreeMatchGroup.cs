/*
 * Holds a set of matched gems, the gem that triggered the match, and the bonus the match yields.
 */
using System.Collections.Generic;

namespace Pelsara.MTF.Minigames.MatchThree
{
    public class MatchThreeMatchGroup
    {
        public List<Gem> gems;
        public Gem triggerGem;
        public GemBonus bonus;

        public MatchThreeMatchGroup(List<Gem> gems, Gem triggerGem, GemBonus bonus)
        {
            this.gems = gems;
            this.triggerGem = triggerGem;
            this.bonus = bonus;
        }

        /// <summary>
        /// Returns true as soon as any gem has a bonus other than the enum's default value; an
        /// empty list gives false.
        /// </summary>
        public bool HasBonusGem()
        {
            for (int i = 0; i < gems.Count; i++)
            {
                if (gems[i].GemBonus == default)
                {
                    continue;
                }
                return true;
            }
            return false;
        }
    }
}
