/*
 * Keeps a keyed collection of per-character entries inherited from ItemDictionaryGUI and forwards
 * found and cross-mark requests to the matching entries.
 */
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using System.Collections;

namespace Pelsara.MTF.UI.AR
{
    public class FindableTamagotchiGUIs : ItemDictionaryGUI<TamagotchiID, FindableTamagotchiGUI>
    {
        public IEnumerator FoundTamagotchiEnumerator(TamagotchiID tamagotchiID)
        {
            // An unknown ID logs an error and ends the coroutine at once, so a caller waiting on
            // it continues without any animation.
            if (!Items.TryGetValue(tamagotchiID, out FindableTamagotchiGUI findableTamagotchiGUI))
            {
                Debug.LogError(string.Format("Could not find tamagotchi: {0} in GUIs", tamagotchiID), gameObject);
                yield break;
            }
            
            yield return findableTamagotchiGUI.FoundTamagotchiEnumerator();
        }

        public void ShowCrossMarksOnNotFoundTamagotchis()
        {
            // Entries already found keep their check mark; all others get a cross.
            foreach (var keyValuePair in Items)
            {
                keyValuePair.Value.ShowCrossMarkIfNotFound();
            }
        }

        public void HideCrossMarks()
        {
            foreach (var keyValuePair in Items)
            {
                keyValuePair.Value.HideCrossMark();
            }
        }
    }
}
