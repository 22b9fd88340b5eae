/*
 * Links each room button to the stat type of the need its room serves. Buttons are found by stat
 * type so they can be shown or located.
 */
using System;
using System.Collections.Generic;
using Pelsara.MTF.Gameplay.Statistics;
using UnityEngine;

namespace Pelsara.MTF.UI.MainButtons
{
    /// <summary>
    /// The room buttons of the main buttons, each found by the need its room serves.
    /// </summary>
    public class RoomWindowButtonGUIs : MonoBehaviour
    {
        /// <summary>
        /// One inspector entry that pairs a stat type with its button.
        /// </summary>
        [Serializable]
        private class RoomWindowButton
        {
            public StatType statType = null;
            public GameObject button = null;
        }

        [SerializeField]
        private List<RoomWindowButton> buttons = new List<RoomWindowButton>();

        public void ShowButton(StatType statType)
        {
            GetButton(statType).SetActive(true);
        }

        public Transform GetButtonTransform(StatType statType)
        {
            return GetButton(statType).transform;
        }

        private GameObject GetButton(StatType statType)
        {
            // Takes the first entry whose stat type is == the one given. An entry must exist for
            // every stat type asked for, because Find yields null when nothing matches.
            return buttons.Find(roomWindowButton => roomWindowButton.statType == statType).button;
        }
    }
}
