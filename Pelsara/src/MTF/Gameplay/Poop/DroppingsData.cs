/*
 * Tracks, per dropping id, whether that dropping is on screen, creating its DroppingData on first
 * use. IsDroppingVisible compares urgency, less the dropping's offset, with the sheet threshold
 * for the current phase and latches the dropping as shown. ReportDroppingClicked performs the
 * cleanup activity, reports the coins and starts the dropping's cooldown. The pooping activity
 * resets every offset.
 */
using System.Collections.Generic;
using Pelsara.Framework.TweakPanel;
using Pelsara.MTF.Activities;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.General;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Player;
using Pelsara.MTF.Timers;
using Pelsara.MTF.Gameplay.Evolution;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Poop
{
    [TweakableClass("General")]
    public class DroppingsData
    {
        [SerializeField]
        [TweakableField]
        private Dictionary<int, DroppingData> droppings = new Dictionary<int, DroppingData>();

        public DroppingsData()
        {
            // Each new instance adds its own handler to the pooping activity.
            ActivityID.Pooping.OnPerformed += OnPoopingPerformed;
        }

        public void SetDroppingVisible(int droppingId)
        {
            DroppingData data = GetData(droppingId);
            data.SetIsShowing();
        }

        public float GetDroppingUpdateDelay(int droppingId)
        {
            DroppingData data = GetData(droppingId);
            // The delay scales the offset's size. An offset of -0.4 gives 2.0.
            return Mathf.Abs(data.UrgencyOffset * 5.0f);
        }

        public bool IsDroppingVisible(int droppingId)
        {
            DroppingData data = GetData(droppingId);
            // Once shown, a dropping stays shown until it is cleaned up.
            if (data.IsShowing)
                return true;

            if (data.DontShowTimer != null)
                return false;

            EvolutionPhaseID phaseID = Singleton<ActiveTamagotchi>.Instance.TamagotchiID.EvolutionPhaseID;
            if (phaseID == EvolutionPhaseID.Egg)
                return false;

            float urgency = StatType.Urgency.ValueUnclamped - data.UrgencyOffset;
            float showThreshold = 0;
            // The last sheet row matching the phase wins. Without a match, the threshold stays 0.
            for (int i = 0; i < DroppingsSheet.Instance[droppingId].Length; ++i)
            {
                if (DroppingsSheet.Instance[droppingId][i].PhaseID == phaseID)
                {
                    showThreshold = DroppingsSheet.Instance[droppingId][i].ShowThreshold;
                }
            }

            // Trace: urgency -0.2 with offset -0.4 gives 0.2. A threshold of 0.5 exceeds it, so
            // the dropping is shown and latched.
            bool showDroppings = showThreshold > urgency;
            if (showDroppings)
            {
                data.SetIsShowing();
            }
            return showDroppings;
        }

        private DroppingData GetData(int droppingId)
        {
            DroppingData droppingData;
            if (droppings.TryGetValue(droppingId, out droppingData))
                return droppingData;

            droppingData = new DroppingData();
            droppings[droppingId] = droppingData;
            return droppingData;
        }

        public void ReportDroppingClicked(int droppingId)
        {
            ActivityPerformResult result = ActivityID.CleanupDropping.Perform(1.0f ,ActivityPerformOptions.None);
            // On a failed cleanup the dropping keeps its state and no coins are reported.
            if (!result)
                return;

            VirtualTransactionEvents.SendAddCurrency(
                VirtualTransactionEvent.VirtualTransactionType.collect_poo,
                CurrencyID.Coins,
                result.CoinsGainedAmount);

            DroppingData data = GetData(droppingId);
            data.StartDontShowTimer();
        }

        public void Clear()
        {
            // Removes all state. Entries are recreated on demand with defaults.
            droppings.Clear();
        }

        private void OnPoopingPerformed()
        {
            foreach (DroppingData data in droppings.Values)
            {
                // Resets every offset to zero so later checks use raw urgency.
                data.ResetUrgencyOffset();
            }
        }
    }
}
