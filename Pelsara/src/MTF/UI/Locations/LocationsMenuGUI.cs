/*
 * A button opens and closes the locations overlay, and a static event reports each real change to
 * any listener. The overlay starts hidden, and disabling the menu closes it.
 */
using System;
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.Locations
{
    /// <summary>
    /// The menu of places to go: its button opens and closes the overlay listing them, and every
    /// change is announced.
    /// </summary>
    public class LocationsMenuGUI : MonoBehaviour
    {
        /// <summary>
        /// Static, so one subscription hears every menu instance.
        /// </summary>
        private static event Action<bool> onToggleOverlayEvent;

        public static event Action<bool> OnToggleOverlayEvent
        {
            add { onToggleOverlayEvent += value; }
            remove { onToggleOverlayEvent -= value; }
        }

        [SerializeField]
        private GenericButtonSubprefab toggleButton = null;
        [SerializeField]
        private GameObject overlay = null;

        private void Awake()
        {
            // Hidden directly, so no event fires for the starting state.
            overlay.SetActive(false);
            toggleButton.OnClickEvent += ToggleOverlay;
        }

        private void OnDestroy()
        {
            toggleButton.OnClickEvent -= ToggleOverlay;
        }

        private void OnDisable()
        {
            // A menu that gets disabled while open still reports that it closed.
            SetOverlayOpen(false);
        }

        public void ToggleOverlay()
        {
            SetOverlayOpen(!overlay.activeSelf);
        }

        private void SetOverlayOpen(bool isOpen)
        {
            // Asking for the state it already has does nothing and raises no event.
            if (overlay.activeSelf == isOpen)
            {
                return;
            }

            overlay.SetActive(isOpen);
            onToggleOverlayEvent.Dispatch(isOpen);
        }
    }
}
