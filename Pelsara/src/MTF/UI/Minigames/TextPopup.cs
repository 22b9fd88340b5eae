/*
 * Shows a pooled text at the canvas point under a world position. It grows in, drifts up and
 * shrinks away, then despawns itself back to the pool. Initialize converts the position, sets the
 * text and starts one tween sequence, and that sequence's completion hands the object back.
 */
using DG.Tweening;
using Pelsara.MTF.UI.Generic;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.MTF.UI.Minigames
{
    /// <summary>
    /// A pooled text that pops up over a point of the game world, drifts up and goes back to its pool.
    /// </summary>
    public class TextPopup : MonoBehaviour
    {
        [SerializeField] private StyledText text;
        /// <summary>
        /// Distance in canvas-local units that the text rises over the whole duration.
        /// </summary>
        [SerializeField] private float riseDistance = 60f;
        [SerializeField] private float duration = 0.8f;

        public void Initialize(Vector3 worldPosition, UnityEngine.Camera gameCamera, RectTransform canvasRect, string value)
        {
            Canvas canvas = canvasRect.GetComponentInParent<Canvas>();
            // With no canvas, or with an overlay canvas, the UI camera is null, which is what the
            // conversion expects for screen-space overlay.
            UnityEngine.Camera uiCamera = canvas != null ? canvas.worldCamera : null;
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, gameCamera.WorldToScreenPoint(worldPosition), uiCamera, out localPoint);

            text.Text = value;
            transform.localPosition = localPoint;
            transform.localScale = Vector3.zero;

            Sequence sequence = DOTween.Sequence();
            // With the default 0.8 seconds, the text grows over 0.24 s while it rises over the
            // full 0.8 s. Because the shrink is appended after that longer rise, it runs from 0.8
            // s to 0.96 s.
            sequence.Append(transform.DOScale(Vector3.one, duration * 0.3f).SetEase(Ease.OutBack));
            sequence.Join(transform.DOLocalMoveY(localPoint.y + riseDistance, duration).SetEase(Ease.OutQuad));
            sequence.Append(transform.DOScale(Vector3.zero, duration * 0.2f).SetEase(Ease.InSine));
            // The despawn runs only when the sequence completes, so the object returns to the pool
            // once it is fully shrunk.
            sequence.OnComplete(() => SimplePool.Despawn(this));
        }
    }
}
