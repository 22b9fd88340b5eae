/*
 * Lets a service report through IsServiceReady whether it can be used yet.
 */
namespace Pelsara.Framework.Core.ServiceLocator {
  public interface IAsyncService {
    bool IsServiceReady {
      get;
    }
  }
}
