using UnityEngine;

namespace Pelsara.Framework.Audio.Library {
  [CreateAssetMenu(menuName = "Audio/Audio Library")]
  public class AudioLibrary : ScriptableObject {
    [SerializeField] private AudioContextList[] audioContextLists;

    /// <summary>
    /// The list for the key, or null when the library has none.
    /// </summary>
    public AudioContextList GetAudioContexts(AudioKey audioKey) {
      if (audioKey == null || audioContextLists == null) {
        return null;
      }
      foreach (AudioContextList list in audioContextLists) {
        if (list != null && list.AudioKey == audioKey) {
          return list;
        }
      }
      return null;
    }
  }
}
