/*
 * Opens the photo album pages for the active tamagotchi when the wrapped button is clicked.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.PhotoAlbum;
using Pelsara.Framework.Services;
using UnityEngine;

namespace Pelsara.MTF.UI.EvolutionTree.MemorableMoments
{
    public class MemorableMomentsButton : MonoBehaviour, IOnWindowInitialized
    {
        [SerializeField]
        private IconGenericButtonSubPrefab buttonSubPrefab;

        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            // Subscribing on window initialization and unsubscribing in OnDestroy keeps the
            // handler from running after this object is destroyed.
            buttonSubPrefab.OnClickEvent += OnClick;
        }

        private void OnClick()
        {
            // The active tamagotchi is read at click time, not at subscription.
            SingletonBehaviour<PhotoAlbumPagesWindow>.Instance.Open(Pelsara.Framework.Services.Services.ActiveTamagotchi.TamagotchiID);
        }

        private void OnDestroy()
        {
            buttonSubPrefab.OnClickEvent -= OnClick;
        }
    }
}
