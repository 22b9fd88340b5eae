using System.Collections.Generic;
using Pelsara.Framework.Enums;
using Pelsara.MTF.Gameplay;
using UnityEngine;

namespace Pelsara.MTF.CareerPaths
{
	/// <summary>
	/// Asset holding every CareerPath; CareerPath.Values loads it from EnumRegistry.
	/// </summary>
	[CreateAssetMenu(menuName = "Database/CareerPaths", fileName = "CareerPaths")]
	public class CareerPaths : Enum<CareerPath>
	{
		/// <summary>
		/// The careers the pet can follow, in enum order.
		/// </summary>
		public static IList<CareerPath> GetCareerPaths(TamagotchiID tamagotchiID)
		{
			var careerPaths = new List<CareerPath>();
			for (int i = 0; i < CareerPath.Values.Count; i++)
			{
				if (CareerPath.Values[i].TamagotchiID == tamagotchiID)
					careerPaths.Add(CareerPath.Values[i]);
			}
			return careerPaths;
		}
	}
}
