using System.Collections;
using Pelsara.MTF.UI.Minigames;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.Minigames.Stack.UI
{
    /// <summary>
    /// Overlay for Stack: the first platform waits for the intro popup, then a press anywhere on
    /// the window drops the moving platform.
    /// </summary>
    public class StackWindow : MinigameWindow<StackManager>, IPointerDownHandler
    {
        protected override MinigameID MinigameID => MinigameID.Stack;

        protected override void OnMinigameSceneLoad()
        {
            base.OnMinigameSceneLoad();

            ShowGameIntroPopup(null);
        }

        protected override IEnumerator GameIntroEnumerator(GameObject tamagotchiPrefab)
        {
            yield return base.GameIntroEnumerator(tamagotchiPrefab);

            Manager.SetIsIntroPlaying(false);
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            if (Manager != null && !IsGameIntroRunning)
                Manager.OnUserTap();
        }
    }
}
