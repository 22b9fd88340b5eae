using System;
using Pelsara.MTF.Memories;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Memories
{
    /// <summary>
    /// Shows the photo just taken. Keeping it stores it as the moment's photo; retrying drops it.
    /// </summary>
    public class NewPhotoWindow : SingletonWindow<NewPhotoWindow>
    {
        [SerializeField]
        private RawImage photoImage = null;

        private MemorableMoment moment;
        private Texture2D photo;
        private Action onAccept;
        private Action onRetry;

        public static void Open(MemorableMoment moment, Texture2D photo, Action onAccept, Action onRetry)
        {
            NewPhotoWindow window = Instance;
            window.moment = moment;
            window.photo = photo;
            window.onAccept = onAccept;
            window.onRetry = onRetry;
            window.photoImage.texture = photo;
            window.Window.Open();
        }

        public static void Close()
        {
            Instance.photoImage.texture = null;
            Instance.Window.Close();
        }

        /// <summary>
        /// The keep button's click: the photo is stored before the flow goes on.
        /// </summary>
        public void OnAcceptButtonClicked()
        {
            if (!moment.StorePhoto(photo))
            {
                Debug.LogError("Could not store the photo of " + moment.Name);
            }
            Close();
            onAccept?.Invoke();
        }

        /// <summary>
        /// The retry button's click: the photo is thrown away.
        /// </summary>
        public void OnRetryButtonClicked()
        {
            Close();
            Destroy(photo);
            photo = null;
            onRetry?.Invoke();
        }
    }
}
