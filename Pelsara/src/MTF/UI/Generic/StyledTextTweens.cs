using DG.Tweening;
using UnityEngine;

namespace Pelsara.MTF.UI.Generic
{
    public delegate string IntToString(int value);

    /// <summary>
    /// DOTween shortcuts for a StyledText; the tweens have the text as target, so DOKill on it
    /// stops them.
    /// </summary>
    public static class StyledTextTweens
    {
        /// <summary>
        /// Counts the shown number from one value to another, writing each whole number through
        /// toString.
        /// </summary>
        public static Tweener DONumber(this StyledText target, int from, int to, float duration, IntToString toString)
        {
            float value = from;
            target.Text = toString(from);
            return DOTween.To(() => value, x =>
            {
                value = x;
                target.Text = toString(Mathf.RoundToInt(x));
            }, to, duration).SetTarget(target);
        }

        /// <summary>
        /// Fades the text from its current alpha to fully opaque.
        /// </summary>
        public static Tweener DOFadeIn(this StyledText target, float duration)
        {
            return DOTween.To(() => target.Alpha, x => target.Alpha = x, 1f, duration).SetTarget(target);
        }
    }
}
