/*
 * Pairs an unlocked pet's ID with its current outfit so the pet can be used as an
 * ITamagotchiWithCostume, whose GetPrefab extension chooses the prefab to show.
 */
using System;
using Pelsara.Framework.Services;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Items.Costumes;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// A pet the player has unlocked, with the outfit it last wore. Starts undressed.
    /// </summary>
    [Serializable]
    public class UnlockedTamagotchi : ITamagotchiWithCostume
    {
        [SerializeField] private TamagotchiID tamagotchiID;
        [SerializeField] private CostumeItem costumeItem;

        public UnlockedTamagotchi(TamagotchiID tamagotchiID)
        {
            this.tamagotchiID = tamagotchiID;
            costumeItem = CostumeItem.None;
        }

        public TamagotchiID TamagotchiID => tamagotchiID;
        public CostumeItem CostumeItem => costumeItem;

        /// <summary>
        /// Stores the outfit as given, null included, and marks the save dirty; GetPrefab falls
        /// back to the undressed prefab for null.
        /// </summary>
        public void SetCostume(CostumeItem costumeItem)
        {
            this.costumeItem = costumeItem;
            Services.SaveFileService.SetDirty();
        }
    }
}
