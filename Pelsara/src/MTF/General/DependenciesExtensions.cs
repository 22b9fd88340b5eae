/*
 * Wraps DependsOnAttribute.WaitOnDependenciesOfType in three call forms: as an extension on an
 * instance, with a Type, and as an iterator that a coroutine can yield on until the dependencies
 * report ready.
 */
using System;
using System.Collections;

namespace Pelsara.MTF.General
{
    /// <summary>
    /// Call forms for DependsOnAttribute.WaitOnDependenciesOfType.
    /// </summary>
    public static class DependenciesExtensions
    {
        public static void WaitForDependencies<T>(this T obj, Action callback, bool debugLog = false) where T : class
        {
            DependsOnAttribute.WaitOnDependenciesOfType(obj, callback, debugLog);
        }

        public static void WaitForDependencies(Type type, Action callback, bool debugLog = false)
        {
            DependsOnAttribute.WaitOnDependenciesOfType(type, callback, debugLog);
        }

        /// <summary>
        /// Yieldable form: ends once every dependency is ready.
        /// </summary>
        public static IEnumerator WaitForDependencies<T>(this T obj) where T : class
        {
            // The callback sets this flag, and the loop checks it once per frame. If the callback
            // runs during the call itself, the loop never yields.
            var ready = false;
            DependsOnAttribute.WaitOnDependenciesOfType(obj, () => ready = true);
            while (!ready)
            {
                yield return null;
            }
        }
    }
}
