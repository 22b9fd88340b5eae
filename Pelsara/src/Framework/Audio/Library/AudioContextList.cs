using UnityEngine;

namespace Pelsara.Framework.Audio.Library {
  /// <summary>
  /// The contexts a library holds for one key; each play picks one of them at random.
  /// </summary>
  [System.Serializable]
  public class AudioContextList {
    [SerializeField] private AudioKey audioKey;
    [SerializeField] private AudioContext[] audioContexts;

    public AudioKey AudioKey { get { return audioKey; } }
    public AudioContext[] AudioContexts { get { return audioContexts; } }

    public AudioContext GetRandom() {
      if (audioContexts == null || audioContexts.Length == 0) {
        return null;
      }
      return audioContexts[Random.Range(0, audioContexts.Length)];
    }
  }
}
