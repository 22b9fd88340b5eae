using DG.Tweening;
using UnityEngine;

namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// A bar filled from the left: Value 0 is empty, 1 is full; values outside are clamped.
    /// </summary>
    public class ProgressBarGUI : MonoBehaviour
    {
        [SerializeField] private RectTransform fill;
        [SerializeField, Range(0f, 1f)] private float value;

        public float Value
        {
            get { return value; }
            set
            {
                this.value = Mathf.Clamp01(value);
                fill.anchorMin = new Vector2(0f, fill.anchorMin.y);
                fill.anchorMax = new Vector2(this.value, fill.anchorMax.y);
            }
        }

        public Tweener DOValue(float endValue, float duration)
        {
            return DOTween.To(() => Value, x => Value = x, endValue, duration);
        }
    }
}
