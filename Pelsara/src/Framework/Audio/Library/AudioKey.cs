using UnityEngine;

namespace Pelsara.Framework.Audio.Library {
  /// <summary>
  /// Names a sound; an AudioLibrary maps each key to the contexts that can play for it.
  /// </summary>
  [CreateAssetMenu(menuName = "Audio/Audio Key")]
  public class AudioKey : ScriptableObject {
  }
}
