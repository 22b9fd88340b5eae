/*
 * Resizes or moves a RectTransform so it clears the safe-area insets and a visible ad banner.
 * Update polls the banner state, the safe rect and the screen size, and calls UpdateHeight only
 * when one of them has changed. Each recalculation first restores the position and size captured
 * in Initialize, so the adjustments never add up. It then converts the insets from screen pixels
 * to parent-local units and grows or shrinks the rect according to mode.
 */
namespace Pelsara.MTF.UI.Generic.ScreenHeight
{
    using UnityEngine;
    using UnityEngine.UI;
    using Pelsara.Framework.Services;
    using Pelsara.Framework.UserInterface;
    using UnityEngine.Assertions;
    using Pelsara.SafeAreaPlugin;

    [RequireComponent(typeof(RectTransform))]
    public class ScreenHeightAdapter : MonoBehaviour, IOnWindowShow, IOnWindowInitialized
    {
        [SerializeField] [HideInInspector] private bool grow;

        [SerializeField] private Mode mode;

        private bool lastIsBannerVisible;
        /// <summary>
        /// Captured once in Initialize and restored at the start of every UpdateHeight.
        /// </summary>
        private Vector2 anchoredPosition;
        private Vector2 sizeDelta;
        private int lastScreenWidth;
        private int lastScreenHeight;
        private bool isInitialized;
        private RectTransform rectTransform;
        private CanvasScaler canvasScaler;
        private Canvas canvas;
        private Rect lastMyRect;
        private Rect lastSafeRect;
        private float topAreaHeight;
        private float bottomAreaHeight;
        /// <summary>
        /// Starts at -1 so that the first Update counts a zero banner height as a change.
        /// </summary>
        private float lastBannerHeight = -1;

        public enum Mode
        {
            ShrinkBoth,
            ShrinkTop,
            ShrinkBottom,
            Grow
        }

        /// <summary>
        /// Runs once. It needs a CanvasScaler on an ancestor, whose Canvas supplies the camera for
        /// the screen-to-local conversion.
        /// </summary>
        private void Initialize()
        {
            if (isInitialized)
            {
                return;
            }

            rectTransform = GetComponent<RectTransform>();
            canvasScaler = GetComponentInParent<CanvasScaler>();
            canvas = canvasScaler.GetComponent<Canvas>();
            anchoredPosition = rectTransform.anchoredPosition;
            sizeDelta = rectTransform.sizeDelta;
            isInitialized = true;
        }

        private void Update()
        {
            Initialize();

            bool isBannerVisible = false;
            float bannerHeight = 0;
            // Until the ads service is ready, the banner is treated as hidden with height 0.
            if (Services.References.AdsService.IsReady)
            {
                isBannerVisible = Services.AdsService.Banners.IsVisible;
                if (isBannerVisible)
                {
                    bannerHeight = Services.AdsService.Banners.BannerHeight;
                }
            }

            Rect safeRect = SafeArea.GetRect();

            int screenWidth = Screen.width;
            int screenHeight = Screen.height;
            if (isBannerVisible != lastIsBannerVisible
                || lastBannerHeight != bannerHeight
                || lastScreenWidth != screenWidth
                || lastScreenHeight != screenHeight
                || lastSafeRect != safeRect)
            {
                lastIsBannerVisible = isBannerVisible;
                lastBannerHeight = bannerHeight;
                lastScreenWidth = screenWidth;
                lastScreenHeight = screenHeight;
                lastSafeRect = safeRect;

                UpdateHeight(bannerHeight, safeRect);
            }
        }

        private void UpdateHeight(float bannerHeight, Rect safeRect)
        {
            if (this == null || rectTransform == null)
            {
                return;
            }

            rectTransform.anchoredPosition = anchoredPosition;
            rectTransform.sizeDelta = sizeDelta;

            // Example: a screen height of 2000 with safeRect y 80 and height 1850 gives a top
            // inset of 80 and a bottom inset of 2000 - 1850 - 80 = 70; a visible banner of 100
            // raises the top to 180.
            float topSafeAreaHeight = safeRect.y;
            float bottomSafeAreaHeight = Screen.height - safeRect.height - safeRect.y;

            topSafeAreaHeight += bannerHeight;

            // With no top inset, no banner and no bottom inset nothing is applied; the values
            // reset above stay in place.
            if (topSafeAreaHeight <= 0 && bottomSafeAreaHeight <= 0)
            {
                return;
            }

            topAreaHeight = ConvertScreenHeightToLocalHeight(topSafeAreaHeight);
            bottomAreaHeight = ConvertScreenHeightToLocalHeight(bottomSafeAreaHeight);

            // Grow changes only rects anchored wholly to the top (anchorMin.y 1) or to the bottom
            // (anchorMax.y 0); other anchorings keep the restored size.
            if (mode == Mode.Grow)
            {
                Vector2 anchorMin = rectTransform.anchorMin;
                if (anchorMin.y == 1)
                {
                    rectTransform.sizeDelta = new Vector2(sizeDelta.x, sizeDelta.y + topAreaHeight);
                }

                Vector2 anchorMax = rectTransform.anchorMax;
                if (anchorMax.y == 0)
                {
                    rectTransform.sizeDelta = new Vector2(sizeDelta.x, sizeDelta.y + bottomAreaHeight);
                }
            }
            else
            {
                // ShrinkBottom drops the top inset and ShrinkTop drops the bottom inset;
                // ShrinkBoth keeps both.
                if (mode == Mode.ShrinkBottom)
                {
                    topAreaHeight = 0;
                }

                if (mode == Mode.ShrinkTop)
                {
                    bottomAreaHeight = 0;
                }

                // Example: stretch anchors 0..1, pivot 0.5, top 100, bottom 40. The size shrinks
                // by 140 and y shifts by -50 + 20 = -30, so the top edge moves down 100 and the
                // bottom edge moves up 40. With both anchors at 1 and pivot 1, only y changes,
                // dropping by the full top inset.
                rectTransform.anchoredPosition = new Vector2(
                    anchoredPosition.x,
                    anchoredPosition.y
                    - rectTransform.anchorMax.y * topAreaHeight * rectTransform.pivot.y
                    + (1 - rectTransform.anchorMin.y) * bottomAreaHeight * (1 - rectTransform.pivot.y));
                rectTransform.sizeDelta = new Vector2(
                    sizeDelta.x,
                    sizeDelta.y
                    - (rectTransform.anchorMax.y - rectTransform.anchorMin.y) * (topAreaHeight + bottomAreaHeight));
            }
        }

        /// <summary>
        /// Maps screen points (0,0) and (0,height) into the parent's local space and returns their
        /// y distance, so canvas scaling is included.
        /// </summary>
        private float ConvertScreenHeightToLocalHeight(float height)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                (RectTransform) rectTransform.parent, new Vector2(0, 0), canvas.worldCamera, out var point1);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                (RectTransform) rectTransform.parent, new Vector2(0, height), canvas.worldCamera, out var point2);

            height = point2.y - point1.y;
            return height;
        }

        void OnDestroy()
        {
            // Passes a zero banner and a full-screen safe rect, which makes both insets 0, so
            // the method returns right after the reset to the cached values.
            UpdateHeight(0, new Rect(0, 0, Screen.width, Screen.height));
        }

        /// <summary>
        /// Runs the same change check immediately when the window is shown.
        /// </summary>
        void IOnWindowShow.OnWindowShow()
        {
            Update();
        }

        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            Update();
        }

        /// <summary>
        /// Turns the hidden serialized grow flag into Mode.Grow and clears it, so the conversion
        /// happens only once.
        /// </summary>
        void OnValidate()
        {
            if (grow)
            {
                mode = Mode.Grow;
                grow = false;
            }
        }
    }
}
