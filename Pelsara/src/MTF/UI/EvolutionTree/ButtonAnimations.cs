using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.EvolutionTree
{
    /// <summary>
    /// Press feedback for a tile made of several graphics: they shrink a little while pressed and
    /// spring back on release.
    /// </summary>
    public class ButtonAnimations
    {
        private const float PRESSED_SCALE = 0.9f;

        private readonly Graphic[] graphics;

        public ButtonAnimations(params Graphic[] graphics)
        {
            this.graphics = graphics;
        }

        public void OnPointerDown()
        {
            ScaleTo(PRESSED_SCALE, 0.1f, Ease.OutQuad);
        }

        public void OnPointerUp()
        {
            ScaleTo(1f, 0.3f, Ease.OutBack);
        }

        private void ScaleTo(float scale, float duration, Ease ease)
        {
            for (int i = 0; i < graphics.Length; i++)
            {
                if (graphics[i] == null)
                {
                    continue;
                }

                graphics[i].transform.DOKill();
                graphics[i].transform.DOScale(scale, duration).SetEase(ease);
            }
        }
    }
}
