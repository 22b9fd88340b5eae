/*
 * Fades a top and a bottom shade image over a ScrollRect according to how far its content has
 * scrolled. Awake hooks scroll changes to the alpha update. OnValidate refreshes both shades in
 * the editor and fetches the ScrollRect if Awake has not run. Each shade fades over a distance of
 * four times its own height, and its alpha is capped by maxAlpha.
 */
namespace Pelsara.MTF.UI.Generic
{
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(ScrollRect))]
    [ExecuteInEditMode]
    public class ScrollRectShade : MonoBehaviour
    {
        [SerializeField] private Image shadeImageTop;
        [SerializeField] private Image shadeImageBottom;

        private ScrollRect scrollRect;

        [SerializeField] [Range(0, 1)] private float maxAlpha = 1.0f;

        private void Awake()
        {
            scrollRect = GetComponent<ScrollRect>();
            scrollRect.onValueChanged.AddListener(OnScrollValueChanged);
        }

        /// <summary>
        /// Removes the listener that Awake added.
        /// </summary>
        private void OnDestroy()
        {
            scrollRect.onValueChanged.RemoveAllListeners();
        }

        private void OnScrollValueChanged(Vector2 position)
        {
            UpdateShadeAlpha();
        }

        private void UpdateShadeAlpha()
        {
            UpdateShadeTopAlpha();
            UpdateShadeBottomAlpha();
        }

        private void UpdateShadeBottomAlpha()
        {
            if (shadeImageBottom == null)
            {
                return;
            }

            Rect contentRect = scrollRect.content.rect;
            Rect viewPortRect = scrollRect.viewport.rect;
            Rect shadeRect = shadeImageBottom.rectTransform.rect;

            const float offset = 4;

            // Example: content 1000, viewport 400 and a shade 20 high put the fade start at 1000 -
            // 400 - 80 = 520.
            var yBottomAnchor = contentRect.height - viewPortRect.height - shadeRect.height * offset;

            float yPos = scrollRect.content.anchoredPosition.y;
            var alpha = (yPos - yBottomAnchor) / (shadeRect.height * offset);

            // Mathf.Lerp clamps t to 0..1. With the example above, y at or below 520 gives
            // maxAlpha, y 560 gives half of it, and y 600 gives 0.
            var alphaValue = Mathf.Lerp(maxAlpha, 0, alpha);
            
            var color = shadeImageBottom.color;
            color.a = alphaValue;
            shadeImageBottom.color = color;
        }

        private void UpdateShadeTopAlpha()
        {
            if (shadeImageTop == null)
            {
                return;
            }

            Rect shadeRect = shadeImageTop.rectTransform.rect;

            const float offset = 4;

            float yPos = scrollRect.content.anchoredPosition.y;

            // Example: a shade 20 high gives a fade distance of 80. At y 0 the shade is invisible,
            // at 40 it has half of maxAlpha, and from 80 on it has full maxAlpha.
            var alpha = yPos / (shadeRect.height * offset);
            var alphaValue = Mathf.Lerp(0, maxAlpha, alpha);
            var color = shadeImageTop.color;
            color.a = alphaValue;
            shadeImageTop.color = color;
        }

        private void OnValidate()
        {
            if (scrollRect == null)
            {
                scrollRect = GetComponent<ScrollRect>();
            }

            UpdateShadeAlpha();
        }
    }
}
