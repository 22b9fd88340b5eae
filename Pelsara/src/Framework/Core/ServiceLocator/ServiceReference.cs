using System;

namespace Pelsara.Framework.Core.ServiceLocator {
  /// <summary>
  /// Asks the locator on every use and keeps no state, so its default value works and copies agree.
  /// </summary>
  public struct ServiceReference<T> where T : class {
    public T Reference {
      get { return ServiceLocator.Instance.GetInstance<T>(returnNoOp: true); }
    }

    public bool Exists {
      get { return ServiceLocator.Instance.HasService<T>(); }
    }

    public bool IsReady {
      get { return ServiceLocator.Instance.IsServiceReady<T>(); }
    }

    /// <summary>
    /// Runs the callback at once when the service is already at the state, else when it gets there.
    /// </summary>
    public void WaitForInstance(Action<T> callback, ServiceInstanceState state = ServiceInstanceState.Ready) {
      ServiceLocator.Instance.WaitForInstance(typeof(T), (type, instance) => callback((T)instance), state);
    }
  }
}
