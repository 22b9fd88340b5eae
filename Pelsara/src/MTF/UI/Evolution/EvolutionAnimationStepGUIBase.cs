using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.UI.Evolution
{
    /// <summary>
    /// One step of the evolution window: it shows itself, plays its animation, waits for a tap on
    /// it when the step asks for one, then resets and hides again.
    /// </summary>
    public abstract class EvolutionAnimationStepGUIBase : MonoBehaviour, IPointerClickHandler
    {
        private bool tapped;

        /// <summary>
        /// A step that should not be displayed is skipped by the window.
        /// </summary>
        public virtual bool ShouldBeDisplayed
        {
            get { return true; }
        }

        protected virtual bool ShouldWaitForTap
        {
            get { return true; }
        }

        protected abstract IEnumerator ShowAnimatedEnumerator();

        protected abstract void ResetToDefault();

        public IEnumerator ShowEnumerator()
        {
            tapped = false;
            gameObject.SetActive(true);

            yield return ShowAnimatedEnumerator();

            if (ShouldWaitForTap)
            {
                // Taps during the animation do not count.
                tapped = false;
                while (!tapped)
                {
                    yield return null;
                }
            }

            ResetToDefault();
            gameObject.SetActive(false);
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            tapped = true;
        }
    }
}
