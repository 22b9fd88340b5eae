/*
 * Plays a looping drum pattern and fades layers of a mixer in and out. The pattern is a flat bool
 * array holding one row of beatTrackLength steps per instrument. Each Tick plays every instrument
 * whose flag is set at the current step, then moves to the next step. The indexer reads and writes
 * the same grid by step and row, and in edit mode it resizes the array first. Start mutes three
 * exposed mixer parameters, and the fade methods later tween those parameters between VOLUME_OFF
 * and 0 with DOTween.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Audio.Library;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Audio;
using UnityEngine.Serialization;

namespace Pelsara.MTF.Minigames.PianoTiles
{
    /// <summary>
    /// used as a sequencer where a loop is persuing
    /// </summary>
    public class PianoTilesDrumMachine : MonoBehaviour
    {
        /// <summary>
        /// Must equal the five InstrumentNamesAsEnum members: Tick reads this many rows from beats
        /// and plays drumMachineAudio[0..4].
        /// </summary>
        public const int INSTRUMENT_COUNT = 5;

        public int BeatTrackLength
        {
            get
            {
                return beatTrackLength;
            }
            set
            {
                beatTrackLength = value;
            }
        }

        /// <summary>
        /// One audio key per instrument, in enum order, so the key at index i sounds for grid row
        /// i.
        /// </summary>
        [SerializeField, EnumAsIndex(typeof(InstrumentNamesAsEnum))]
        AudioKeyReference[] drumMachineAudio;

        [SerializeField]
        AudioMixer audioMixer;

        enum InstrumentNamesAsEnum
        {
            //INST 0
            BaseDrum,
            //INST 1
            SnareDrum,
            //INST 2
            HiHat,
            //INST 3
            Percussion,
            //INST 4
            Bass
        }

        /// <summary>
        /// Row-major grid: step s of instrument row i is at s + i * beatTrackLength. For example,
        /// with length 8, snare (row 1) step 3 is index 11.
        /// </summary>
        [SerializeField, HideInInspector, FormerlySerializedAs("values")]
        bool[] beats;

        /// <summary>
        /// Never reset here; Tick wraps it with a modulo, so the pattern loops instead of running
        /// off the row.
        /// </summary>
        int currentBeat;

        string[] instrumentNames = System.Enum.GetNames(typeof(InstrumentNamesAsEnum));
        public string[] InstrumentNames
        { get { return instrumentNames; } }

        [SerializeField, HideInInspector, FormerlySerializedAs("length")]
        int beatTrackLength = 0;

        void Start()
        {
            // These three layers begin silent and are only heard after their fade-in methods run.
            audioMixer.SetFloat(BONUS_VOLUME_PARAMETER, VOLUME_OFF);
            audioMixer.SetFloat(HI_HAT_VOLUME_PARAMETER, VOLUME_OFF);
            audioMixer.SetFloat(PERCUSSION_VOLUME_PARAMETER, VOLUME_OFF);
        }

        /// <summary>
        /// simple step unit based off the total size in a particular dimension of the sequencer
        /// </summary>
        public void Tick()
        {
            // Example: beatTrackLength 16 and currentBeat 18 give step 2, so hi-hat (row 2) reads
            // index 2 + 32 = 34. beatTrackLength must be positive, because a modulo by zero
            // throws.
            for (int i = 0; i < INSTRUMENT_COUNT; i++)
            {
                if (beats[currentBeat % beatTrackLength + (i * beatTrackLength)])
                    drumMachineAudio[i].Play(this);
            }
            currentBeat++;
        }

        /// <summary>
        /// checks to see if the values in = the length = lenght * width
        /// </summary>
        void UpdateValues()
        {
            // Resizing happens only in the editor. At runtime the indexer depends on the
            // serialized array already matching beatTrackLength * INSTRUMENT_COUNT.
            if (Application.isPlaying)
                return;

            if (beats != null && beats.Length == beatTrackLength * INSTRUMENT_COUNT)
                return;

            // The new array is all false, so a change of length clears the whole pattern rather
            // than keeping the old steps.
            beats = new bool[beatTrackLength * INSTRUMENT_COUNT];
        }

        /// <summary>
        /// simple 2d array grid indexer
        /// </summary>
        public bool this[int x, int y]
        {
            get
            {
                UpdateValues();
                // x is the step and y is the instrument row, matching the layout Tick reads.
                int index = x + y * beatTrackLength;
                return beats[index];
            }
            set
            {
                UpdateValues();
                int index = x + y * beatTrackLength;
                beats[index] = value;
            }
        }

        private const string BONUS_VOLUME_PARAMETER = "BonusVolume";
        private const string HI_HAT_VOLUME_PARAMETER = "HiHatVolume";
        private const string PERCUSSION_VOLUME_PARAMETER = "PercussionVolume";
        private const float VOLUME_OFF = -80f;

        void FadeInAudioParameter(string paramaterName, float duration)
        {
            // Starts from VOLUME_OFF whatever the parameter's current value is, then eases up to 0
            // over the given duration.
            DOTween.To(() => VOLUME_OFF, x => audioMixer.SetFloat(paramaterName, x), 0, duration).SetEase(Ease.InSine);
        }

        void FadeOutAudioParameter(string paramaterName)
        {
            // Fade-out always runs from 0 down to VOLUME_OFF over a fixed one second.
            DOTween.To(() => 0, x => audioMixer.SetFloat(paramaterName, x), VOLUME_OFF, 1).SetEase(Ease.InSine);
        }

        public void FadeInBonusAudio()
        {
            FadeInAudioParameter(BONUS_VOLUME_PARAMETER, 1f);
        }

        public void FadeOutBonusAudio()
        {
            FadeOutAudioParameter(BONUS_VOLUME_PARAMETER);
        }

        public void FadeInHiHatAudio()
        {
            // The hi-hat and percussion layers come in slowly over ten seconds, while the bonus
            // layer takes one second.
            FadeInAudioParameter(HI_HAT_VOLUME_PARAMETER, 10f);
        }


        public void FadeInPercussionAudio()
        {
            FadeInAudioParameter(PERCUSSION_VOLUME_PARAMETER, 10f);
        }
    }
}
