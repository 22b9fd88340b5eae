using UnityEngine;

namespace Pelsara.MTF.Tools
{
  public class DevelopmentSetting
  {
    string editorPrefKey;
    readonly bool defaultValue;
    bool runtimeValue;
#if UNITY_EDITOR
    bool EditorPreferenceValue
    {
      get { return UnityEditor.EditorPrefs.GetBool(editorPrefKey, defaultValue); }
      set { UnityEditor.EditorPrefs.SetBool(editorPrefKey, value); }
    }
#endif

    public DevelopmentSetting(bool defaultValue)
    {
      this.defaultValue = defaultValue;
      runtimeValue = defaultValue;
    }

    public bool Value
    {
      get { return runtimeValue; }
      set
      {
        runtimeValue = value;
      }
    }

    public static implicit operator bool(DevelopmentSetting item)
    {
      return item.Value;
    }
  }
}
