using System;
using Pelsara.Framework.Audio;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Pelsara.MTF.Audio
{
    /// <summary>
    /// The named sounds of a scene object such as the Christmas tree; each name holds several
    /// variants and plays one of them.
    /// </summary>
    [CreateAssetMenu(menuName = "Audio/MultipleAudioContextLibrary")]
    public class MultipleAudioContextLibrary : ScriptableObject
    {
        public MultipleAudioContext openWiggle;
        public MultipleAudioContext poof2;
        public MultipleAudioContext positiveTap;
        public MultipleAudioContext bling;
        public MultipleAudioContext confettiPop;
        public MultipleAudioContext showerhead;
        public MultipleAudioContext treeComplete;
    }

    [Serializable]
    public class MultipleAudioContext
    {
        [SerializeField] private AudioContext[] audioContexts;

        /// <summary>
        /// Plays one variant picked at random; nothing when none is set.
        /// </summary>
        public void PlaySound()
        {
            if (audioContexts != null && audioContexts.Length > 0)
                audioContexts[Random.Range(0, audioContexts.Length)].Play();
        }
    }
}
