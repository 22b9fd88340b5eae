/*
 * Keeps a map from LocationID to the one component registered for it, and lets callers look up
 * that component or its transform. Reporters add and remove entries as they wake and are
 * destroyed. Callers that ask before a location exists can queue a callback, and RegisterLocation
 * fires and clears that queue when the ID is added.
 */
using UnityEngine;
using System.Collections.Generic;
using Pelsara.MTF.General;
using Pelsara.Framework.Core.ServiceLocator;
using System;
using Pelsara.MTF.Items.Town;

namespace Pelsara.MTF.Gameplay.Locations
{
	public class LocatorService : AutoRegisterService<LocatorService>
	{
		/// <summary>
		/// Holds at most one component per ID.
		/// </summary>
		private readonly Dictionary<LocationID, Component> registry = new Dictionary<LocationID, Component>();
		/// <summary>
		/// Pending one-shot callbacks per ID, kept until that ID is registered.
		/// </summary>
		private readonly Dictionary<LocationID, List<Action>> locationToListeners = new Dictionary<LocationID, List<Action>>();

		public void RegisterLocation(LocationID locationID, Component component)
		{
			if (locationID == null)
			{
				Debug.LogError("LocationID is null", component);
				return;
			}

			// The first registration wins; a second one for the same ID is logged and ignored.
			if (registry.ContainsKey(locationID))
			{
				Debug.LogErrorFormat(component, "Location '{0}' is already registered", locationID.FullName);
				return;
			}

			registry.Add(locationID, component);

			// Callbacks run in the order they were queued, then the list is cleared, so each one
			// fires once.
			if (locationToListeners.TryGetValue(locationID, out List<Action> listeners))
			{
				for (int j = 0; j < listeners.Count; j++)
				{
					listeners[j].Invoke();
				}

				listeners.Clear();
			}
		}

		public void DeregisterLocation(LocationID locationID, Component component)
		{
			if (locationID == null)
			{
				Debug.LogError("LocationID is null", component);
				return;
			}

			if (!registry.ContainsKey(locationID))
			{
				Debug.LogErrorFormat(component, "Location '{0}' is not yet registered", locationID.FullName);
				return;
			}

			// Removes the entry only when the caller owns it, so one reporter can't drop another's
			// registration.
			if (registry[locationID] == component)
			{
				registry.Remove(locationID);
			}
			else
			{
				Debug.LogErrorFormat(component, "Location '{0}' is was registered by a different component already", locationID.FullName);
			}
		}

		/// <summary>
		/// Returns null in two cases, logged separately unless silent: the ID was never registered,
		/// or its component has since been destroyed (Unity's overloaded null check).
		/// </summary>
		public Component GetComponentLocation(LocationID locationID, bool silent = false)
		{
			if (!registry.ContainsKey(locationID))
			{
				if (!silent)
				{
					Debug.LogErrorFormat(locationID, "'{0} is not registered'", locationID.FullName);
				}
				return default;
			}

			Component component = registry[locationID];
			if (component != null)
			{
				return component;
			}

			if (!silent)
			{
				Debug.LogErrorFormat(locationID, "'{0} is not available anymore'", locationID.FullName);
			}
			return default;
		}

		public Transform GetLocation(LocationID locationID)
		{
			Component c = GetComponentLocation(locationID);
			return c != null ? c.transform : null;
		}

		public T GetLocation<T>(LocationID locationID) where T : Component
		{
			Component c = GetComponentLocation(locationID);
			// Throws InvalidCastException if the registered component isn't a T.
			return (T)(object)c;
		}

		public void WaitForLocation(LocationID locationID, Action callback)
		{
			// An ID counts as present even if its component was destroyed, so the callback still
			// runs at once.
			if (registry.TryGetValue(locationID, out _))
			{
				callback.Invoke();
				return;
			}

            if (!locationToListeners.TryGetValue(locationID, out List<Action> listeners))
			{
				listeners = new List<Action>();
				locationToListeners[locationID] = listeners;
			}

			listeners.Add(callback);
		}
	}
}
