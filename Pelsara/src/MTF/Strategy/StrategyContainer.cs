using System.Collections.Generic;

namespace Pelsara.MTF.Strategy
{
    /// <summary>
    /// Holds strategies and picks the applicable one with the lowest priority value; on a tie the
    /// one added first wins.
    /// </summary>
    public class StrategyContainer<T> where T : IStrategy
    {
        private readonly List<T> strategies = new List<T>();

        public void AddStrategy(T strategy)
        {
            strategies.Add(strategy);
        }

        public T GetApplicableStrategy()
        {
            T best = default(T);
            var found = false;

            for (int i = 0; i < strategies.Count; i++)
            {
                var strategy = strategies[i];
                if ((!found || strategy.GetPriority() < best.GetPriority()) && strategy.IsApplicable())
                {
                    best = strategy;
                    found = true;
                }
            }

            return best;
        }
    }
}
