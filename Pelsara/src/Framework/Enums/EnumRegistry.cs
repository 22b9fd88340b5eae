/*
 * A ScriptableObject that lists enum assets and exposes them through static members. The most
 * recently enabled registry becomes the static instance. Enums returns a cached read-only wrapper
 * over that registry's serialized list. GetEnum finds an entry by its EnumGuid or by runtime type,
 * skipping null entries, and returns null when no registry is loaded or nothing matches.
 */
using System.Collections.Generic;

namespace Pelsara.Framework.Enums
{
    using UnityEngine;
    using Utilities;

    public class EnumRegistry : ScriptableObject
    {
        private IList<Enum> enumsAsReadOnly;
        [SerializeField]
        private List<Enum> enums = new List<Enum>();
        private static EnumRegistry instance;

        public static IList<Enum> Enums
        {
            get
            {
                var registry = Instance;
                // AsReadOnly wraps the live list rather than copying it, so later changes to enums
                // show through the cached wrapper.
                if (registry.enumsAsReadOnly == null)
                {
                    registry.enumsAsReadOnly = registry.enums.AsReadOnly();
                }

                return registry.enumsAsReadOnly;
            }
        }

        private static EnumRegistry Instance
        {
            get
            {
                return instance;
            }
        }

        private void OnEnable()
        {
            instance = this;
        }

        /// <summary>
        /// Linear scan comparing each enum's EnumGuid; reading it on an enum without a guid creates
        /// one.
        /// </summary>
        public static Enum GetEnum(string guid)
        {
            if (Instance == null)
                return null;

            for (var i = 0; i < Instance.enums.Count; i++)
            {
                if (Instance.enums[i].IsNull())
                    continue;

                if (Instance.enums[i].EnumGuid == guid)
                {
                    return Instance.enums[i];
                }
            }

            return null;
        }

        /// <summary>
        /// IsInstanceOfType also matches subclasses of type, and the first match in list order
        /// wins.
        /// </summary>
        public static Enum GetEnum(System.Type type)
        {
            if (Instance == null)
                return null;

            for (var i = 0; i < Instance.enums.Count; i++)
            {
                if (Instance.enums[i].IsNull())
                    continue;

                if (type.IsInstanceOfType(Instance.enums[i]))
                {
                    return Instance.enums[i];
                }
            }

            return null;
        }
    }
}
