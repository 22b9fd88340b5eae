using UnityEngine;

namespace Pelsara.Framework.Animations
{
    /// <summary>
    /// A state behaviour that holds running work (a playing sound, timers) and can drop it when its
    /// Animator is reset.
    /// </summary>
    public abstract class ResettableStateMachineBehaviour : StateMachineBehaviour
    {
        public abstract void OnReset();
    }
}
