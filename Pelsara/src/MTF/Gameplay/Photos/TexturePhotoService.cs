using UnityEngine;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using Pelsara.MTF.General;


namespace Pelsara.MTF.Gameplay.Photos
{
  /// <summary>
  /// Owns an off-screen camera and render target used to capture screen regions as textures.
  /// </summary>
  [TweakableClass("General")]
  public class TexturePhotoService : SingletonBehaviour<TexturePhotoService>
  {
    #region Inspector

    [SerializeField]
    UnityEngine.Camera photoCamera;

    #endregion
    
    #region Properties

    RenderTexture renderTexture;
    
    #endregion


    protected override void Awake()
    {
      base.Awake();
      
      // Sized to the screen once at startup; later resolution changes only trigger the warning in
      // MakePhoto.
      renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
      photoCamera.targetTexture = renderTexture;
    }


    /// <summary>
    /// Renders a texture from the cameraController and returns it for storage
    /// </summary>
    public Texture2D MakePhoto(Rect screenRect)
    {
      // Store the old render texture and assign ours
      RenderTexture lastRenderTexture = RenderTexture.active;
      // The previous active target is saved first so it can be restored once the pixels are read.
      RenderTexture.active = renderTexture;

      var sourceCamera = Services.CameraController.AspectCamera.Camera;
      
      // Update the transform and settings of the photoCamera. This is necessary,
      // because the camera needs to render Vectrex style. We can't just use the
      // aspectCamera here since it is designed for normal rendering.
      photoCamera.CopyFrom(sourceCamera);
      // CopyFrom is followed by explicit transform copies so the photo matches the source camera's
      // current view.
      photoCamera.transform.position = sourceCamera.transform.position;
      photoCamera.transform.rotation = sourceCamera.transform.rotation;
      if (renderTexture.width != Screen.width || renderTexture.height != Screen.height)
      {
        Debug.LogWarning("renderTexture no longer matches screen (width/position)");
      }
      
      photoCamera.targetTexture = renderTexture;
      photoCamera.Render();
      
      // create a new texture for storing
      int rectWidth = Mathf.RoundToInt(screenRect.width);
      int rectHeight = Mathf.RoundToInt(screenRect.height);
      var photoTexture = new Texture2D(rectWidth, rectHeight);
      // Reads from the active render texture; the rect is rounded to whole pixels, so 10.4 by 20.6
      // becomes 10 by 21.
      photoTexture.ReadPixels(new Rect(Mathf.RoundToInt(screenRect.x), Mathf.RoundToInt(screenRect.y), rectWidth, rectHeight), 0, 0, false);
      // Apply uploads the read pixels so later encoding and display see them. The caller owns the
      // returned texture.
      photoTexture.Apply();
      
      RenderTexture.active = lastRenderTexture;
      
      return photoTexture;
    }
  }
}
