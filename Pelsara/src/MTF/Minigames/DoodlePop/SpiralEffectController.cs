/*
 * Plays two named swirl clips on an Animation component, SwirlIn when a pair is found and SwirlOut
 * after new items spawn.
 */
using DG.Tweening;
using UnityEngine;
using Animation = UnityEngine.Animation;

namespace Pelsara.MTF.Minigames.DoodlePop
{
    public class SpiralEffectController: MonoBehaviour {
        
        [SerializeField] private Animation animation;
        
        public void PlayInSwirl() {
            animation.Play("SwirlIn");
        }

        public void PlayOutSwirl() {
            animation.Play("SwirlOut");
        }
    }
}
