/*
 * Per-dropping state: whether it is shown, an urgency offset, and a cooldown timer started when it
 * is cleaned up.
 */
using System;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Timers;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Poop
{
    public class DroppingData
    {
        [SerializeField]
        private bool isShowing = false;

        [SerializeField]
        private float urgencyOffset = 0.0f;

        [SerializeField]
        private PersistentTimer dontShowTimer;

        public bool IsShowing { get { return isShowing; } }
        public float UrgencyOffset { get { return urgencyOffset; } }

        public void ResetUrgencyOffset()
        {
            urgencyOffset = 0.0f;
        }

        public PersistentTimer DontShowTimer
        {
            get
            {
                // An expired timer is dropped here, so callers see null once the cooldown is over.
                if (dontShowTimer != null && dontShowTimer.IsFinished)
                    dontShowTimer = null;

                return dontShowTimer;
            }
        }

        public void StartDontShowTimer()
        {
            isShowing = false;
            // The offset is never positive. Urgency -0.4 stores -0.4, while 0.3 stores 0.
            urgencyOffset = Mathf.Min(0.0f, StatType.Urgency.ValueUnclamped);
            dontShowTimer = new PersistentTimer(
                TimeSpan.FromMilliseconds(GeneralSheet.Droppings.RespawnDuration * 1000.0f),
                InitialTimerState.Running);
        }

        public void SetIsShowing()
        {
            isShowing = true;
        }

        public override string ToString()
        {
            return string.Format(
                "IsShowing: {0}, UrgencyOffset: {1}, DontShowTimer: {2}",
                isShowing,
                urgencyOffset,
                dontShowTimer);
        }
    }
}
