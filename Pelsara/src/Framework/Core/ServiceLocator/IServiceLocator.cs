using System;
using UnityEngine;

namespace Pelsara.Framework.Core.ServiceLocator {  
  public interface IServiceLocator {
    /// <summary>
    /// Returns an instance with the requested type
    /// </summary>
    /// <typeparam name="T">The requested type</typeparam>
    T GetInstance<T>(bool allowNullService = true) where T : class;
    /// <summary>
    /// Overloads with an id look up the registration made under that same id. allowNullService
    /// defaults to true on every lookup.
    /// </summary>
    T GetInstance<T>(object id, bool allowNullService = true) where T :class;
    object GetInstance( Type type, object id, bool allowNullService = true );

    Registration RegisterNullService<T,C>() where C:T;
    Registration Register<T,C>() where C:T;
    Registration Register<T>(IServiceFactory factory);
    Registration Register<T,C>(object id) where C:T;
    Registration Register<T>(object id, IServiceFactory factory);
    Registration RegisterPrefab<T>(GameObject prefab) where T:Component;
    Registration RegisterPrefab<T>(GameObject prefab, object id) where T:Component;

    /// <summary>
    /// Registers an object that is already built, instead of a type, factory or prefab to create
    /// one from. The id overload keeps several instances of one type apart.
    /// </summary>
    void RegisterInstance<T>(T instance);
    void RegisterInstance<T>(T instance, object id);

    /// <summary>
    /// Removes a service from the ServiceLocator based on the type.
    /// If multiple instances are requested through the use of ids (see GetInstance) this method
    /// will remove the registrations for all instances of the specified type.
    /// </summary>
    void Remove<T>();

    /// <summary>
    /// Removes a service from the ServiceLocator based on the type AND id.
    /// </summary>
    void Remove<T>(object id);

    void RemoveAll();
  }
}
