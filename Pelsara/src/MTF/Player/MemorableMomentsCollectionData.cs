using System;
using System.Collections.Generic;
using Pelsara.MTF.Memories;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// The player's progress with every memorable moment, saved with the player data.
    /// </summary>
    [Serializable]
    public class MemorableMomentsCollectionData
    {
        [SerializeField] private Dictionary<MemorableMoment, MemorableMomentData> momentData = new Dictionary<MemorableMoment, MemorableMomentData>();

        /// <summary>
        /// A moment not met before starts with new, empty progress.
        /// </summary>
        public MemorableMomentData GetDataForMoment(MemorableMoment moment)
        {
            MemorableMomentData data;
            if (!momentData.TryGetValue(moment, out data))
            {
                data = new MemorableMomentData();
                momentData[moment] = data;
            }

            return data;
        }
    }
}
