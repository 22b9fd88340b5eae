/*
 * A disposable service registration that hands out its service instance on request.
 */
using System;

namespace Pelsara.Framework.Core.ServiceLocator {
  public interface IServiceRegistration:IDisposable {
    object GetInstance();
  }
}
