/*
 * Lets coroutines wait for a tap: clicks on any instance bump one shared static count, and
 * WaitForTap yields frames until that count changes.
 */
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine;

namespace Pelsara.MTF.Minigames.MatchThree.UI {
    public class MatchThreeTapCollider : MonoBehaviour, IPointerClickHandler {
        private static int tapCount = 0;

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData) {
            ++tapCount;
        }

        public IEnumerator WaitForTap() {
            int fromTapCount = tapCount;

            while (fromTapCount == tapCount) {
                yield return null;
            }
        }
    }
}
