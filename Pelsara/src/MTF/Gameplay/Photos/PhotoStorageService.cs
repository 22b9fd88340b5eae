using System;
using System.Collections.Generic;
using Pelsara.Framework.Services;
using Pelsara.MTF.General;
using Pelsara.MTF.Raygun;
using UnityEngine;


namespace Pelsara.MTF.Gameplay.Photos
{
  /// <summary>
  /// Singleton that keeps the index of saved photos and reads and writes their image files under
  /// the persistent data path. The index itself is stored through the save file service under
  /// SAVE_KEY.
  /// </summary>
  public class PhotoStorageService : Singleton<PhotoStorageService>, IRaygunAddCustomData
  {
    #region Constants

    /// <summary>
    /// Key under which the photo index is saved and also reported in crash report custom data;
    /// changing it orphans existing saved indexes.
    /// </summary>
    const string SAVE_KEY = "PhotoStorageData";
    
    #endregion
    
    
    #region Properties

    [SerializeField]
    List<StoredPhoto> storedPhotoCollection = new List<StoredPhoto>();
    
    /// <summary>
    /// Gets the directory in which the photos are stored
    /// </summary>
    public string BaseDataPath
    {
      get { return Application.persistentDataPath; }
    }


    /// <summary>
    /// Exposes the live list, so additions made here bypass AddStoredPhoto and are not saved to the
    /// index.
    /// </summary>
    public IList<StoredPhoto> StoredPhotoCollection
    {
      get { return storedPhotoCollection; }
    }
    
    #endregion
    
    
    #region Public Methods

    /// <summary>
    /// Adds a new photo to the storage and save it for future reference
    /// </summary>
    /// <param name="storedPhoto"></param>
    void AddStoredPhoto(StoredPhoto storedPhoto)
    {
      // The index is saved on every add, so a photo stays listed even if writing its image file
      // later fails.
      storedPhotoCollection.Add(storedPhoto);
      Services.SaveFileService.SetObject(SAVE_KEY, this);
    }


    protected override void OnCreated()
    {
      // Loads the saved index into this existing instance through the ref parameter, so the
      // singleton keeps its identity.
      var photoStorageService = this;
      Services.SaveFileService.GetObject(SAVE_KEY, ref photoStorageService);
    }


    /// <summary>
    /// Returns a stored photo that matches the given filename (without extension)
    /// </summary>
    /// <param name="filenameNoExtension"></param>
    /// <returns></returns>
    public StoredPhoto FindStoredPhotoWithFilename(string filenameNoExtension)
    {
      // Linear search with exact, case-sensitive comparison; the first match wins, which is why
      // StorePhoto keeps filenames unique.
      for (int i = 0; i < storedPhotoCollection.Count; i++)
      {
        if (storedPhotoCollection[i].FilenameNoExtension == filenameNoExtension)
        {
          return storedPhotoCollection[i];
        }
      }

      return null;
    }


    /// <summary>
    /// Stores a photo and returns whether storing it was successful. Automatically updates an existing photo,
    /// as long as filenameNoExtension is the same.
    ///
    /// This method takes ownerhship of the texture. Do not change it after passing it in. Also, the texture will
    /// be automatically destroyed by the storage service. Make a copy if you don't want this.
    /// </summary>
    /// <param name="texture"></param>
    /// <param name="name"></param>
    /// <param name="filenameNoExtension"></param>
    /// <param name="storedPhoto"></param>
    /// <param name="photoImageType"></param>
    /// <returns></returns>
    public bool StorePhoto(Texture2D texture, string name, string filenameNoExtension, out StoredPhoto storedPhoto, PhotoImageType photoImageType = PhotoImageType.Jpg)
    {
      // Reusing a filename overwrites that photo's file instead of adding a second index entry.
      storedPhoto = FindStoredPhotoWithFilename(filenameNoExtension);

      if (storedPhoto == null)
      {
        storedPhoto = new StoredPhoto(name, filenameNoExtension, texture, photoImageType);
        AddStoredPhoto(storedPhoto);
      }
      else
      {
        storedPhoto.UpdateTexture(texture, photoImageType);
        Services.SaveFileService.SetObject(SAVE_KEY, this);
      }
      
      // The return value only reflects the file write; the index entry is already added even when
      // this returns false.
      return storedPhoto.Save();
    }
    
    
    /// <summary>
    /// Writes the actual byte data of the texture to a file
    /// </summary>
    public bool SaveData(StoredPhoto storedPhoto)
    {
      // Built by string concatenation, while StoredPhoto.FilePath uses Path.Combine; both resolve
      // under the same directory.
      string fullFilePath = BaseDataPath + "/" + storedPhoto.FileName;

      try
      {
        // Store the texture data
        System.IO.File.WriteAllBytes(fullFilePath, storedPhoto.GetTextureData());
        return true;
      }
      catch (Exception exception)
      {
        // Failures are logged and reported as false instead of thrown, so callers must check the
        // result.
        Debug.LogWarning("Error in saving photo data: " + exception.Message);
        return false;
      }
    }
    
    
    /// <summary>
    /// Returns whether or not the file corresponding with the given photo exists.
    /// </summary>
    /// <returns><c>true</c>, if load data was gotten, <c>false</c> otherwise.</returns>
    public bool ExistsOnDisk(StoredPhoto storedPhoto)
    {
      string fullFilePath = BaseDataPath + "/" + storedPhoto.FileName;

      try
      {
        return System.IO.File.Exists(fullFilePath);
      }
      catch 
      {
        return false;
      }
    }
    
    
    /// <summary>
    /// Loads the raw binary data without converting it to a texture.
    /// </summary>
    public byte[] LoadData(StoredPhoto storedPhoto)
    {
      string fullFilePath = BaseDataPath + "/" + storedPhoto.FileName;

      // Any read failure, including a missing file, yields null rather than an exception.
      byte[] bytes = null;

      try
      {
        bytes = System.IO.File.ReadAllBytes(fullFilePath);
      }
      catch 
      {
        return null;
      }

      return bytes;
    }

    #endregion

    
    #region RaygunCrashReports

    void IRaygunAddCustomData.AddCustomData( Dictionary<string,string> customData )
    {
      // Dictionary.Add throws if the key is already present, so this expects a fresh dictionary
      // per report.
      customData.Add(SAVE_KEY, Services.SaveFileService.GetSerializedObject(this));
    }
    
    #endregion
  }
}
