using UnityEngine;

namespace Pelsara.MTF.Animations
{
    /// <summary>
    /// Points at the animator of a spawned object, which may sit deeper in its hierarchy.
    /// </summary>
    public class AnimatorProvider : MonoBehaviour
    {
        [SerializeField]
        private Animator animator = null;

        public Animator Animator
        {
            get { return animator != null ? animator : (animator = GetComponentInChildren<Animator>(true)); }
        }
    }
}
