/*
 * Keeps the points each next-phase tamagotchi has earned from feeding, and a persistent timer that
 * gates evolving. AddPointsOnFoodGiven adds points per candidate as food is given. Once CanEvolve
 * reports that the timer has finished and a next phase exists, GetTamagotchiWithMostPoints picks
 * the target and EvolveTo switches the active tamagotchi. EvolveTo also clears the points,
 * restarts the timer for the following phase and dispatches the evolved event. Clear resets points
 * and timer for the current tamagotchi.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.General;
using Pelsara.MTF.Timers;
using UnityEngine;
using Pelsara.MTF.Player;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Gameplay.Statistics;

namespace Pelsara.MTF.Gameplay.Evolution
{
    [TweakableClass("General")]
    [DependsOn(typeof(PlayerData))]
    public class EvolutionData
    {
        [SerializeField]
        private PersistentTimer evolveTimer;

        [SerializeField]
        [TweakableField]
        private Dictionary<TamagotchiID, float> tamagotchiEvolutionPoints =
            new Dictionary<TamagotchiID, float>();

        /// <summary>
        /// The first timer is based on the starter tamagotchi's next phase. When the starter has no
        /// next phase, a zero timer is used, and it finishes at once.
        /// </summary>
        public EvolutionData()
        {
             {
                EvolutionPhaseID nextPhase = (TamagotchiID.StarterTamagotchi.EvolutionPhaseID.NextEvolutionPhaseID);
                if (nextPhase != null)
                    evolveTimer = new PersistentTimer(
                        nextPhase.TimeSpanRequired,
                        InitialTimerState.Running);
                else
                    evolveTimer = new PersistentTimer(TimeSpan.Zero, InitialTimerState.Running);
            }
        }

        public Dictionary<TamagotchiID, float> TamagotchiEvolutionPoints { get { return tamagotchiEvolutionPoints; } }
        
        private TamagotchiID CurrentTamagotchiID { get { return Pelsara.Framework.Services.Services.ActiveTamagotchi.TamagotchiID;} }
        
        public float EvolutionProgress { get { return evolveTimer.NormalizedTime; } }
        public float EvolutionRemainingTime { get { return evolveTimer.RemainingTimeAsSeconds; } }
        
        /// <summary>
        /// Every candidate that can get points receives its category value scaled by the hunger
        /// gained. For example, a category worth 2 points with hungerGained 0.5 adds 1.0. Zero or
        /// negative values are still added and still dispatch the event.
        /// </summary>
        public void AddPointsOnFoodGiven(FoodItem foodItem, float hungerGained)
        {
            IList<TamagotchiID> tamagotchiIDs =
                EvolutionPhaseIDs.GetNextPhaseTamagotchis();
            for (int i = 0; i < tamagotchiIDs.Count; ++i)
            {
                TamagotchiID evolveToTamagotchiID =
                    tamagotchiIDs[i];
                if (!evolveToTamagotchiID.CanGetEvolutionPoints)
                    continue;

                int evolutionPoints =
                    evolveToTamagotchiID.GetEvolutionPointsFromCategory(foodItem.FoodCategory);
                AddEvolutionPointsFor(evolveToTamagotchiID, evolutionPoints * hungerGained);
            }
        }

        private void AddEvolutionPointsFor(TamagotchiID evolveToTamagotchiID, float points)
        {
            // The entry is created at zero first because += on a missing key would throw.
            if (!tamagotchiEvolutionPoints.ContainsKey(evolveToTamagotchiID))
                tamagotchiEvolutionPoints[evolveToTamagotchiID] = 0;
            tamagotchiEvolutionPoints[evolveToTamagotchiID] += points;
            Events.Game.Evolution.OnEvolvePointsAdded.Dispatch(evolveToTamagotchiID);
        }

        public bool CanEvolve()
        {
            EvolutionPhaseID nextPhase = CurrentTamagotchiID.EvolutionPhaseID.NextEvolutionPhaseID;
            // Both conditions are needed. After evolving into a final phase the old finished timer
            // is kept, and only the null next phase keeps this false.
            return nextPhase != null
                   && evolveTimer.IsFinished;
        }

        public TamagotchiID GetTamagotchiWithMostPoints()
        {
            EvolutionPhaseID nextPhase = CurrentTamagotchiID.EvolutionPhaseID.NextEvolutionPhaseID;
            if (nextPhase == null)
            {
                Debug.LogError("Evolving is not possible! GetTamagotchiWithMostPoints should not be called!");
                return CurrentTamagotchiID;
            }

            List<TamagotchiID> mostPointsTamagotchis = new List<TamagotchiID>();
            // Starting at zero means candidates with clearly negative totals never win. Totals
            // within 0.001 of each other count as tied.
            float maxPoints = 0.0f;
            foreach(KeyValuePair<TamagotchiID,float> pair in tamagotchiEvolutionPoints)
            {
                if (pair.Key.IsDisabled)
                    continue;

                // Trace: A=5.0 sets the maximum to 5. B=5.0005 lies within 0.001, so it joins the
                // tie without raising the maximum. C=3 is skipped. The result is A or B at random.
                if (pair.Value >= maxPoints - 0.001f)
                {
                    if (Mathf.Abs(pair.Value - maxPoints) < 0.001f)
                    {
                        mostPointsTamagotchis.Add(pair.Key);
                    }
                    else
                    {
                        maxPoints = pair.Value;
                        mostPointsTamagotchis.Clear();
                        mostPointsTamagotchis.Add(pair.Key);
                    }
                }
            }

            if (mostPointsTamagotchis.Count == 0)
                return nextPhase.DefaultEvolutionTarget;

            return mostPointsTamagotchis.Random();
        }
        
        public void EvolveTo(TamagotchiID newTamagotchiID)
        {
            // Captured before the switch so the evolved event can report both tamagotchis.
            TamagotchiID previousTamagotchiID = CurrentTamagotchiID;

            Pelsara.Framework.Services.Services.ActiveTamagotchi.SetNewTamagotchi(newTamagotchiID);
            
            // Points belonged to the old phase's candidates. They are cleared so the new phase
            // starts from zero.
            tamagotchiEvolutionPoints.Clear();
            EvolutionEvent.Send(newTamagotchiID.Name, newTamagotchiID.EvolutionPhaseID.Name);
            
            // set some default show values for stats
            StatType.Dirty.SetValue(1.0f);
            if (StatType.Sleepiness.Value < 0.5f)
                StatType.Sleepiness.SetValue(0.5f);

            EvolutionPhaseID nextPhase = newTamagotchiID.EvolutionPhaseID.NextEvolutionPhaseID;
            // With no next phase the previous, finished timer stays in place, and CanEvolve still
            // returns false.
            if (nextPhase != null)
                evolveTimer = new PersistentTimer(nextPhase.TimeSpanRequired, InitialTimerState.Running);

            Events.Game.Evolution.OnEvolved.Dispatch(previousTamagotchiID, newTamagotchiID);
        }

        public void Clear()
        {
            tamagotchiEvolutionPoints.Clear();
            // Uses the current tamagotchi's phase, not the starter's as the constructor does.
            EvolutionPhaseID nextPhase = CurrentTamagotchiID.EvolutionPhaseID.NextEvolutionPhaseID;
            // With no next phase the timer is zero and finishes at once.
            evolveTimer = new PersistentTimer(nextPhase != null ? nextPhase.TimeSpanRequired : TimeSpan.Zero, InitialTimerState.Running);
        }

        [TweakAction]
        public void CompleteEvolveTimer()
        {
            // Finishes the timer at once, so CanEvolve turns true if a next phase exists.
            evolveTimer.SetRemainingTime(0);
        }

        [TweakAction]
        private void CompleteEvolveTimerIn5Seconds()
        {
            evolveTimer.SetRemainingTime(5.0f);
        }

        [TweakAction]
        private void ResetPoints()
        {
            // Clears the points but leaves the timer running.
            tamagotchiEvolutionPoints.Clear();
        }
    }
}
