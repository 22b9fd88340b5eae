using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.TamagotchiVisuals
{
	/// <summary>
	/// Sits beside the pet's animator and plays the audio keys its animation clips name in their
	/// events, while audio playback is allowed.
	/// </summary>
	public class AnimationEventAudioPlayer : MonoBehaviour
	{
		public bool AudioPlayback { get; set; } = true;

		/// <summary>
		/// Animation event target; plays one of the key's contexts at the pet.
		/// </summary>
		public AudioPlayer PlayAudio(AudioKey audioKey)
		{
			AudioManager audioManager = AudioManager.Instance;
			if (!AudioPlayback || audioKey == null || audioManager == null)
				return null;

			AudioContextList contexts = audioManager.GetAudioContexts(audioKey);
			AudioContext context = contexts == null ? null : contexts.GetRandom();
			return context == null ? null : audioManager.PlaySound(gameObject, context);
		}
	}
}
