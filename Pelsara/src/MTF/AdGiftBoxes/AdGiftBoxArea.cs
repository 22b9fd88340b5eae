/*
 * Awake hides both the gift box and the spin-waiting object. ShowGiftBox pops the box in with a
 * DOTween scale tween, WaitForSpin switches both objects on with no tween, and HideGiftBox always
 * clears the spin-waiting object before it shrinks the box or switches it off.
 */
using DG.Tweening;
using Pelsara.MTF.General;
using UnityEngine;

namespace Pelsara.MTF.AdGiftBoxes
{
    /// <summary>
    /// The free gift box in the house: it pops up while an ad gift can be had, waits in its spin
    /// pose while the gift wheel runs, and goes away after.
    /// </summary>
    public class AdGiftBoxArea : SingletonBehaviour<AdGiftBoxArea>
    {
        [SerializeField]
        private GameObject giftBox = null;
        [SerializeField]
        private GameObject waitForSpinObject = null;

        public bool IsShowing
        {
            get { return giftBox.activeSelf; }
        }

        public bool IsWaitingForSpin
        {
            get { return waitForSpinObject.activeSelf; }
        }

        protected override void Awake()
        {
            base.Awake();
            giftBox.SetActive(false);
            waitForSpinObject.SetActive(false);
        }

        public void ShowGiftBox()
        {
            if (giftBox.activeSelf)
            {
                return;
            }

            giftBox.SetActive(true);
            // Finishes any tween left on the transform before the scale is reset to zero, so the
            // pop-in from 0 to 1 over 0.5 s is the only tween driving it.
            giftBox.transform.DOKill(true);
            giftBox.transform.localScale = Vector3.zero;
            giftBox.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
        }

        public void HideGiftBox(bool instantly)
        {
            // The spin-waiting object is turned off even when the box is already hidden.
            waitForSpinObject.SetActive(false);
            if (!giftBox.activeSelf)
            {
                return;
            }

            // Finishing the running tween first stops a pop-in that is still scaling the box from
            // overriding an instant hide.
            giftBox.transform.DOKill(true);
            if (instantly)
            {
                giftBox.SetActive(false);
                return;
            }

            // The box stays active during the 0.3 s shrink, so IsShowing reads true until the
            // tween's completion callback switches it off.
            giftBox.transform.DOScale(0f, 0.3f).SetEase(Ease.InBack).OnComplete(() => giftBox.SetActive(false));
        }

        public void WaitForSpin()
        {
            // Unlike ShowGiftBox, this switches the box on at whatever scale it already has, with
            // no pop-in tween.
            giftBox.SetActive(true);
            waitForSpinObject.SetActive(true);
        }
    }
}
