using System.Collections;
using DG.Tweening;
using Pelsara.MTF.General;
using UnityEngine;

namespace Pelsara.MTF.AdGiftBoxes
{
    /// <summary>
    /// The flower wheel of the gift: it spins a few turns and stops with the drawn slot on top,
    /// glowing while it waits for a spin.
    /// </summary>
    public class AdGiftBoxFlowerVisual : SingletonBehaviour<AdGiftBoxFlowerVisual>
    {
        [SerializeField]
        private Transform wheel = null;
        [SerializeField]
        private GameObject glow = null;
        [SerializeField]
        private int slotCount = 8;
        [SerializeField]
        private int fullTurns = 3;
        [SerializeField]
        private float spinDuration = 3f;

        public void ShowGlow()
        {
            glow.SetActive(true);
        }

        public void HideGlow()
        {
            glow.SetActive(false);
        }

        /// <summary>
        /// Slot i sits at i * 360 / slotCount degrees; the wheel ends there after the full turns.
        /// </summary>
        public IEnumerator SpinToSlotEnumerator(int slot)
        {
            HideGlow();
            float start = wheel.localEulerAngles.z;
            float target = slot * 360f / slotCount;
            float angle = fullTurns * 360f + ((target - start) % 360f + 360f) % 360f;
            yield return DOVirtual.Float(0f, angle, spinDuration, value => wheel.localEulerAngles = new Vector3(0f, 0f, start + value)).SetEase(Ease.OutCubic).WaitForCompletionEnumerator();
            wheel.localEulerAngles = new Vector3(0f, 0f, target);
        }
    }
}
