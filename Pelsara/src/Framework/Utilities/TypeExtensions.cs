/*
 * Scans every assembly loaded in the current domain for types derived from a base type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pelsara.Framework.Utilities
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Every type in the loaded assemblies that derives from the given type, directly or not.
        /// </summary>
        public static List<Type> FindAllSubclasses(this Type baseType)
        {
            var result = new List<Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // When some types fail to load, the ones that did load are still searched
                    // instead of the whole assembly being skipped.
                    types = e.Types.Where(t => t != null).ToArray();
                }

                // IsSubclassOf leaves out baseType itself, so only types derived from it are
                // returned.
                result.AddRange(types.Where(t => t.IsSubclassOf(baseType)));
            }

            return result;
        }
    }
}
