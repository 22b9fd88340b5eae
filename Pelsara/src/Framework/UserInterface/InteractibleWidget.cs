/*
 * Tracks whether its window is shown and focused, and reports interactability from the chosen
 * mode.
 */
using Pelsara.Framework.Core.Validation;
using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
    public class InteractibleWidget : GUIWidget
    {
        [SerializeField]
        private InteractibleWhen interactibleWhen = InteractibleWhen.Shown;

        private bool shown, focussed;

        protected override void OnShownEvent(Window window)
        {
            base.OnShownEvent(window);
            // Set only once showing has finished but cleared as soon as hiding starts, so in Shown
            // mode neither transition counts as interactable.
            shown = true;
        }
        
        protected override void OnHideEvent(Window window)
        {
            shown = false;
            base.OnHideEvent(window);
        }
        
        protected override void OnFocusEvent(Window window)
        {
            base.OnFocusEvent(window);
            focussed = true;
        }
        
        protected override void OnUnfocusEvent(Window window)
        {
            focussed = false;
            base.OnUnfocusEvent(window);
        }

        protected virtual bool IsInteractable()
        {
            switch (interactibleWhen)
            {
                case InteractibleWhen.Focussed: return focussed;
                case InteractibleWhen.Shown: return shown;
                // Any other mode counts as always interactable.
                default: return true;
            }
        }
    }
}
