using System;
using Pelsara.Framework.Services;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Gameplay.Photos;
using Pelsara.MTF.General;
using Pelsara.MTF.Memories;
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.Memories
{
    /// <summary>
    /// Shows a moment through its camera with a photo frame; the photo button takes the picture of
    /// the framed part of the screen, the close button leaves without one. Either way the window
    /// closes and reports to the caller once.
    /// </summary>
    public class TakePhotoWindow : SingletonWindow<TakePhotoWindow>
    {
        [SerializeField]
        private RectTransform photoFrame = null;

        private Action<bool, Texture2D> onClosed;

        public void Open(MemorableMoment moment, Action<bool, Texture2D> onClosed)
        {
            this.onClosed = onClosed;
            Services.CameraController.MoveToCameraPosition(moment.CameraPosition, CameraMovementType.Interpolate);
            Window.Open();
        }

        /// <summary>
        /// The photo button's click.
        /// </summary>
        public void OnPhotoButtonClicked()
        {
            Finish(true, SingletonBehaviour<TexturePhotoService>.Instance.MakePhoto(FrameScreenRect()));
        }

        /// <summary>
        /// The close button's click.
        /// </summary>
        public void OnCloseButtonClicked()
        {
            Finish(false, null);
        }

        /// <summary>
        /// The frame on the overlay canvas, where world units are screen pixels.
        /// </summary>
        private Rect FrameScreenRect()
        {
            Rect rect = photoFrame.rect;
            Vector3 position = photoFrame.position;
            Vector3 scale = photoFrame.lossyScale;
            return new Rect(position.x + rect.x * scale.x, position.y + rect.y * scale.y, rect.width * scale.x, rect.height * scale.y);
        }

        private void Finish(bool madePhoto, Texture2D photo)
        {
            Action<bool, Texture2D> callback = onClosed;
            onClosed = null;
            Window.Close();
            if (callback != null)
            {
                callback(madePhoto, photo);
            }
        }
    }
}
