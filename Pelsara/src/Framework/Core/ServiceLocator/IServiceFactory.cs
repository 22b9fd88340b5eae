/*
 * Creates a service instance given the locator, and disposes of one later.
 */
namespace Pelsara.Framework.Core.ServiceLocator {
  public interface IServiceFactory {
    object GetInstance(IServiceLocator source);
    void DisposeOfInstance(object instance);
  }
}
