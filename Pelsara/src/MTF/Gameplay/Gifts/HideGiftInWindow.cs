/*
 * Hides the gift present through the gifts service while the window holding this component is
 * shown, and shows it again when that window hides.
 */
using Pelsara.Framework.Services;
using Services = Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Gifts
{
    public class HideGiftInWindow : MonoBehaviour, IOnWindowShow, IOnWindowHide
    {
        public void OnWindowShow()
        {
            Services.Services.GiftsService.HideVisual();
        }

        public void OnWindowHide()
        {
            Services.Services.GiftsService.ShowVisual();
        }
    }
}
