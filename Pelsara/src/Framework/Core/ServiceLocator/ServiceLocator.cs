using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Framework.Core.ServiceLocator {
  /// <summary>
  /// Holds one instance per service type. An IAsyncService is Ready only after ReportInstanceReady,
  /// any other instance as soon as it is registered. A destroyed UnityEngine.Object counts as removed.
  /// </summary>
  public class ServiceLocator {
    static ServiceLocator instance;

    readonly Dictionary<Type, Registration> registrations = new Dictionary<Type, Registration>();
    readonly List<(Type type, ServiceInstanceState state, Action<Type, object> callback)> waiting =
      new List<(Type, ServiceInstanceState, Action<Type, object>)>();

    public static ServiceLocator Instance {
      get { return instance ?? (instance = new ServiceLocator()); }
    }

    public void RegisterInstance<T>(T instance) {
      RegisterInstance(typeof(T), instance);
    }

    /// <summary>
    /// Registering the same instance again keeps its state; another instance replaces the old one.
    /// </summary>
    public void RegisterInstance(Type serviceType, object instance) {
      var registration = Find(serviceType);
      if (registration != null && ReferenceEquals(registration.GetInstance(), instance)) return;
      Remove(serviceType);
      registration = registrations[serviceType] = new Registration(serviceType, instance);
      Notify(registration);
    }

    public void Remove<T>() {
      Remove(typeof(T));
    }

    public void Remove(Type serviceType) {
      Registration registration;
      if (!registrations.TryGetValue(serviceType, out registration)) return;
      registrations.Remove(serviceType);
      registration.Dispose();
    }

    public T GetInstance<T>(bool returnNoOp = true) where T : class {
      var registration = Find(typeof(T));
      if (registration == null && !returnNoOp) Debug.LogError("Service " + typeof(T).Name + " is not registered");
      return registration == null ? null : (T)registration.GetInstance();
    }

    public bool HasService<T>() {
      return Find(typeof(T)) != null;
    }

    public bool IsServiceReady<T>() {
      var registration = Find(typeof(T));
      return registration != null && registration.State == ServiceInstanceState.Ready;
    }

    /// <summary>
    /// Makes the instance Ready under T (registering it there if needed) and under every other type
    /// it is registered as.
    /// </summary>
    public void ReportInstanceReady<T>(T instance) {
      RegisterInstance(typeof(T), instance);
      foreach (var registration in new List<Registration>(registrations.Values)) {
        if (!ReferenceEquals(registration.GetInstance(), instance) || registration.State == ServiceInstanceState.Ready) continue;
        registration.State = ServiceInstanceState.Ready;
        Notify(registration);
      }
    }

    public void WaitForInstance<T>(ServiceInstanceState state, Action<Type, object> callback) {
      WaitForInstance(typeof(T), callback, state);
    }

    /// <summary>
    /// Calls back at once when the service is already at the state, else once when it gets there.
    /// </summary>
    public void WaitForInstance(Type serviceType, Action<Type, object> callback, ServiceInstanceState state = ServiceInstanceState.Ready) {
      var registration = Find(serviceType);
      if (registration != null && registration.State >= state) callback(serviceType, registration.GetInstance());
      else waiting.Add((serviceType, state, callback));
    }

    Registration Find(Type serviceType) {
      Registration registration;
      if (!registrations.TryGetValue(serviceType, out registration)) return null;
      var unityObject = registration.GetInstance() as UnityEngine.Object;
      if (!ReferenceEquals(unityObject, null) && unityObject == null) {
        Remove(serviceType);
        return null;
      }
      return registration;
    }

    void Notify(Registration registration) {
      Predicate<(Type type, ServiceInstanceState state, Action<Type, object> callback)> due =
        w => w.type == registration.ServiceType && w.state <= registration.State;
      var callbacks = waiting.FindAll(due);
      waiting.RemoveAll(due);
      var serviceInstance = registration.GetInstance();
      foreach (var w in callbacks) w.callback(registration.ServiceType, serviceInstance);
    }
  }
}
