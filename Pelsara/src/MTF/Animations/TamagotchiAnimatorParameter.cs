using UnityEngine;

namespace Pelsara.MTF.Animations
{
	/// <summary>
	/// Wraps the name of a parameter of the pet's Animator controller, hashed once, so the name is
	/// written in one place (TamagotchiAnimatorParameters) and read through the typed subclasses.
	/// </summary>
	public abstract class TamagotchiAnimatorParameter
	{
		private readonly string parameterName;
		private readonly int parameterHash;

		protected TamagotchiAnimatorParameter(string parameterName)
		{
			this.parameterName = parameterName;
			parameterHash = Animator.StringToHash(parameterName);
		}

		public string ParameterName
		{
			get { return parameterName; }
		}

		public int ParameterHash
		{
			get { return parameterHash; }
		}
	}

	public partial class TamagotchiAnimatorTrigger : TamagotchiAnimatorParameter
	{
		public TamagotchiAnimatorTrigger(string parameterName) : base(parameterName)
		{
		}
	}

	public class TamagotchiAnimatorBool : TamagotchiAnimatorParameter
	{
		public TamagotchiAnimatorBool(string parameterName) : base(parameterName)
		{
		}
	}

	public class TamagotchiAnimatorInt : TamagotchiAnimatorParameter
	{
		public TamagotchiAnimatorInt(string parameterName) : base(parameterName)
		{
		}
	}

	public class TamagotchiAnimatorFloat : TamagotchiAnimatorParameter
	{
		public TamagotchiAnimatorFloat(string parameterName) : base(parameterName)
		{
		}
	}
}
