/*
 * Toggles a notification marker to match gift availability each time the house environment
 * finishes loading while the owning window is shown.
 */
using FullSerializer;
using Pelsara.Framework.Services;
using Services = Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Environments;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.Gameplay.Gifts
{
    public class HighlightButtonWhenPresentAvailable : MonoBehaviour, IOnWindowShow, IOnWindowHide
    {
        [SerializeField]
        RectTransform notification;

        public void OnWindowHide()
        {
            EnvironmentScene.House.OnLoadedEvent -= ShowNotification;
        }

        public void OnWindowShow()
        {
            // Subscribing on show and unsubscribing on hide keeps at most one handler attached per
            // showing.
            EnvironmentScene.House.OnLoadedEvent += ShowNotification;
        }

        private void ShowNotification()
        {
            // The marker reflects availability at load time only. It is not refreshed while the
            // house stays loaded.
            notification.gameObject.SetActive(Services.Services.GiftsService.GiftAvailable);
        }
    }
}
