using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Generic.Pages
{
    /// <summary>
    /// A horizontal scroll rect whose content children are pages. When scrolling brings another
    /// page to the front, the page left is told through IOnPageDeactivated and the new one through
    /// IOnPageActivated. While not interactible, it cannot be scrolled by hand.
    /// </summary>
    [RequireComponent(typeof(ScrollRect))]
    public class PagedScrollRect : MonoBehaviour
    {
        private ScrollRect scrollRect;
        private int currentPage = -1;

        public int CurrentPage => currentPage;

        private void Awake()
        {
            scrollRect = GetComponent<ScrollRect>();
            scrollRect.onValueChanged.AddListener(OnScrollValueChanged);
        }

        private void OnDestroy()
        {
            scrollRect.onValueChanged.RemoveListener(OnScrollValueChanged);
        }

        public void SetInteractible(bool interactible)
        {
            scrollRect.enabled = interactible;
        }

        private void OnScrollValueChanged(Vector2 position)
        {
            int pageCount = scrollRect.content.childCount;
            if (pageCount == 0)
            {
                return;
            }

            int page = Mathf.Clamp(Mathf.RoundToInt(position.x * (pageCount - 1)), 0, pageCount - 1);
            if (page == currentPage)
            {
                return;
            }

            if (currentPage >= 0 && currentPage < pageCount)
            {
                foreach (IOnPageDeactivated deactivated in scrollRect.content.GetChild(currentPage).GetComponentsInChildren<IOnPageDeactivated>())
                {
                    deactivated.Deactivate();
                }
            }

            currentPage = page;
            foreach (IOnPageActivated activated in scrollRect.content.GetChild(page).GetComponentsInChildren<IOnPageActivated>())
            {
                activated.Activate();
            }
        }
    }
}
