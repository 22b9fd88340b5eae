/*
 * Keeps one friend's picture and name on the level map, pinned over a world object. Initialize
 * shows the default picture and the name at once, then swaps in the profile picture when it
 * arrives. FollowWorldTransform stores the target and offset, and SetPositionOnWorldTransform must
 * then be called each frame to move the icon there. AnimateIn pops the icon in by scaling it.
 */
using DG.Tweening;
using Pelsara.Framework.Services;
using Pelsara.Framework.Social.Facebook;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Leveling.PlayerIcons
{
    /// <summary>
    /// A player's picture and name on the level map, kept over a world transform: each frame the
    /// window places it at that transform's screen position plus an offset.
    /// </summary>
    public class PlayerIconGUI : MonoBehaviour, IItemGUI<FacebookUser>
    {
        [SerializeField]
        private RawImage pictureRawImage = null;
        [SerializeField]
        private Texture defaultPicture = null;
        [SerializeField]
        private StyledText nameText = null;

        /// <summary>
        /// The user the icon shows now. The late picture callback compares against it.
        /// </summary>
        private FacebookUser user;
        private Transform worldTransform;
        private Vector2 offset;

        void IItemGUI<FacebookUser>.Initialize(FacebookUser user)
        {
            this.user = user;
            // Resetting first stops a reused icon from briefly showing the previous user's
            // picture.
            pictureRawImage.texture = defaultPicture;
            // A null user gets an empty name and keeps the default picture.
            nameText.Text = user != null ? user.Name : string.Empty;

            if (user == null || string.IsNullOrEmpty(user.PictureUrl))
            {
                return;
            }

            // The picture arrives later; an icon given to another user meanwhile keeps its own.
            user.GetUserProfilePicture(picture =>
            {
                if (this.user == user && picture != null)
                {
                    pictureRawImage.texture = picture;
                }
            });
        }

        public void FollowWorldTransform(Transform worldTransform, Vector2 offset)
        {
            this.worldTransform = worldTransform;
            this.offset = offset;
        }

        public void SetPositionOnWorldTransform(RectTransform canvasRectTransform)
        {
            // An icon that was never given a target keeps its current position.
            if (worldTransform == null)
            {
                return;
            }

            // The point goes from world to screen through the game camera, then from screen to
            // canvas-local through the UI camera, so both cameras must match what is on screen.
            UnityEngine.Camera worldCamera = Services.CameraController.CurrentCamera;
            Vector2 screenPoint = worldCamera.WorldToScreenPoint(worldTransform.position);
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, screenPoint, Services.WindowService.UICamera, out localPoint);
            ((RectTransform)transform).anchoredPosition = localPoint + offset;
        }

        public void AnimateIn()
        {
            // DOKill(true) completes any running scale tween first, so a repeated call always
            // restarts from zero.
            transform.DOKill(true);
            transform.localScale = Vector3.zero;
            // Grows from 0 to 1 over 0.3 seconds, and OutBack overshoots slightly before settling.
            transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
        }
    }
}
