/*
 * Lifecycle stages of a service instance; None is the zero default.
 */
namespace Pelsara.Framework.Core.ServiceLocator {
  public enum ServiceInstanceState {
    None,
    Registered,
    Ready
  }
}
