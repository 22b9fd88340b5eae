using System;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// One day of the daily challenge reward streak and how far the player got with it.
    /// </summary>
    [Serializable]
    public class DailyReward
    {
        [SerializeField] private int day;
        [SerializeField] private DailyRewardState state;

        public DailyReward(int day, DailyRewardState state)
        {
            this.day = day;
            this.state = state;
        }

        public int Day => day;
        public DailyRewardState State => state;
    }
}
