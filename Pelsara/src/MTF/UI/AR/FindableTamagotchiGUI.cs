/*
 * Shows one findable character's avatar in a list and animates it when it is found. Initialize
 * sets the avatar tinted with the not-found color and hides all marks; FoundTamagotchiEnumerator
 * turns it white, shows the check mark and plays a godray pop with particles. The check mark's
 * active state is the only record of being found, so ShowCrossMarkIfNotFound only skips entries
 * whose found animation has already started.
 */
using System.Collections;
using DG.Tweening;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.AR
{
    public class FindableTamagotchiGUI : MonoBehaviour, IItemGUI<TamagotchiID>
    {
        [SerializeField] private RawImage avatar3DRawImage;
        [SerializeField] private Color notFoundColor;
        [SerializeField] private GameObject checkMark;
        [SerializeField] private GameObject crossMark;
        [SerializeField] private GameObject godray;

        [SerializeField] private ParticleSystemControllerSubPrefab particleSubPrefab;

        private TamagotchiID tamagotchi;

        public void Initialize(TamagotchiID targetItem)
        {
            tamagotchi = targetItem;

            avatar3DRawImage.texture = tamagotchi.Avatar3DTexture.Texture;
            avatar3DRawImage.color = notFoundColor;
            
            checkMark.SetActive(false);
            crossMark.SetActive(false);
            godray.SetActive(false);
        }
        
        /// <summary>
        /// Coroutine of about 1.1 s: a 0.3 s overshooting scale up, 0.5 s after particles start,
        /// then a 0.3 s scale down, after which the godray is disabled.
        /// </summary>
        public IEnumerator FoundTamagotchiEnumerator()
        {
            avatar3DRawImage.color = Color.white;
            checkMark.SetActive(true);
            
            godray.SetActive(true);
            godray.transform.localScale = Vector3.zero;
            yield return godray.transform.DOScale(1.3f, 0.3f).SetEase(Ease.OutBack).WaitForCompletionEnumerator();

            particleSubPrefab.Instance.Play();
            yield return new WaitForSeconds(0.5f);
            
            yield return godray.transform.DOScale(0f, 0.3f).SetEase(Ease.InBack).WaitForCompletionEnumerator();
            godray.SetActive(false);
        }

        public void ShowCrossMarkIfNotFound()
        {
            // An active check mark means found, so no cross is added.
            if (!checkMark.activeSelf)
            {
                crossMark.SetActive(true);
            }
        }

        public void HideCrossMark()
        {
            crossMark.SetActive(false);
        }
    }
}
