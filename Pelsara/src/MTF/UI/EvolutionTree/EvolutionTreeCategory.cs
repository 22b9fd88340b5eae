/*
 * Groups tamagotchi IDs under one heading for the evolution tree. A category built from one
 * evolution phase takes its heading from that phase's DisplayName and can refresh it later. A
 * category built from several phases takes the given heading and concatenates each phase's
 * tamagotchi in argument order.
 */
using System.Collections.Generic;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Evolution;

namespace Pelsara.MTF.UI.EvolutionTree
{
    public class EvolutionTreeCategory
    {
        #region Private Variables
        private string localizedText;
        private EvolutionPhaseID evolutionPhaseID;

        /// <summary>
        /// Filled only by the constructors. The TamagotchiIDs property returns this same list
        /// rather than a copy, so changes made by callers show up here.
        /// </summary>
        private List<TamagotchiID> tamagotchiIDs = new List<TamagotchiID>();
        #endregion

        #region Public Properties
        public string LocalizedText
        {
            get { return localizedText; }
        }
        public List<TamagotchiID> TamagotchiIDs
        {
            get { return tamagotchiIDs; }
        }
        #endregion

        #region Constructors
        public EvolutionTreeCategory(EvolutionPhaseID evolutionPhaseID)
        {
            this.evolutionPhaseID = evolutionPhaseID;
            UpdateLocalizedTexts();
            Initialize();
        }

        public EvolutionTreeCategory(string localizedText, params EvolutionPhaseID[] evolutionPhaseIDs)
        {
            this.localizedText = localizedText;
            for (int i = 0; i < evolutionPhaseIDs.Length; i++) //Adds the contents of all the evolution phases.
            {
                this.AddTamasFromEvolutionPhase(evolutionPhaseIDs[i]);
            }
        }
        #endregion

        #region Private Methods
        private void Initialize()
        {
            AddTamasFromEvolutionPhase(evolutionPhaseID);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Re-reads DisplayName from the stored phase; EvolutionTreeWindow calls this on each
        /// language change.
        /// </summary>
        public void UpdateLocalizedTexts()
        {
            localizedText = evolutionPhaseID.DisplayName;
        }
        #endregion

        private void AddTamasFromEvolutionPhase(EvolutionPhaseID evolutionPhaseID)
        {
            tamagotchiIDs.AddRange(evolutionPhaseID.GetTamagotchiInPhase());
        }
    }
}
