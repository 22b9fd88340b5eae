/*
 * Registers a scene component with the shared LocatorService under a LocationID when the object
 * wakes, and removes it when the object is destroyed. Registration runs at once if the service is
 * ready, or else waits for the service's ready callback. Subclasses supply the ID and the
 * component to report.
 */
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Locations
{
	public abstract class LocationReporterBase : MonoBehaviour
	{
		/// <summary>
		/// Static, so every reporter shares one reference to the service.
		/// </summary>
		protected static ServiceReference<LocatorService> locatorService = default;
		public abstract LocationID LocationID { get; }
		public abstract Component GetComponent();
	}

	public abstract class LocationReporter<ComponentType> : LocationReporterBase where ComponentType : Component
	{
		[SerializeField]
		private bool hideAfterRegister = false;

		protected abstract ComponentType Component { get; }

		/// <summary>
		/// If the service isn't ready yet, Register runs later as a callback, so the location only
		/// appears after the service does.
		/// </summary>
		protected virtual void Awake()
		{
			if (locatorService.IsReady)
			{
				Register(locatorService.Reference);
			}
			else
			{
				locatorService.WaitForInstance(Register, ServiceInstanceState.Ready);
			}
		}

		/// <summary>
		/// Nothing is removed if the service isn't ready at destruction.
		/// </summary>
		private void OnDestroy()
		{
			if (locatorService.IsReady)
			{
				Deregister(locatorService.Reference);
			}
		}

		private void Deregister(LocatorService instance)
		{
			if (LocationID == null)
			{
				return;
			}

			// Both Register and Deregister resolve the component the same way, so the service's
			// check that the same component is being removed passes.
			Component c = (Component)Component ?? transform;
			instance.DeregisterLocation(LocationID, c);
		}

		private void Register(LocatorService instance)
		{
			if (LocationID == null)
			{
				Debug.LogWarning("LocationID is null", gameObject);
				return;
			}

			Component c = (Component)Component ?? transform;
			instance.RegisterLocation(LocationID, c);

			// Deactivates the object only after a successful registration; a null ID returns early
			// and leaves it active.
			if (hideAfterRegister)
			{
				gameObject.SetActive(false);
			}
		}

		public override Component GetComponent()
		{
			return Component;
		}
	}
}
