using FullSerializer;
using System;
using UnityEngine;

namespace Pelsara.Framework.Enums
{
    /// <summary>
    /// Stores EnumItem references as ids and resolves them through EnumRegistry on load, so saved
    /// data never holds item contents.
    /// </summary>
    public class fsEnumItemConverter : fsConverter
    {
        #region Interface.

        /// <summary>
        /// Validate a serialized item for the target type.
        /// </summary>
        /// <param name="type">The target type to which the serialized item should be serialized to.</param>
        /// <returns>True when we can handle the target type, and false in the cases otherwise.</returns>
        public override bool CanProcess(Type type)
        {
            // Types derived from EnumItem are handled here as well.
            return typeof(EnumItem).IsAssignableFrom(type);
        }

        /// <summary>
        /// Since this serializer does not do any cyclic fields, we return false here.
        /// </summary>
        /// <param name="storageType">The type of the field that will be serialized.</param>
        /// <returns>False</returns>
        public override bool RequestCycleSupport(Type storageType)
        {
            return false;
        }
        /// <summary>
        /// This serializer supports inheritance, so it can serialize
        ///     derived types (at runtime), hence return true here.
        /// </summary>
        /// <param name="storageType">The type of the field that will be serialized.</param>
        /// <returns>True</returns>
        public override bool RequestInheritanceSupport(Type storageType)
        {
            return true;
        }

        /// <summary>
        /// This converter has empty constructor, so the instance creation is trivial.
        /// </summary>
        /// <param name="data">The data that we are trying to serialize.</param>
        /// <param name="storageType">The type of the field we want to serialize.</param>
        /// <returns>The instance object.</returns>
        public override object CreateInstance(fsData data, Type storageType)
        {
            // Just return null here because this object can of any type 
            // allowed by <see cref="CanProcess(Type)"/>.
            return null;
        }
        /// <summary>
        /// Attempts to serialize the object instance.
        /// </summary>
        /// <param name="instance">The instance that should be serialized.</param>
        /// <param name="serialized">The outgoing serialized state.</param>
        /// <param name="storageType">The type of the field that should be serialized.</param>
        /// <returns>Returns if the serialization operation succeeded.</returns>
        public override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
        {
            EnumItem itemItem = instance as EnumItem;
            
            // Create serialized items.
            serialized = fsData.CreateDictionary();

            // If null then just do nothing
            if(itemItem == null)
            {
                // A null reference, or an instance that is not an EnumItem, is written as an empty
                // dictionary.
                return fsResult.Success;
            }
            
            // Check parent enum exists.
            if (itemItem.ParentEnum == null)
            {
                return fsResult.Fail("No parent enum found");
            }

            // Add values.
            serialized.AsDictionary.Add("ParentEnum", new fsData(itemItem.ParentEnum.RootEnum.EnumGuid));
            // These keys must match the ones TryDeserialize reads back. The parent entry above
            // stores the root enum's guid, so on load the item is looked up through the root enum,
            // not the direct parent.
            serialized.AsDictionary.Add("ItemGuid", new fsData(itemItem.EnumItemGuid));
            serialized.AsDictionary.Add("EnumItemName", new fsData(itemItem.Name));


            return fsResult.Success;
        }

        /// <summary>
        /// Attempts to deserialize an fsData into an object.
        /// </summary>
        /// <param name="data">The incoming data.</param>
        /// <param name="instance">The object instance that should be modified. This value may or may not be null.</param>
        /// <param name="storageType">The type of the object that we wish to deserialize from.</param>
        /// <returns>Returns if deserialization was successful.</returns>
        public override fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
        {
            // Chekc type
            if (!data.IsDictionary)
            {
                return fsResult.Fail("Data is not a dictionary");
            }

            // An empty dictionary stands for a null reference.
            if (data.AsDictionary.Count == 0)
            {
                instance = null;
                return fsResult.Success;
            }

            // Check parent enum
            string parentEnumGuid = data.AsDictionary["ParentEnum"].AsString;
            // An empty guid is rejected before any registry lookup.
            if (string.IsNullOrEmpty(parentEnumGuid))
            {
                return fsResult.Fail("Parent enum guid is null or empty");
            }

            // Check guid
            string itemGuid = data.AsDictionary["ItemGuid"].AsString;
            if (string.IsNullOrEmpty(itemGuid))
            {
                return fsResult.Fail("enum item guid is null or empty");
            }

            // Load parent enum
            Enum parentEnum = EnumRegistry.GetEnum(parentEnumGuid);
            // An unknown parent enum fails the whole deserialization, unlike an unknown item
            // below.
            if(parentEnum == null)
            {
                return fsResult.Fail("Cannot find parent enum with guid " + parentEnumGuid);
            }

            // Get enumitem
            EnumItem item = parentEnum.GetEnumItem(itemGuid);
            if(item == null)
            {
                // The name is only used in this log message; lookup goes by guid alone, so
                // renaming an item does not break stored references.
                string itemName = data.AsDictionary["EnumItemName"].AsString;
                Debug.LogErrorFormat("Cannot find enum item '{0}' with guid '{1}', its value is assigned null", itemName, itemGuid);
            }

            // A missing item is not a failure: the field is set to null and loading goes on, with
            // only the error logged above.
            instance = item;
            return fsResult.Success;
        }

        #endregion




    }
}
