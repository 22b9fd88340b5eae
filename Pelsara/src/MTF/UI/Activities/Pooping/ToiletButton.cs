using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.UI.Activities.Pooping
{
    /// <summary>
    /// The toilet in the bathroom: tapping it sits the pet on it, in the toilet window.
    /// </summary>
    public class ToiletButton : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            Services.WindowService.Open(WindowID.Toilet);
        }
    }
}
