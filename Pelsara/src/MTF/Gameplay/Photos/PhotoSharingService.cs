/*
 * Builds a shareable image from a photo. A hidden layout shows the photo, a caption and a
 * shortened share URL, and its own camera renders this into a render texture. The pixels are read
 * into a new texture, stored as a PNG, and the stored file is passed to the platform share sheet.
 * The object and camera are switched off two frames after Awake and the layout is enabled only
 * during SharePhoto. The finally block hides it again and restores the previous active render
 * texture, even if a step throws.
 */
using UnityEngine;
using Pelsara.MTF.UI.Generic;
using UnityEngine.UI;
using Pelsara.MTF.Building;
using Pelsara.Framework.Core;
using Pelsara.Framework.Routines;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Services = Pelsara.Framework.Services;
using Pelsara.Sharing;
using Pelsara.MTF.General;
using Pelsara.Localizations;

namespace Pelsara.MTF.Gameplay.Photos
{
    [ServiceInterface]
    public class PhotoSharingService : SingletonBehaviour<PhotoSharingService>
    {
        [SerializeField]
        UnityEngine.Camera camera;

        [SerializeField]
        RenderTexture renderTexture;

        [SerializeField]
        StyledText captionText;

        [SerializeField]
        StyledText urlText;

        [SerializeField]
        RawImage photoImage;

        protected override void Awake()
        {
            base.Awake();
            Routine.WaitForNumberOfFrames(2, DisableObjects);
        }

        private void DisableObjects()
        {
            camera.enabled = false;
            gameObject.SetActive(false);
        }

        public bool SharePhoto(Texture texture, string caption)
        {
            // The global active render texture is saved so other rendering gets it back
            // afterwards.
            RenderTexture renderTextureActive = RenderTexture.active;

            StoredPhoto storedPhoto;
            try
            {
                // ReadPixels copies from the active render texture, so this assignment must come
                // before it.
                RenderTexture.active = renderTexture;

                photoImage.texture = texture;

                gameObject.SetActive(true);

                captionText.Text = caption;

                string rawUrl = SingletonScriptableObject<BuildEnvironment>.Instance.ShareImageUrl;
                string formattedUrlText = rawUrl.Replace("https://", string.Empty).Replace("http://", string.Empty).Replace("www.", string.Empty).Trim();
                if (formattedUrlText.EndsWith("/"))
                    formattedUrlText = formattedUrlText.Substring(0, formattedUrlText.Length - 1);

                urlText.Text = formattedUrlText;

                camera.Render();

                // The texture matches the render texture's size, so the whole frame is copied from
                // its origin.
                Texture2D sharedTexture = new Texture2D(renderTexture.width, renderTexture.height);
                sharedTexture.ReadPixels(new Rect(0, 0, sharedTexture.width, sharedTexture.height), 0, 0);
                sharedTexture.Apply();

                Singleton<PhotoStorageService>.Instance.StorePhoto(sharedTexture, "shared", "shared", out storedPhoto, PhotoImageType.Png);
                storedPhoto.UnloadInstantly();
            }
            finally
            {
                photoImage.texture = null;
                gameObject.SetActive(false);
                RenderTexture.active = renderTextureActive;
            }

            // Analytics and sharing happen only when storage produced a photo; otherwise the
            // method returns false.
            if (storedPhoto != null)
            {
                Services.Services.AnalyticsService.SendUiInteractionEvent("share", false, true);

                SharePlugin.Instance.Share(LocalizationKeys.MemorableMomentShareRequest.Localized, caption, LocalizationKeys.MemorableMomentShareTitle.Localized, storedPhoto.FilePath);
                return true;
            }

            return false;
        }
    }
}
