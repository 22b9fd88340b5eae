/*
 * Draws one tamagotchi tile in the evolution tree: a 3D avatar when unlocked, an old-school avatar
 * when locked, a background color and an alert badge. Initialize stores the ID and its textures,
 * and window show and focus refresh the tile. A click opens the info window for that ID, and
 * pointer down and up feed a ButtonAnimations helper built in Awake. ShowUnlockingAnimation forces
 * the locked look, then crossfades to the unlocked one.
 */
using UnityEngine;
using System.Collections;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.General;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.UI.AlertIcons;
using Pelsara.MTF.UI.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace Pelsara.MTF.UI.EvolutionTree
{
    public class EvolutionTreeTamagotchiGUI : MonoBehaviour, IOnWindowShow, IPointerClickHandler, IOnWindowFocus, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private Image shadowImage;
        [SerializeField]
        private Image backgroundImage;
        [SerializeField]
        private RawImage avatar3DRawImage;
        [SerializeField]
        private RawImage avatarOldSchoolRawImage;
        [SerializeField]
        private Image borderImage;

        [SerializeField]
        private Color unlockedBackgroundColor;
        [SerializeField]
        private Color lockedBackgroundColor;
        [SerializeField]
        private Sprite borderSpriteLocked;
        [SerializeField]
        private Sprite borderSpriteUnlocked;
        [SerializeField]
        private AlertIconSubPrefab alertIconSubPrefab;

        /// <summary>
        /// Built in Awake, so the pointer handlers rely on Awake having run.
        /// </summary>
        private ButtonAnimations buttonAnimations;
        private TamagotchiID tamagotchi;

        #region UDPATE METHODS
        private void Awake()
        {
            buttonAnimations = new ButtonAnimations(shadowImage, avatar3DRawImage, backgroundImage, borderImage);
        }
        #endregion

        #region Initialize Methods
        public void Initialize(TamagotchiID targetItem)
        {
            tamagotchi = targetItem;

            avatar3DRawImage.texture = tamagotchi.Avatar3DTexture.Texture;
            avatarOldSchoolRawImage.texture = tamagotchi.AvatarOldSchoolTexture.Texture;

            UpdateAvatar();
        }
        #endregion

        void IOnWindowShow.OnWindowShow()
        {
            UpdateAvatar();
        }

        private void UpdateAvatar()
        {
            // The tile can be shown before Initialize, when there is no ID yet.
            if (tamagotchi == null)
            {
                return;
            }

            SetLockedState(tamagotchi.IsLocked);

            alertIconSubPrefab.SetVisible(tamagotchi.HasAlert);
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            SingletonBehaviour<TamagotchiInfoWindow>.Instance.Open(tamagotchi);
        }

        /// <summary>
        /// Focus refreshes only the badge and leaves the locked look as it was.
        /// </summary>
        void IOnWindowFocus.OnWindowFocus()
        {
            if (tamagotchi == null)
            {
                return;
            }

            alertIconSubPrefab.SetVisible(tamagotchi.HasAlert);
        }

        public void SetLockedState(bool isLocked)
        {
            // Alpha is restored to 1 first because the unlock animation fades these images;
            // without this, a faded avatar would stay transparent when shown again.
            avatar3DRawImage.SetAlpha(1);
            avatarOldSchoolRawImage.SetAlpha(1);
            // Exactly one avatar is active: locked shows the old-school one and unlocked shows the
            // 3D one.
            avatar3DRawImage.gameObject.SetActive(!isLocked);
            avatarOldSchoolRawImage.gameObject.SetActive(isLocked);
            borderImage.sprite = borderSpriteUnlocked;
            backgroundImage.color = !isLocked ? unlockedBackgroundColor : lockedBackgroundColor;
        }

        public void ShowUnlockingAnimation(float delay)
        {
            alertIconSubPrefab.SetVisible(false);
            // Starting from the locked look gives the crossfade a known first frame, whatever the
            // tile showed before.
            SetLockedState(true);
            Routine.Start(UnlockingAnimationEnumerator(delay));
        }

        private IEnumerator UnlockingAnimationEnumerator(float delay)
        {
            yield return new WaitForSeconds(delay);
            // The 3D avatar and the shadow are switched on fully transparent so they can fade in
            // over the old-school avatar.
            avatar3DRawImage.SetAlpha(0);
            avatar3DRawImage.gameObject.SetActive(true);
            shadowImage.SetAlpha(0);
            shadowImage.gameObject.SetActive(true);
            // Each tween lasts one second and all four start together, so awaiting only the shadow
            // fade covers them all.
            avatarOldSchoolRawImage.DOFade(0, 1);
            avatar3DRawImage.DOFade(1, 1);
            backgroundImage.DOColor(unlockedBackgroundColor, 1);
            yield return shadowImage.DOFade(1, 1).WaitForCompletionEnumerator();
            alertIconSubPrefab.SetVisible(false);
            // Sets the final look, switching off the faded old-school avatar and restoring both
            // alphas.
            SetLockedState(false);
            alertIconSubPrefab.SetVisible(false);
        }

        #region IOnPointerDown/UpHandler Implement
        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            buttonAnimations.OnPointerDown();
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            buttonAnimations.OnPointerUp();
        }
        #endregion
    }
}
