using System;

namespace Pelsara.Framework.Core.ServiceLocator {
  /// <summary>
  /// One locator entry: the instance registered under a type and how far it got. An IAsyncService
  /// starts as Registered, anything else as Ready. Disposing drops the instance.
  /// </summary>
  public class Registration : IServiceRegistration {
    object instance;

    public Registration(Type serviceType, object instance) {
      ServiceType = serviceType;
      this.instance = instance;
      State = instance is IAsyncService ? ServiceInstanceState.Registered : ServiceInstanceState.Ready;
    }

    public Type ServiceType { get; private set; }
    public ServiceInstanceState State { get; set; }

    public object GetInstance() {
      return instance;
    }

    public void Dispose() {
      instance = null;
      State = ServiceInstanceState.None;
    }
  }
}
