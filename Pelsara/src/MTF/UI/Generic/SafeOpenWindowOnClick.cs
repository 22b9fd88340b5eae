using Pelsara.Framework.UserInterface.Utilities;
using Pelsara.MTF.GameStateMachines;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// Opens its window on click only when that is safe: not while a sequence plays or a window or
    /// environment loads. Subclasses add to the navigation itself.
    /// </summary>
    public class SafeOpenWindowOnClick : OpenWindowOnClick
    {
        public override void OnPointerClick(PointerEventData eventData)
        {
            if (GameState.InSequence.IsInState || GameState.LoadingWindow.IsInState || GameState.LoadingEnvironment.IsInState)
            {
                return;
            }
            PerformNavigation();
        }

        protected virtual void PerformNavigation()
        {
            base.OnPointerClick(null);
        }
    }
}
