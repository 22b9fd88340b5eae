/*
 * Shows the evolution tree entry button and keeps its alert badge in step with the tamagotchi
 * list. Each time the window is shown, it checks every TamagotchiID value and makes the badge
 * visible if at least one has an alert. GetButtonTransform hands the hand pointer transform to
 * other code.
 */
using UnityEngine;
using Pelsara.Framework.Enums;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.UI.AlertIcons;
using Pelsara.MTF.UI.Generic;

namespace Pelsara.MTF.UI.EvolutionTree
{
    public class EvolutionTreeButtonWindow : SingletonWindow<EvolutionTreeButtonWindow>, IOnWindowShow
    {
        [SerializeField]
        private AlertIconSubPrefab alertIconSubPrefab;
        [SerializeField]
        private Transform handPointerTransform;

        #region IOnWindowShow Implementation
        void IOnWindowShow.OnWindowShow()
        {
            UpdateAlertIcon();
        }
        #endregion

        #region Private Methods
        private void UpdateAlertIcon()
        {
            bool hasAlert = false;
            for (int i = 0; i < TamagotchiID.Values.Count; i++)
            {
                TamagotchiID instanceTamagotchiID = TamagotchiID.Values[i];
                // Entries that are null when seen as EnumItem are skipped before HasAlert is read.
                if ((EnumItem)instanceTamagotchiID == null)
                {
                    continue;
                }

                if (instanceTamagotchiID.HasAlert)
                {
                    hasAlert = true;
                }
            }
            alertIconSubPrefab.SetVisible(hasAlert);
        }
        #endregion

        #region Public Methods
        public Transform GetButtonTransform()
        {
            return handPointerTransform.transform;
        }
        #endregion
    }
}
