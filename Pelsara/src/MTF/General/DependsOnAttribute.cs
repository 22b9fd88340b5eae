using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;
using UnityEngine.Scripting;

namespace Pelsara.MTF.General
{
    /// <summary>
    /// Put on a class or interface to declare a type that must be ready first; several may be
    /// stacked, and they are also inherited from base types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
    public class DependsOnAttribute : PreserveAttribute
    {
        private const string SINGLETON_WAIT_FOR_METHOD_NAME = "WaitFor";

        private readonly Type type;

        public DependsOnAttribute(Type type)
        {
            this.type = type;
        }

        public Type Type => type;

        /// <summary>
        /// Uses the runtime type of obj, not T, so attributes on a subclass are found even when
        /// called through a base reference.
        /// </summary>
        public static void WaitOnDependenciesOfType<T>(T obj, Action callback, bool debugLog = false)
            where T : class
        {
            Type t = obj.GetType();
            WaitOnDependenciesOfType(t, callback, debugLog);
        }

        /// <summary>
        /// Collects the transitive closure of DependsOn types, then invokes callback once after
        /// every one reports ready; with no attributes the callback runs at once.
        /// </summary>
        public static void WaitOnDependenciesOfType(Type type, Action callback, bool debugLog = false)
        {
            var allAttributes = new List<object>(type.GetCustomAttributes(typeof(DependsOnAttribute), true));
            var dependentTypes = new List<Type>();

            if (allAttributes.Count == 0)
            {
                callback();
                return;
            }

            // Recursively find type dependencies through the DependsOnAttribute
            for (int i = 0; i < allAttributes.Count; i++)
            {
                var dependencyAttribute = allAttributes[i] as DependsOnAttribute;
                if (dependencyAttribute == null)
                {
                    continue;
                }

                // Skipping types already seen keeps cycles and shared dependencies from looping or
                // waiting twice.
                if (dependentTypes.Contains(dependencyAttribute.Type))
                {
                    continue;
                }

                dependentTypes.Add(dependencyAttribute.Type);

                // Appending to the list being iterated makes the loop walk dependencies of
                // dependencies breadth-first.
                allAttributes.AddRange(dependencyAttribute.Type.GetCustomAttributes(typeof(DependsOnAttribute), true));
            }

            var types = dependentTypes.ToArray();
            var typesReady = new bool[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                // Copied so each closure captures its own index rather than the shared loop
                // variable.
                var typeIndex = i;
                if (debugLog)
                {
                    Debug.LogWarning($"{type.Name} is waiting for {types[typeIndex].Name}");
                }

                WaitForDependency(types[typeIndex], () =>
                {
                    typesReady[typeIndex] = true;
                    if (debugLog)
                    {
                        Debug.LogWarning($"{type.Name} found out {types[typeIndex].Name} is ready!");
                    }

                    bool allTypesReady = true;
                    for (int j = 0; j < typesReady.Length; j++)
                    {
                        if (typesReady[j])
                        {
                            continue;
                        }

                        if (debugLog)
                        {
                            Debug.LogWarning($"{type.Name} is still waiting for {types[j].Name}");
                        }

                        allTypesReady = false;
                        // Without logging, the first pending type is enough to know we are not
                        // ready; with logging, every pending type is listed.
                        if (!debugLog)
                        {
                            break;
                        }
                    }

                    if (!allTypesReady)
                    {
                        return;
                    }

                    callback?.Invoke();
                    // Cleared so a late or repeated readiness report cannot fire the callback a
                    // second time.
                    callback = null;
                });
            }
        }

        /// <summary>
        /// Singletons are awaited through their static WaitFor; everything else through the
        /// ServiceLocator.
        /// </summary>
        private static void WaitForDependency(Type type, Action callback)
        {
            // In order to check if a Type is a static singleton, we can check if it implements the ISingleton interface and does not implement the ServiceLocator's IAsyncService.
            // This is a bit hacky, but it works...
            if (type.GetInterfaces().Contains(typeof(Framework.Core.ServiceLocator.IAsyncService)) == false
                && type.GetInterfaces().Contains(typeof(ISingleton)))
            {
                WaitForSingleton(type, callback);
                return;
            }

            // An async singleton is only made once its static members are used, so waiting on it
            // starts it; its readiness is still awaited through the ServiceLocator.
            if (type.GetInterfaces().Contains(typeof(ISingleton)))
            {
                WaitForSingleton(type, () => { });
            }

            // Wait for the Type to register itself in the ServiceLocator.
            ServiceLocator.Instance.WaitForInstance(type, (service, instance) => { callback(); });
        }

        /// <summary>
        /// Looks up a public static WaitFor(Action), including ones inherited from Singleton or
        /// SingletonBehaviour base classes.
        /// </summary>
        private static void WaitForSingleton(Type type, Action callback)
        {
            // In the case the Type is a singleton, we need to invoke its WaitFor static method.
            var method = type.GetMethod(SINGLETON_WAIT_FOR_METHOD_NAME, BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy, null, new Type[] {typeof(Action)}, null);
            method.Invoke(null, new object[] {callback});
        }
    }
}
