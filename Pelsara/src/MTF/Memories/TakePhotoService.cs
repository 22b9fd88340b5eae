/*
 * Runs the photo flow for a memorable moment. MakePhotoOf stores the moment and the finish
 * callback, enters the in-sequence game state and opens the camera window. When that window
 * closes, the path splits: no photo ends the flow. Otherwise a white flash leads to either a
 * new-photo window or a replace window, shown when a completed moment already has a photo. Every
 * path ends in PhotoFlowFinished, which leaves the game state and calls the stored callback once.
 */
using System;
using DG.Tweening;
using Pelsara.Framework.Services;
using Pelsara.MTF.General;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Memories;
using Pelsara.MTF.UI.PhotoAlbum;
using UnityEngine;

namespace Pelsara.MTF.Memories {
    [ServiceInterface]
    public class TakePhotoService : AutoRegisterService<TakePhotoService> {

        private MemorableMoment memorableMoment;
        private Action<MemorableMoment> onFinishedCallback;
        private Texture2D newPhotoTexture;

        public void MakePhotoOf(MemorableMoment memorableMoment, Action<MemorableMoment> onFinishedCallback) {
            this.memorableMoment = memorableMoment;
            this.onFinishedCallback = onFinishedCallback;

            GameState.InSequence.Activate(this);
            TakeNewPhoto();
        }

        private void TakeNewPhoto() {
            SingletonBehaviour<TakePhotoWindow>.Instance.Open(memorableMoment, OnTakePhotoWindowClosed);
        }

        /// <summary>
        /// madePhoto false means the camera window was cancelled, so the flow ends with no photo
        /// stored.
        /// </summary>
        private void OnTakePhotoWindowClosed(bool madePhoto, Texture2D photoTexture) {
            if (!madePhoto) {
                PhotoFlowFinished();
                return;
            }

            newPhotoTexture = photoTexture;

            // The flash fades to white in 0.1s, waits 0.3s, swaps the windows while the screen is
            // white, then fades out over 0.3s.
            var sequence = DOTween.Sequence();
            sequence.Append(SingletonBehaviour<FullScreenFade>.Instance.FadeIn(0.1f, Color.white, true));
            sequence.AppendInterval(0.3f);
            sequence.AppendCallback(() => {
                // A moment that is incomplete or has no photo yet goes straight to the new photo.
                // Otherwise the old and new photos are compared.
                if (!memorableMoment.IsComplete || !memorableMoment.HasPhoto()) {
                    ShowNewPhoto();
                }
                else {
                    ReplacePhotoWindow.Open(memorableMoment, newPhotoTexture, OnNewPhotoClicked, OnOldPhotoClicked);
                }
            });
            sequence.Append(SingletonBehaviour<FullScreenFade>.Instance.FadeOut(0.3f));
        }

        private void ShowNewPhoto() {
            NewPhotoWindow.Open(memorableMoment, newPhotoTexture, OnAcceptPhotoClicked, OnRetryPhotoClicked);
        }

        private void OnNewPhotoClicked() {
            ShowNewPhoto();
        }

        private void OnOldPhotoClicked() {
            if (newPhotoTexture != null) {
                // Keeping the old photo means the new texture is destroyed and the reference is
                // cleared.
                UnityEngine.Object.Destroy(newPhotoTexture);
                newPhotoTexture = null;
            }

            PhotoFlowFinished();
        }

        private void OnAcceptPhotoClicked() {
            // The first accepted photo completes the moment and opens the album at it, and the
            // flow finishes when the reward is done. A retake on a completed moment finishes at
            // once.
            if (!memorableMoment.IsComplete) {
                memorableMoment.SetComplete();

                SingletonBehaviour<PhotoAlbumPagesWindow>.Instance.OpenShowingNewMoment(memorableMoment, OnRewardComplete);
            }
            else {
                PhotoFlowFinished();
                NewPhotoWindow.Close();
            }
        }

        private void OnRetryPhotoClicked() {
            memorableMoment.OnPhotoRetry();
            // Notifies the moment of the retry and then opens the camera window again. The game
            // state and the callback stay as they are.
            TakeNewPhoto();
        }

        private void OnRewardComplete() {
            PhotoFlowFinished();
        }

        private void PhotoFlowFinished() {
            // Deactivates with this as the owner, matching the Activate in MakePhotoOf. The
            // callback is cleared after it is invoked, so it runs at most once per flow.
            GameState.InSequence.Deactivate(this);
            if (onFinishedCallback != null) {
                onFinishedCallback.Invoke(memorableMoment);
            }
            onFinishedCallback = null;
        }
    }
}
