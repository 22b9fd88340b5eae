/*
 * Asset type for the list of evolution phases. It also holds a static map from each phase to a
 * read-only list of its tamagotchis, built once from all TamagotchiID values on first use and
 * never rebuilt. GetNextPhaseTamagotchis reads the active tamagotchi's next phase from that map.
 */
using Pelsara.Framework.Enums;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Pelsara.MTF.Player;

namespace Pelsara.MTF.Gameplay.Evolution
{
    [CreateAssetMenu(menuName = "Database/EvolutionPhaseIDs", fileName = "EvolutionPhaseIDs")]
    public class EvolutionPhaseIDs : Enum<EvolutionPhaseID>
    {
        private static Dictionary<EvolutionPhaseID, IList<TamagotchiID>> phaseToTamagotchis;
        private static readonly IList<TamagotchiID> emptyList = new List<TamagotchiID>().AsReadOnly();

        private static void Initialize()
        {
            if (phaseToTamagotchis != null)
                return;

            TamagotchiIDs tamagotchiIDs = TamagotchiID.Values;
            // Groups every tamagotchi by phase, disabled ones included. A phase that has no
            // tamagotchis gets no key.
            phaseToTamagotchis = tamagotchiIDs
                .ToLookup(p => p.EvolutionPhaseID)
                .ToDictionary(l => l.Key, l => (IList<TamagotchiID>) l.ToList().AsReadOnly());
        }

        public static IList<TamagotchiID> GetTamagotchisWithPhase(EvolutionPhaseID evolutionPhaseID)
        {
            Initialize();
            // Throws KeyNotFoundException for a phase with no tamagotchis, since the dictionary
            // indexer is used.
            return phaseToTamagotchis[evolutionPhaseID];
        }

        public static IList<TamagotchiID> GetNextPhaseTamagotchis()
        {
            EvolutionPhaseID nextPhase = Pelsara.Framework.Services.Services.ActiveTamagotchi.TamagotchiID.EvolutionPhaseID.NextEvolutionPhaseID;
            if (nextPhase == null)
                return emptyList;

            return GetTamagotchisWithPhase(nextPhase);
        }
    }
}
