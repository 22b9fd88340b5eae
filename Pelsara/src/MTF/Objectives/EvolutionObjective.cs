/*
 * Incremental objective that counts evolutions into one evolution phase, taken from the objective
 * record. While it is subscribed, each evolution event whose resulting tamagotchi belongs to that
 * phase adds one step of progress.
 */
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.Tools.TypesToEnums;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
	[EnumItem("Evolution")]
    public class EvolutionObjective : IncrementalObjective
    {
        [SerializeField]
        private EvolutionPhaseID evolutionPhaseID;
        
        public EvolutionObjective (ObjectiveRecord record) 
            : base(record)
        {
            this.evolutionPhaseID = record.EvolutionPhaseID;
        }

        protected override void SubscribeToEvents ()
        {
            Events.Game.Evolution.OnEvolved += OnTamagotchiEvolved;
        }

        protected override void UnsubscribeFromEvents ()
        {
            Events.Game.Evolution.OnEvolved -= OnTamagotchiEvolved;
        }

        private void OnTamagotchiEvolved (TamagotchiID from, TamagotchiID to)
        {
            // The phase it evolved from is ignored; only the phase it evolved into counts.
            if (to.EvolutionPhaseID != evolutionPhaseID)
                return;

            IncreaseProgress();
        }
    }
}
