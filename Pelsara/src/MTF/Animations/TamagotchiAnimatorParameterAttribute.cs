using UnityEngine;

namespace Pelsara.MTF.Animations
{
	/// <summary>
	/// Marks a string field as the name of a parameter of the given type of the pet's Animator
	/// controller, picked in the inspector.
	/// </summary>
	public class TamagotchiAnimatorParameterAttribute : PropertyAttribute
	{
		public readonly AnimatorControllerParameterType ParameterType;

		public TamagotchiAnimatorParameterAttribute(AnimatorControllerParameterType parameterType)
		{
			ParameterType = parameterType;
		}
	}
}
