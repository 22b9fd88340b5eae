/*
 * Starts the serialized music AudioContext once, from Start, when this component first runs.
 */
using Pelsara.Framework.Audio;
using UnityEngine;

namespace Pelsara.MTF.Audio
{
    public class SimpleMusicPlayer : MonoBehaviour
    {
        [SerializeField]
        private AudioContext music = null;

        private void Start()
        {
            music.Play();
        }
    }
}
