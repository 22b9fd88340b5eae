/*
 * A saved photo entry that persists its display name, base filename and extension, while its
 * pixels live only in a runtime texture. Disk access goes through PhotoStorageService.Instance.
 * Saving encodes the texture as JPG at quality 95 or as PNG, depending on the extension
 * SetImageType chose. The ILoadable members decode the file back into a new texture and destroy it
 * again on unload. The photo owns its texture: UpdateTexture and Unload destroy the one it holds,
 * and the Texture getter loads synchronously if no loading step ran first.
 */
using System.IO;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.General;
using UnityEngine;


namespace Pelsara.MTF.Gameplay.Photos
{
  public class StoredPhoto : ILoadableTexture
  {
    #region Constants

    /// <summary>
    /// Quality argument for EncodeToJPG, on Unity's 1 to 100 scale.
    /// </summary>
    private const int JPG_COMPRESSION = 95;
    private const string JPG_EXTENSION = ".jpg";
    private const string PNG_EXTENSION = ".png";
    
    #endregion
    
    #region Properties

    [SerializeField]
    string name;
    [SerializeField]
    string filenameNoExtension;
    [SerializeField]
    string extension;
    
    /// <summary>
    /// Excluded from serialization, so a photo restored from a save has no texture until Load runs
    /// or the Texture getter forces a load.
    /// </summary>
    [System.NonSerialized]
    Texture2D texture;


    public string FilenameNoExtension
    {
      get { return filenameNoExtension; }
    }


    public string FileName
    {
      // For example, "beach" with extension ".jpg" gives "beach.jpg". Only SetImageType sets
      // extension, so it is always ".jpg" or ".png".
      get { return filenameNoExtension + extension; }
    }
    
    
    public string FilePath
    {
      get { return Path.Combine(PhotoStorageService.Instance.BaseDataPath, FileName); }
    }
    
    #endregion
    
    #region Public Methods

    public StoredPhoto(string name, string filenameNoExtension, Texture2D texture, PhotoImageType photoImageType = PhotoImageType.Jpg)
    {
      this.name = name;
      this.filenameNoExtension = filenameNoExtension;
      this.texture = texture;
      
      // The extension chosen here decides both the file name and the encoder that GetTextureData
      // uses.
      SetImageType(photoImageType);
    }


    /// <summary>
    /// Sets the photo image type. Automatically adjust the extension accordingly.
    /// </summary>
    /// <param name="photoImageType"></param>
    void SetImageType(PhotoImageType photoImageType)
    {
      switch (photoImageType)
      {
        case PhotoImageType.Jpg:
          extension = JPG_EXTENSION;
          break;
        case PhotoImageType.Png:
          extension = PNG_EXTENSION;
          break;
        default:
          // Any other enum value throws and leaves the previous extension in place.
          throw new System.ArgumentOutOfRangeException("photoImageType", photoImageType, null);
      }
    }


    /// <summary>
    /// Saves this photo and returns whether it was successful.
    /// </summary>
    public bool Save()
    {
      return PhotoStorageService.Instance.SaveData(this);
    }


    /// <summary>
    /// Retrieves the raw texture data for this photo.
    /// </summary>
    /// <returns></returns>
    public byte[] GetTextureData()
    {
      // The format follows the extension: anything not ".jpg" is PNG-encoded. A null texture here
      // throws when the encoder is called on it.
      if (extension == JPG_EXTENSION)
      {
        return texture.EncodeToJPG(JPG_COMPRESSION);
      }
      
      return texture.EncodeToPNG();
    }


    /// <summary>
    /// Updates the texture, if it is different. It will automatically destroy the current texture
    /// if it is different, otherwise it'll do nothing.
    /// </summary>
    /// <param name="texture"></param>
    public void UpdateTexture(Texture2D texture, PhotoImageType photoImageType = PhotoImageType.Jpg)
    {
      // The image type is applied before the identity check, so passing the same texture with a
      // new type still changes the format and file name for the next Save.
      SetImageType(photoImageType);
      
      // Same instance: returning here keeps the texture that is about to be kept from being
      // destroyed.
      if (this.texture == texture)
      {
        return;
      }
      
      if (this.texture != null)
      {
        // The old texture is owned by this photo, so it is destroyed; any outside reference to it
        // becomes unusable.
        GameObject.Destroy(this.texture);
      }
      
      this.texture = texture;
    }


    /// <summary>
    /// Determines whether disk data exists for this stored photo.
    /// </summary>
    public bool ExistsOnDisk
    {
      get { return PhotoStorageService.Instance.ExistsOnDisk(this); }
    }

    #endregion

    
    #region ILoadable

    void ILoadable.Load()
    {
      var bytes = PhotoStorageService.Instance.LoadData(this);

      if (bytes != null)
      {
        // 2x2 is only a starting size; LoadImage resizes the texture to the dimensions of the
        // decoded image.
        texture = new Texture2D(2, 2);
        texture.LoadImage(bytes);
      }
      else
      {
        // A missing or unreadable file leaves the photo unloaded, so IsLoaded reports false.
        texture = null;
      }
    }

    
    void ILoadable.Unload()
    {
      if (texture != null)
      {
        GameObject.Destroy(texture);
      }
      
      texture = null;
    }


    public bool IsLoaded
    {
      get { return texture != null; }
    }

    #endregion
    
    
    #region ILoadableTexture

    public TextureOrSprite Texture
    {
      get
      {
        if (texture != null)
        {
          return texture;
        }
        
        Debug.LogWarning("Texture should have been loaded through loading system!");
        // Fallback synchronous load. If the file is missing, texture stays null and null is
        // returned after the warning.
        this.LoadInstantly();

        return texture;
      }
    }

    #endregion
    

    public override string ToString()
    {
      // For example: "StoredPhoto: Sunset (photo_01)".
      return "StoredPhoto: " + name + " (" + filenameNoExtension + ")";
    }
  }
}
