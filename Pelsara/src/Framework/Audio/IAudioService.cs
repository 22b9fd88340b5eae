using UnityEngine;

namespace Pelsara.Framework.Audio {

  /// <summary>
  /// Plays generic sounds such as sound effects and voice clips.
  /// </summary>
  public interface IAudioService {

    /// <summary>
    /// Plays a sound with the given source and context. 
    /// </summary>
    /// <param name="source">Source.</param>
    /// <param name="context">Context.</param>
    /// <param name="delay">Play with delay</param>
    AudioPlayer PlaySound(GameObject source, AudioContext context, double delay = 0);

    /// <summary>
    /// Plays a sound with the given context.
    /// </summary>
    /// <param name="context">Context.</param>
    /// <param name="delay">Play with delay</param>
    AudioPlayer PlaySound(AudioContext context, double delay = 0);

    /// <summary>
    /// Plays a random sound with the given source and contexts array.
    /// </summary> 
    /// <param name="source">Source.</param>
    /// <param name="contexts">Contexts.</param>
    /// <param name="delay">Play with delay</param>
    AudioPlayer PlaySoundRandom(GameObject source, AudioContext[] contexts, double delay = 0);

    /// <summary>
    /// Plays a sound with the given contexts array.
    /// </summary>
    /// <param name="contexts">Context.</param>
    /// <param name="delay">Play with delay</param>
    AudioPlayer PlaySoundRandom(AudioContext[] contexts, double delay = 0);

    /// <summary>
    /// Stops all the sounds.
    /// </summary>
    /// <param name="includePersistentSounds">Does it include persistent sounds?</param>
    void StopAllSounds(bool includePersistentSounds);

    /// <summary>
    /// Stops all the sounds with the given context.
    /// </summary>
    /// <param name="context">Context.</param>
    void StopAllSoundsWithContext(AudioContext context);
  }
}
