using UnityEngine;

namespace Pelsara.Framework.Audio.Library {
  /// <summary>
  /// Provides an audio context
  /// </summary>
  public interface IAudioContextProvider {

    /// <summary>
    /// Gets the audio library.
    /// </summary>
    /// <value>The audio library.</value>
    AudioLibrary AudioLibrary { get; }

    /// <summary>
    /// Gets the audio player.
    /// </summary>
    /// <value>The audio player.</value>
    AudioPlayer AudioPlayer { get; }

    /// <summary>
    /// Gets a AudioContextList Array from the library.
    /// </summary>
    /// <returns>The context list.</returns>
    /// <param name="audioKey">Audio key.</param>
    AudioContextList GetAudioContexts(AudioKey audioKey);
  }

}
