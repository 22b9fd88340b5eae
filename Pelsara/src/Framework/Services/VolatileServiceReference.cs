using System;
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.Framework.Services
{
	/// <summary>
	/// To be used when dealing with volatile services (marked with ServiceInterfaceAttribute.Volatile = true).
	/// A reference to a volatile service can be held by different objects. These objects need to 
	/// know when the service is actually ready to be used.
	/// 
	/// This wrapper object is aware of the volatility of the services that it wraps and can provide
	/// some mecanisms to deal with service availability.
	/// </summary>
	/// <typeparam name="T">Interface marked with ServiceInterfaceAttribute with Volatile = true.</typeparam>
	public struct VolatileServiceReference<T> where T : class
	{
		/// <summary>
		/// This is a struct, so the stored callback lives in the copy that called WaitForInstance.
		/// Copies made later do not share it.
		/// </summary>
		public delegate void OnReferenceStateDelegate (T instance);

		OnReferenceStateDelegate onReferenceRegisteredCallback;
		OnReferenceStateDelegate onReferenceReadyCallback;

		/// <summary>
		/// Retrieves the service instance.
		/// </summary>
		public T Reference
		{ 
			get 
			{ 
				return ServiceLocator.Instance.GetInstance <T> (returnNoOp: true);
			}
		}

		/// <summary>
		/// Indicates whether the service is currently available.
		/// </summary>
		public bool Exists
		{ 
			get
			{ 
				return ServiceLocator.Instance.HasService <T>();
			}
		}

		/// <summary>
		/// The callback is one-shot and cleared after use. A second wait before it fires replaces
		/// the first callback.
		/// </summary>
		void OnInstanceRegistered (Type serviceType, object serviceInstance)
		{
			onReferenceRegisteredCallback (Reference);
			onReferenceRegisteredCallback = null;
		}

		void OnInstanceReady (Type serviceType, object serviceInstance)
		{
			onReferenceReadyCallback (Reference);
			onReferenceReadyCallback = null;
		}
		
		/// <summary>
		/// If the service is already present, the callback runs at once. Otherwise it runs when the
		/// locator reports registration.
		/// </summary>
		void WaitForInstanceRegistered (OnReferenceStateDelegate callback)
		{
			if (ServiceLocator.Instance.HasService <T>())
			{
				callback (Reference);
			}
			else
			{
				onReferenceRegisteredCallback = callback;
				ServiceLocator.Instance.WaitForInstance <T>
				(ServiceInstanceState.Registered, OnInstanceRegistered);
			}
		}

		/// <summary>
		/// Ready is reported separately from registration, for example through
		/// SaveFileService.SetReady.
		/// </summary>
		void WaitForInstanceReady (OnReferenceStateDelegate callback)
		{
			if (ServiceLocator.Instance.IsServiceReady <T>())
			{
				callback (Reference);
			}
			else
			{
				onReferenceReadyCallback = callback;
				ServiceLocator.Instance.WaitForInstance <T>
				(ServiceInstanceState.Ready, OnInstanceReady);
			}
		}
		/// <summary>
		/// Waits for the specified state of the service before returning.
		/// </summary>
		/// <param name="callback">
		/// Callback invoked when the service is at the specified state.
		/// Defaults to ServiceState.Ready.
		/// </param> 
		public void WaitForInstance
        (OnReferenceStateDelegate callback, ServiceInstanceState state = ServiceInstanceState.Ready)
		{
			switch (state)
			{
				case ServiceInstanceState.Registered:
					WaitForInstanceRegistered (callback);
					break;
				case ServiceInstanceState.Ready:
					WaitForInstanceReady (callback);
					break;
				default:
					Debug.LogError ("Invalid service instance state: " + state);
					break;
			}
		}

		/// <summary>
		/// Indicates if the service is ready
		/// </summary>
		public bool IsReady
		{
			get { return ServiceLocator.Instance.IsServiceReady<T>(); }
		}


		/// <summary>
		/// Implicit conversion operator that extracts the service instance.
		/// </summary>
		/// <param name="serviceReference"></param>
		/// <returns></returns>
		public static implicit operator T(VolatileServiceReference <T> serviceReference)
		{
			return serviceReference.Reference;
		}
	}
}
