using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.MTF.Tools
{
  /// <summary>
  /// Checks run from OnValidate on data assets and components.
  /// </summary>
  public static class ValidationUtility
  {
    /// <summary>
    /// Objects may be changed from OnValidate except in the editor outside play mode, where
    /// validation also runs while assets import.
    /// </summary>
    public static bool CanChangeObjects
    {
      get { return !Application.isEditor || Application.isPlaying; }
    }

    /// <summary>
    /// Logs an error when the key is not in the localization data. An empty key passes unless
    /// it is required.
    /// </summary>
    public static bool ValidateLocalizationKey(string key, Object context, bool required = false)
    {
      if (string.IsNullOrEmpty(key))
      {
        if (required)
          Debug.LogError("Missing localization key", context);
        return !required;
      }

      if (Localization.HasKey(key))
        return true;

      Debug.LogErrorFormat(context, "Unknown localization key '{0}'", key);
      return false;
    }
  }
}
