/*
 * Serves as the base for objectives whose progress is a stored counter. Subclasses raise the
 * counter through IncreaseProgress, and it is compared with the record's Count. CheatComplete
 * jumps the counter straight to the target.
 */
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Tools.TypesToEnums;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
    public abstract class IncrementalObjective : Objective
    {
        [SerializeField] private int requiredCount = default;
        [SerializeField] private int currentCount = default;

        protected IncrementalObjective(ObjectiveRecord record) : base(record)
        {
            requiredCount = record.Count;
        }

        public override int CurrentCount => currentCount;
        public override int RequiredCount => requiredCount;

        protected override void CheatComplete()
        {
            currentCount = requiredCount;
        }

        protected void IncreaseProgress()
        {
            IncreaseProgress(1);
        }

        protected void IncreaseProgress(int amount)
        {
            // The target is checked only before adding, so a call made from below the target adds
            // the full amount: with 4 of 5 done, IncreaseProgress(3) gives 7.
            if (currentCount >= RequiredCount)
            {
                return;
            }

            currentCount += amount;
            ReportProgress();
        }
    }
}
