/*
 * Publishes an object in the ServiceLocator under the interfaces and classes that carry
 * ServiceInterfaceAttribute, and withdraws those entries again. Both methods scan all interfaces
 * the runtime type implements, including ones inherited through base classes. They then walk the
 * class chain from the concrete type up to its root. Only types marked directly count, because the
 * lookup passes inherit false.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Services;
using UnityEngine;

namespace Pelsara.Framework.Services
{
	public static class ServiceUtility
	{
		public static void RegisterServices (object instance)
		{
			Type type = instance.GetType ();

			// register every interface marked with ServiceInterfaceAttribute
			Type[] interfaces = type.GetInterfaces ();
			for (int i = 0; i < interfaces.Length; ++i)
			{
				var serviceInterface = interfaces[i];

				object[] attributes = serviceInterface.GetCustomAttributes (typeof(ServiceInterfaceAttribute), false);

				if (attributes.Length > 0)
				{
					// The same instance is registered once per marked interface, so an object
					// implementing two marked interfaces can be resolved through either.
					ServiceLocator.Instance.RegisterInstance (serviceInterface, instance);
				}
			}

			// make sure parent type is registered too
			for(; type != null; type = type.BaseType)
			{
				object[] attributes = type.GetCustomAttributes (typeof(ServiceInterfaceAttribute), false);

				if (attributes.Length > 0)
				{
					// A marked base class registers the derived instance under the base type, so
					// lookups by the base class find it.
					ServiceLocator.Instance.RegisterInstance (type, instance);
				}
			}
		}

		public static void UnregisterServices (object instance)
		{
			Type type = instance.GetType ();

			// unregister every interface marked with ServiceInterfaceAttribute
			Type[] interfaces = type.GetInterfaces ();
			for (int i = 0; i < interfaces.Length; ++i)
			{
				var serviceInterface = interfaces[i];

				object[] attributes = serviceInterface.GetCustomAttributes (typeof(ServiceInterfaceAttribute), false);

				if (attributes.Length > 0)
				{
					// Remove is given only the type, so the entry for that key is removed
					// whichever instance it currently holds.
					ServiceLocator.Instance.Remove (serviceInterface);
				}
			}

			// make sure parent type is unregistered too
			for(; type != null; type = type.BaseType)
			{
				object[] attributes = type.GetCustomAttributes (typeof(ServiceInterfaceAttribute), false);

				if (attributes.Length > 0)
				{
					ServiceLocator.Instance.Remove (type);
				}
			}
		}
	}
}
