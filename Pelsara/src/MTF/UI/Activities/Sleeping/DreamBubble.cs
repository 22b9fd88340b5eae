/*
 * Pops the bubble in with a DOTween scale and runs a routine that swaps in a random dream texture
 * every dreamDuration seconds; Hide stops that routine and shrinks the bubble before deactivating
 * it. Show and Hide both kill any running scale tween on the transform before starting their own.
 */
using System.Collections;
using DG.Tweening;
using Pelsara.Framework.Routines;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Activities.Sleeping
{
    /// <summary>
    /// The bubble over the sleeping pet: it pops up and shows one dream after another, picked at
    /// random, until hidden.
    /// </summary>
    public class DreamBubble : MonoBehaviour
    {
        [SerializeField]
        private RawImage dreamRawImage = null;
        [SerializeField]
        private Texture[] dreams = new Texture[0];
        [SerializeField]
        private float dreamDuration = 2f;

        private Routine dreamRoutine;

        public void Show()
        {
            gameObject.SetActive(true);
            transform.DOKill(true);
            transform.localScale = Vector3.zero;
            transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack);

            dreamRoutine?.Stop();
            dreamRoutine = Routine.Start(DreamEnumerator());
        }

        public void Hide()
        {
            dreamRoutine?.Stop();
            dreamRoutine = null;

            // A bubble that is already inactive has no shrink to play, so only the routine is
            // stopped.
            if (!gameObject.activeSelf)
            {
                return;
            }

            transform.DOKill(true);
            transform.DOScale(0f, 0.2f).OnComplete(() => gameObject.SetActive(false));
        }

        private IEnumerator DreamEnumerator()
        {
            // With an empty dreams array the loop never runs and the texture stays as it was; the
            // integer Random.Range excludes its upper bound, so the index stays in 0..Length-1.
            while (dreams.Length > 0)
            {
                dreamRawImage.texture = dreams[Random.Range(0, dreams.Length)];
                yield return new WaitForSeconds(dreamDuration);
            }
        }
    }
}
