using Pelsara.MTF.Items.Costumes;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    public static class TamagotchiWithCostumeExtensions
    {
        /// <summary>
        /// The pet's prefab in its outfit; without an outfit, or with one that does not fit the
        /// pet, the undressed prefab.
        /// </summary>
        public static GameObject GetPrefab(this ITamagotchiWithCostume tamagotchiWithCostume)
        {
            CostumeItem costumeItem = tamagotchiWithCostume.CostumeItem;
            GameObject prefab = costumeItem != null ? costumeItem.GetPrefab(tamagotchiWithCostume.TamagotchiID) : null;
            return prefab != null ? prefab : CostumeItem.None.GetPrefab(tamagotchiWithCostume.TamagotchiID);
        }
    }
}
