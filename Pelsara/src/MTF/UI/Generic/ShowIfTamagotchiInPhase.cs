/*
 * Shows this object only while the active pet is in the chosen evolution phase, checking once on
 * Awake and again after each evolution.
 */
namespace Pelsara.MTF.UI.Generic
{
    using Pelsara.MTF.General;
    using Pelsara.MTF.Gameplay.Evolution;
    using Pelsara.MTF.Gameplay;
    using UnityEngine;
    using Pelsara.Framework.Services;
    using static Pelsara.MTF.Events;

    public class ShowIfTamagotchiInPhase : MonoBehaviour
    {
        [SerializeField] private EvolutionPhaseID phase;

        /// <summary>
        /// Subscribing in Awake rather than OnEnable keeps the handler attached while the object is
        /// inactive, so an evolution can switch it back on.
        /// </summary>
        private void Awake()
        {
            Events.Game.Evolution.OnEvolved += OnEvolved;
            UpdateVisibility();
        }

        private void OnDestroy()
        {
            // Unsubscribing stops the event from calling into a destroyed component.
            Events.Game.Evolution.OnEvolved -= OnEvolved;
        }

        private void OnEvolved(TamagotchiID from, TamagotchiID to)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// When there is no active pet, visibility is left unchanged.
        /// </summary>
        private void UpdateVisibility()
        {
            if (!Services.References.ActiveTamagotchi.Exists)
            {
                return;
            }

            gameObject.SetActive(
                Singleton<ActiveTamagotchi>.Instance.TamagotchiID.EvolutionPhaseID == phase);
        }
    }
}
