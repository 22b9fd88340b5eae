/*
 * Reports a configurable component, or this object's own transform, under a LocationID chosen in
 * the inspector.
 */
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Locations
{
	public class LocationReporter : LocationReporter<Component>
	{
		[Tooltip("If none selected reports transform")]
		[SerializeField]
		private Component component = default;

		[SerializeField]
		private LocationID locationID = default;


		protected override Component Component
		{
			get
			{
				// An empty field falls back to the transform, so a location is still registered
				// when no component is assigned.
				if (component == null)
				{
					return transform;
				}
				return component;
			}
		}

		public override LocationID LocationID => locationID;
	}
}
