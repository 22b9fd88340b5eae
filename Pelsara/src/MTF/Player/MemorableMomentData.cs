/*
 * Stores one memorable moment's completion, hint purchase, sharing and photo retry count as
 * serialized fields; MemorableMomentsCollectionData creates one of these the first time a moment
 * is looked up.
 */
using System;
using Pelsara.Framework.Services;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// The player's progress with one memorable moment. Every change marks the save file dirty.
    /// </summary>
    [Serializable]
    public class MemorableMomentData
    {
        [SerializeField] private bool isComplete;
        [SerializeField] private bool hintBought;
        [SerializeField] private bool hasShared;
        /// <summary>
        /// Each setter marks the save dirty even when the value does not change, and PhotoRetries
        /// takes any int it is given.
        /// </summary>
        [SerializeField] private int photoRetries;

        public bool IsComplete { get { return isComplete; } set { isComplete = value; Services.SaveFileService.SetDirty(); } }
        public bool HintBought { get { return hintBought; } set { hintBought = value; Services.SaveFileService.SetDirty(); } }
        public bool HasShared { get { return hasShared; } set { hasShared = value; Services.SaveFileService.SetDirty(); } }
        public int PhotoRetries { get { return photoRetries; } set { photoRetries = value; Services.SaveFileService.SetDirty(); } }
    }
}
