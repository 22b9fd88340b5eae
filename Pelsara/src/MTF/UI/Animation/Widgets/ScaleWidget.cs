/*
 * Shows and hides its object by tweening the transform between scale 1 and a collapsed scale where
 * only the flagged axes are 0. Both methods first kill running tweens on the transform without
 * completing them, so a new call takes over at once.
 */
using DG.Tweening;
using UnityEngine;

namespace Pelsara.MTF.UI.Animation.Widgets
{
    public class ScaleWidget : Pelsara.Framework.UserInterface.AnimatedWidget
    {
        [SerializeField] private float duration = 0.2f;                         
        [SerializeField] private Ease easeShow = Ease.OutBack;                            
        [SerializeField] private Ease easeHide = Ease.InBack;                   
        [SerializeField] private bool scaleX = true;
        [SerializeField] private bool scaleY = true;
        [SerializeField] private bool scaleZ = true;

        private Vector3 GetZeroScale()
        {
            // Unflagged axes stay at 1; e.g. only scaleY gives (1, 0, 1), a vertical collapse.
            float x = scaleX ? 0 : 1;
            float y = scaleY ? 0 : 1;
            float z = scaleZ ? 0 : 1;
            return new Vector3(x, y, z);
        }

        public override void Hide(bool instant, System.Action onCompleteCallback)
        {
            transform.DOKill(false);
            if (!instant)
            {
                // The animated hide leaves the object active; only the instant path deactivates
                // it.
                transform.DOScale(GetZeroScale(), duration)
                    .SetEase(easeHide)
                    .OnComplete(() => { onCompleteCallback(); }); 
            }
            else
            {
                transform.localScale = GetZeroScale();
                gameObject.SetActive(false);
                // The instant path calls back synchronously, before Hide returns.
                onCompleteCallback();
            }
        }

        public override void Show(System.Action onCompleteCallback)
        {
            transform.DOKill(false);
            
            // Show always starts from the collapsed scale, even when the object was already
            // visible.
            transform.localScale = GetZeroScale();
            gameObject.SetActive(true);
            transform.DOScale(1, duration)
                .SetEase(easeShow)
                .OnComplete(() => { onCompleteCallback(); }); 
        }
    }
}
