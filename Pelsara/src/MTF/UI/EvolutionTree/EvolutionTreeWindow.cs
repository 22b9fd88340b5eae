/*
 * Shows the evolution tree window with one section per evolution phase. Categories for Baby,
 * Toddler, Teen and Adult are built once, when the window is initialized, in that display order.
 * Each show populates the phase GUIs from them and each hide clears them, so the tiles are rebuilt
 * on every opening. A language change refreshes the category headings.
 */
using System.Collections.Generic;
using Pelsara.Framework.UserInterface;
using Pelsara.Framework.Services;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Evolution;

namespace Pelsara.MTF.UI.EvolutionTree
{
    public class EvolutionTreeWindow : SingletonWindow<EvolutionTreeWindow>, IOnWindowShow, IOnWindowHide, IOnLanguageChanged
    {
        #region Private Variables
        [SerializeField]
        private EvolutionTreePhaseGUIs evolutionTreePhaseGUIs;

        private List<EvolutionTreeCategory> categories;
        #endregion

        #region Window Overrides
        protected override void OnWindowInitialized()
        {
            // Base initialization runs first and the categories are built second; OnWindowShow
            // depends on the categories being set.
            base.OnWindowInitialized();
            Initialize();
        }
        #endregion

        #region Private Methods
        private void Initialize()
        {
            EvolutionTreeCategory babyCategory = new EvolutionTreeCategory(EvolutionPhaseID.Baby);
            EvolutionTreeCategory toddlerCategory = new EvolutionTreeCategory(EvolutionPhaseID.Toddler);
            EvolutionTreeCategory teenCategory = new EvolutionTreeCategory(EvolutionPhaseID.Teen);
            EvolutionTreeCategory adultCategory = new EvolutionTreeCategory(EvolutionPhaseID.Adult);

            categories = new List<EvolutionTreeCategory>()
            {
                babyCategory,
                toddlerCategory,
                teenCategory,
                adultCategory
            };
        }
        #endregion

        public void OpenWithTamagochiBiographyOpen(TamagotchiID tamagotchiID)
        {
            // The tree is opened first, and the info window for the ID second.
            Window.Open();
            SingletonBehaviour<TamagotchiInfoWindow>.Instance.Open(tamagotchiID);
        }

        #region Implement Interface Methods
        void IOnWindowShow.OnWindowShow()
        {
            evolutionTreePhaseGUIs.Populate(categories);
        }

        void IOnWindowHide.OnWindowHide()
        {
            evolutionTreePhaseGUIs.Clear();
        }

        void IOnLanguageChanged.OnLanguageChanged()
        {
            for (int i = 0; i < categories.Count; i++)
            {
                // Headings reach the screen through EvolutionTreePhaseGUI.Initialize, so titles
                // already on screen change only when the categories are next populated.
                categories[i].UpdateLocalizedTexts();
            }
        }
        #endregion

    }
}
