using UnityEngine;

namespace Pelsara.Framework.Animations
{
    /// <summary>
    /// Marks a string field as the name of an animator parameter of the given type, picked from
    /// the object's Animator in the inspector.
    /// </summary>
    public class AnimatorParameterAttribute : PropertyAttribute
    {
        public readonly AnimatorControllerParameterType ParameterType;

        public AnimatorParameterAttribute(AnimatorControllerParameterType parameterType)
        {
            ParameterType = parameterType;
        }
    }
}
