/*
 * Lowers the dirty stat over time, in a coroutine that other tutorials yield on.
 */
using System.Collections;
using Pelsara.MTF.Gameplay.Statistics;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    public static class DirtyUtility
    {
        /// <summary>
        /// Lerps from the starting value toward 0 over duration seconds and stops once the value is
        /// at or below dirtyValue. Starting at 1 with target 0.5 and duration 2, it stops after
        /// about one second. If the value is already at or below dirtyValue, it returns at once.
        /// </summary>
        public static IEnumerator DecreaseDirtyOverTime( float dirtyValue, float duration )
        {
            float startDirtyValue = StatType.Dirty.Value;
            float timer = 0;

            while( StatType.Dirty.Value > dirtyValue )
            {
                timer += Time.deltaTime;

                StatType.Dirty.SetValue( Mathf.Lerp( startDirtyValue, 0, timer / duration ) );

                yield return null;
            }
        }
    }
}
