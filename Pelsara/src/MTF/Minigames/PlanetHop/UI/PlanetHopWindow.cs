using System.Collections;
using Pelsara.MTF.UI.Minigames;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.Minigames.PlanetHop.UI
{
    /// <summary>
    /// Overlay for Planet Hop: a press anywhere on it makes the player jump, the first one also
    /// starts the game.
    /// </summary>
    public class PlanetHopWindow : MinigameWindow<PlanetHopManager>, IPointerDownHandler
    {
        private int clickCount;

        protected override MinigameID MinigameID => MinigameID.PlanetHop;

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            clickCount++;
            if (Manager != null && !IsGameIntroRunning)
                Manager.OnUserTap();
        }

        /// <summary>
        /// Completes on the first press after the call.
        /// </summary>
        public IEnumerator WaitForClick()
        {
            int fromClickCount = clickCount;
            while (fromClickCount == clickCount)
                yield return null;
        }
    }
}
