/*
 * Lays out one evolution tree category as a title plus the category's tamagotchi, split into
 * groups of at most four. Each group is drawn by its own pooled copy of
 * EvolutionTreeTamagotchiGUIs. Initialize spawns and fills the groups, and ShowUnlockingAnimation
 * passes an ID to every group so the one holding it can animate. Hiding the window returns all
 * groups to the pool. The serialized group object is the spawn template and is switched off at the
 * end of Initialize.
 */
using UnityEngine;
using System.Collections.Generic;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.UI.Generic;
using Pelsara.Pooling;

namespace Pelsara.MTF.UI.EvolutionTree
{
    public class EvolutionTreePhaseGUI : MonoBehaviour, IItemGUI<EvolutionTreeCategory>, IOnWindowHide
    {
        #region Private Constants
        /// <summary>
        /// Maximum number of IDs handed to one spawned group; the last group gets the remainder.
        /// </summary>
        private const int MAXIMUM_ROW_COUNT = 4;
        #endregion

        #region Private Serialized Variables
        [SerializeField]
        private StyledText titleText;
        [SerializeField]
        private EvolutionTreeTamagotchiGUIs evolutionTreeTamagotchiGUIs;
        #endregion

        #region Private Variables
        private readonly List<EvolutionTreeTamagotchiGUIs> additionalTamagotchiGUIs = new List<EvolutionTreeTamagotchiGUIs>();
        #endregion

        #region IItemGUI Implementation
        public void Initialize(EvolutionTreeCategory evolutionTreeCategory)
        {
            titleText.Text = evolutionTreeCategory.LocalizedText;

            int totalRowCount = evolutionTreeCategory.TamagotchiIDs.Count;

            // For example, 10 IDs give ceil(10 / 4) = 3 groups; with 0 IDs the loop does not run.
            int numberOfEvolutionTreeTamagotchiGUIs = Mathf.CeilToInt(totalRowCount / (float)MAXIMUM_ROW_COUNT);

            for (int i = 0; i < numberOfEvolutionTreeTamagotchiGUIs; i++)
            {
                EvolutionTreeTamagotchiGUIs instanceEvolutionTreeTamagotchiGUIs = SimplePool.Spawn(evolutionTreeTamagotchiGUIs);
                instanceEvolutionTreeTamagotchiGUIs.transform.SetParent(this.transform);
                instanceEvolutionTreeTamagotchiGUIs.transform.localScale = Vector3.one;

                Vector3 instancePosition = instanceEvolutionTreeTamagotchiGUIs.transform.localPosition;
                // Zeroes only z, keeping x and y as the object comes back from the pool.
                instancePosition.z = 0;
                instanceEvolutionTreeTamagotchiGUIs.transform.localPosition = instancePosition;
                
                additionalTamagotchiGUIs.Add(instanceEvolutionTreeTamagotchiGUIs);
                
                int instanceCount = MAXIMUM_ROW_COUNT;
                if (i == numberOfEvolutionTreeTamagotchiGUIs - 1)
                {
                    // For 10 IDs, the third group (i = 2) gets 10 - 8 = 2, read by GetRange(8, 2).
                    instanceCount = totalRowCount - (i * MAXIMUM_ROW_COUNT);
                }
                
                instanceEvolutionTreeTamagotchiGUIs.Populate(evolutionTreeCategory.TamagotchiIDs.GetRange(i * MAXIMUM_ROW_COUNT, instanceCount));
            }
            
            evolutionTreeTamagotchiGUIs.gameObject.SetActive(false);
        }
        #endregion

        #region Public Methods
        public void ShowUnlockingAnimation(TamagotchiID tamagotchiID, float delay)
        {
            for (int i = 0; i < additionalTamagotchiGUIs.Count; i++)
            {
                additionalTamagotchiGUIs[i].ShowUnlockingAnimation(tamagotchiID, delay);
            }
        }
        #endregion

        #region IOnWindowHide Implementation
        void IOnWindowHide.OnWindowHide()
        {
            for (int i = 0; i < additionalTamagotchiGUIs.Count; i++)
            {
                SimplePool.Despawn(additionalTamagotchiGUIs[i]);
            }
            // Clearing after despawning keeps later animations and hides from touching groups
            // already returned to the pool.
            additionalTamagotchiGUIs.Clear();
        }
        #endregion
    }
}
