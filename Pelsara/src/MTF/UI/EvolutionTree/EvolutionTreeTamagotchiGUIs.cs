/*
 * Holds one group of evolution tree tiles keyed by TamagotchiID.
 */
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.UI.Generic;

namespace Pelsara.MTF.UI.EvolutionTree
{
    public class EvolutionTreeTamagotchiGUIs : ItemDictionaryGUI<TamagotchiID, EvolutionTreeTamagotchiGUISubPrefab>
    {
        #region Public Methods
        public void ShowUnlockingAnimation(TamagotchiID tamagotchiID, float delay)
        {
            // IDs outside this group are ignored, so a phase can send one ID to all of its groups.
            if (!Items.ContainsKey(tamagotchiID))
            {
                return;
            }
            Items[tamagotchiID].ShowUnlockingAnimation(delay);
        }
        #endregion

    }
}
