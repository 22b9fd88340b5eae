/*
 * Shows one pet as a round icon button with an alert badge. SetTamagotchiID stores the pet and
 * swaps the icon to its round-button sprite, and the explicit IItemGUI Initialize routes there, so
 * lists that fill items generically set the same state.
 */
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.UI.AlertIcons;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.TamagotchiSelection
{
    /// <summary>
    /// A round button showing a pet's icon, with an alert badge.
    /// </summary>
    public class TamagotchiIconButton : GenericButton, IItemGUI<TamagotchiID>
    {
        [SerializeField]
        private Image iconImage = null;
        [SerializeField]
        private AlertIconSubPrefab alertIconSubPrefab = null;

        private TamagotchiID tamagotchiID;

        public TamagotchiID TamagotchiID
        {
            get { return tamagotchiID; }
        }

        public void SetTamagotchiID(TamagotchiID tamagotchiID)
        {
            // The stored id and the sprite change together; the TamagotchiID property returns
            // whichever pet was set last.
            this.tamagotchiID = tamagotchiID;
            iconImage.sprite = tamagotchiID.RoundButtonIcon;
        }

        public void SetAlertVisible(bool visible)
        {
            alertIconSubPrefab.SetVisible(visible);
        }

        void IItemGUI<TamagotchiID>.Initialize(TamagotchiID targetItem)
        {
            SetTamagotchiID(targetItem);
        }
    }
}
