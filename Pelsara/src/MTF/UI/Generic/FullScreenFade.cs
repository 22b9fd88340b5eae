namespace Pelsara.MTF.UI.Generic
{
    using DG.Tweening;
    using General;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// A colour over the whole screen, faded in to hide a change and out again. Enabled from a fade
    /// in until its fade out ends, so callers can wait on isActiveAndEnabled.
    /// </summary>
    public class FullScreenFade : SingletonBehaviour<FullScreenFade>
    {
        [SerializeField]
        private Graphic fadeGraphic = null;
        [SerializeField]
        private Color defaultColor = Color.black;

        protected override void Awake()
        {
            base.Awake();
            SetShowing(false);
        }

        public Tween FadeIn(float duration)
        {
            return FadeIn(duration, defaultColor, false);
        }

        /// <summary>
        /// Fades to the colour; fromClear starts from transparent even when a fade is still showing.
        /// </summary>
        public Tween FadeIn(float duration, Color color, bool fromClear)
        {
            float startAlpha = fromClear || !enabled ? 0f : fadeGraphic.color.a;
            SetShowing(true);
            fadeGraphic.DOKill();
            fadeGraphic.color = new Color(color.r, color.g, color.b, startAlpha);
            return fadeGraphic.DOFade(1f, duration);
        }

        public Tween FadeOut(float duration)
        {
            fadeGraphic.DOKill();
            return fadeGraphic.DOFade(0f, duration).OnComplete(() => SetShowing(false));
        }

        private void SetShowing(bool showing)
        {
            enabled = showing;
            fadeGraphic.enabled = showing;
        }
    }
}
