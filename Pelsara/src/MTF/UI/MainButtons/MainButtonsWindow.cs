using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.MainButtons
{
    /// <summary>
    /// The main buttons: one to each room, by the need it serves, and the one to Tamatown. Buttons
    /// the prefab hides stay hidden until a tutorial shows them.
    /// </summary>
    public class MainButtonsWindow : SingletonWindow<MainButtonsWindow>
    {
        [SerializeField]
        private RoomWindowButtonGUIs roomWindowButtonGUIs = null;
        [SerializeField]
        private GameObject tamatownButton = null;

        public RoomWindowButtonGUIs RoomWindowButtonGUIs => roomWindowButtonGUIs;

        public void ShowTamatownButton()
        {
            tamatownButton.SetActive(true);
        }

        public Transform GetTamatownButtonTransform()
        {
            return tamatownButton.transform;
        }
    }
}
