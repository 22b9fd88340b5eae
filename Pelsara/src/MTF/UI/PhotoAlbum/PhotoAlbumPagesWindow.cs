using System;
using System.Collections.Generic;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Memories;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.PhotoAlbum
{
    /// <summary>
    /// The album page of one pet: a slot per memorable moment, showing its photo once taken and
    /// the hint picture before. Opened for a new moment, it pays the moment's reward and reports
    /// back when the player closes it.
    /// </summary>
    public class PhotoAlbumPagesWindow : SingletonWindow<PhotoAlbumPagesWindow>
    {
        [SerializeField]
        private RawImage[] momentImages = new RawImage[0];

        private readonly List<ILoadableTexture> shownTextures = new List<ILoadableTexture>();
        private List<MemorableMoment> moments;
        private Action onNewMomentShown;

        public bool IsShowingNewMoment { get; private set; }

        public void Open(TamagotchiID tamagotchiID)
        {
            ShowPage(tamagotchiID);
            Window.Open();
        }

        public void OpenShowingNewMoment(MemorableMoment moment, Action onComplete)
        {
            IsShowingNewMoment = true;
            onNewMomentShown = onComplete;
            moment.GetRewardCurrencyID().PlayerAmount.Add(moment.GetRewardCurrencyAmount());
            Open(moment.TamagotchiID);
        }

        /// <summary>
        /// The close button's click.
        /// </summary>
        public void OnCloseButtonClicked()
        {
            Window.Close();
            ClearPage();
            if (IsShowingNewMoment)
            {
                IsShowingNewMoment = false;
                Action callback = onNewMomentShown;
                onNewMomentShown = null;
                callback?.Invoke();
            }
        }

        /// <summary>
        /// The share button's click of a slot showing a completed moment with its photo.
        /// </summary>
        public void OnShareButtonClicked(int slot)
        {
            moments[slot].Share();
        }

        private void ShowPage(TamagotchiID tamagotchiID)
        {
            ClearPage();
            moments = MemorableMoments.GetMemorableMomentsFor<MemorableMoment>(tamagotchiID);
            for (int i = 0; i < momentImages.Length; i++)
            {
                momentImages[i].gameObject.SetActive(i < moments.Count);
                if (i >= moments.Count)
                {
                    continue;
                }
                ILoadableTexture texture = moments[i].IsComplete && moments[i].HasPhoto() ? moments[i].GetPhoto() : moments[i].IncompleteTexture;
                shownTextures.Add(texture);
                momentImages[i].texture = texture.GetTextureInstantly().texture;
            }
        }

        private void ClearPage()
        {
            foreach (RawImage image in momentImages)
            {
                image.texture = null;
            }
            foreach (ILoadableTexture texture in shownTextures)
            {
                texture.UnloadInstantly();
            }
            shownTextures.Clear();
        }
    }
}
