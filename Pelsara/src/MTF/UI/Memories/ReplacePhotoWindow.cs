using System;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Gameplay.Photos;
using Pelsara.MTF.Memories;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Memories
{
    /// <summary>
    /// Puts a new photo next to the one a completed moment already has, for the player to choose.
    /// </summary>
    public class ReplacePhotoWindow : SingletonWindow<ReplacePhotoWindow>
    {
        [SerializeField]
        private RawImage oldPhotoImage = null;
        [SerializeField]
        private RawImage newPhotoImage = null;

        private StoredPhoto oldPhoto;
        private Action onNew;
        private Action onOld;

        public static void Open(MemorableMoment moment, Texture2D newPhoto, Action onNew, Action onOld)
        {
            ReplacePhotoWindow window = Instance;
            window.onNew = onNew;
            window.onOld = onOld;
            window.oldPhoto = moment.GetPhoto();
            window.oldPhotoImage.texture = window.oldPhoto.GetTextureInstantly().texture;
            window.newPhotoImage.texture = newPhoto;
            window.Window.Open();
        }

        /// <summary>
        /// The new photo's click.
        /// </summary>
        public void OnNewPhotoClicked()
        {
            Finish(onNew);
        }

        /// <summary>
        /// The old photo's click.
        /// </summary>
        public void OnOldPhotoClicked()
        {
            Finish(onOld);
        }

        private void Finish(Action choice)
        {
            oldPhotoImage.texture = null;
            newPhotoImage.texture = null;
            oldPhoto.UnloadInstantly();
            Window.Close();
            choice?.Invoke();
        }
    }
}
