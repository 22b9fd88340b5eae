using System;
using Pelsara.Framework.Services;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Evolution;
using UnityEngine;

namespace Pelsara.MTF.Player
{
    /// <summary>
    /// Milestones of the player's game, kept once reached.
    /// </summary>
    [Serializable]
    public class GameStats
    {
        [SerializeField] private bool hasUnlockedTeen;

        /// <summary>
        /// True from the first time any pet reached the teen phase.
        /// </summary>
        public bool HasUnlockedTeen => hasUnlockedTeen;

        public void Initialize()
        {
            Events.Game.Tamagotchi.OnNewUnlocked.Subscribe(OnNewUnlocked);
        }

        private void OnNewUnlocked(TamagotchiID tamagotchiID)
        {
            if (hasUnlockedTeen || tamagotchiID.EvolutionPhaseID != EvolutionPhaseID.Teen)
                return;

            hasUnlockedTeen = true;
            Services.SaveFileService.SetDirty();
        }
    }
}
