// Stand-in for FullSerializer's fsSerializer (outside library: not rebuilt; the object mapping is handed on to Newtonsoft.Json).
// As FullSerializer does in Unity: fields that are public or [SerializeField] (not [NonSerialized], not readonly) are
// saved, properties are not; ISerializationCallbackReceiver is called; reading into an existing object fills it in place
// and refills its collections; a value whose runtime type differs from its field's type carries "$type"; dictionaries
// with other than string or enum keys are lists of {Key, Value}; enums go by name; engine object references are left out
// unless an fsConverter takes them. Every fsConverter subclass found in the loaded assemblies takes over the types it
// accepts. A member that cannot be read or written is skipped and reported as a warning of the result.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace FullSerializer
{
    public class fsSerializer
    {
        static readonly HashSet<Assembly> scannedAssemblies = new HashSet<Assembly>();
        static readonly List<Type> converterTypes = new List<Type>();

        readonly List<fsConverter> converters = new List<fsConverter>();
        readonly Dictionary<Type, fsConverter> convertersByType = new Dictionary<Type, fsConverter>();
        readonly List<string> warnings = new List<string>();
        readonly JsonSerializer json;

        /// <summary>
        /// There is no AddConverter; converters come only from the assembly scan, while
        /// FullSerializer takes them through AddConverter and its converter registrar.
        /// </summary>
        public fsSerializer()
        {
            lock (scannedAssemblies)
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (!scannedAssemblies.Add(assembly) || assembly.IsDynamic)
                        continue;
                    Type[] types;
                    try { types = assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    converterTypes.AddRange(types.Where(t => typeof(fsConverter).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null));
                }
                foreach (var type in converterTypes)
                    converters.Add((fsConverter)Activator.CreateInstance(type));
            }

            // With TypeNameHandling.Auto, Newtonsoft.Json writes "$type" as the type name followed
            // by its assembly name and wraps a collection that needs one as {"$type", "$values"};
            // FullSerializer writes the full type name alone and wraps such values in "$content".
            json = JsonSerializer.Create(new JsonSerializerSettings
            {
                ContractResolver = new FieldContractResolver(this),
                TypeNameHandling = TypeNameHandling.Auto,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                Converters = { new ConverterAdapter(this), new KeyValueListConverter(), new StringEnumConverter() }
            });
            json.Error += (sender, args) =>
            {
                // Errors of the whole value fail the call; those of a member only skip that member.
                if (string.IsNullOrEmpty(args.ErrorContext.Path))
                    return;
                warnings.Add(args.ErrorContext.Path + ": " + args.ErrorContext.Error.Message);
                args.ErrorContext.Handled = true;
            };
        }

        public fsResult TrySerialize<T>(T instance, out fsData data)
        {
            warnings.Clear();
            try
            {
                var writer = new JTokenWriter();
                // No reference handling is set, so an object reached by two paths is written out
                // in full each time; FullSerializer writes "$id" and "$ref" for it where
                // RequestCycleSupport allows, and nothing here reads those.
                json.Serialize(writer, instance, typeof(T));
                data = new fsData(writer.Token);
            }
            catch (Exception e)
            {
                data = null;
                return fsResult.Fail(e.Message);
            }
            return Result();
        }

        public fsResult TryDeserialize<T>(fsData data, ref T instance)
        {
            warnings.Clear();
            try
            {
                JToken token = data.ToToken();
                object value = instance;
                if (value != null && (token is JObject || token is JArray) && FindConverter(typeof(T)) == null && !(json.ContractResolver.ResolveContract(typeof(T)) is JsonPrimitiveContract))
                    json.Populate(token.CreateReader(), value);
                else
                    value = json.Deserialize(token.CreateReader(), typeof(T));
                instance = (T)value;
            }
            catch (Exception e)
            {
                return fsResult.Fail(e.Message);
            }
            return Result();
        }

        fsResult Result() => warnings.Count == 0 ? fsResult.Success : fsResult.Warn(string.Join(",\n", warnings));

        fsConverter FindConverter(Type type)
        {
            if (!convertersByType.TryGetValue(type, out var converter))
                convertersByType[type] = converter = converters.FirstOrDefault(c => c.CanProcess(type));
            return converter;
        }

        sealed class FieldContractResolver : DefaultContractResolver
        {
            readonly fsSerializer owner;

            public FieldContractResolver(fsSerializer owner) { this.owner = owner; }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                // Stops at the engine's own object classes (Object, Component, MonoBehaviour, ScriptableObject).
                for (var type = objectType; type != null && type != typeof(object) && !(typeof(UnityEngine.Object).IsAssignableFrom(type) && type.Assembly == typeof(UnityEngine.Object).Assembly); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly
                            && !typeof(Delegate).IsAssignableFrom(field.FieldType)
                            && (!typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) || owner.FindConverter(field.FieldType) != null))
                            members.Add(field);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }

            /// <summary>
            /// A class without a parameterless constructor is made without running one, its fields then read.
            /// </summary>
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                if (!objectType.IsAbstract && !objectType.IsValueType && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                return contract;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                var contract = base.CreateContract(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    contract.OnSerializingCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                if (contract is JsonArrayContract || contract is JsonDictionaryContract)
                {
                    // A collection read into an existing one replaces its content.
                    var clear = objectType.GetMethod("Clear", Type.EmptyTypes);
                    if (clear != null && !objectType.IsArray)
                        contract.OnDeserializingCallbacks.Add((o, context) => clear.Invoke(o, null));
                }
                return contract;
            }
        }

        sealed class ConverterAdapter : JsonConverter
        {
            readonly fsSerializer owner;

            public ConverterAdapter(fsSerializer owner) { this.owner = owner; }

            public override bool CanConvert(Type objectType) => owner.FindConverter(objectType) != null;

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var type = value.GetType();
                var result = owner.FindConverter(type).TrySerialize(value, out var data, type);
                if (result.HasWarnings)
                    owner.warnings.Add(writer.Path + ": " + result.FormattedMessages);
                if (result.Failed)
                    writer.WriteNull();
                else
                    data.ToToken().WriteTo(writer);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var path = reader.Path;
                var token = JToken.Load(reader);
                if (token.Type == JTokenType.Null)
                    return null;
                var converter = owner.FindConverter(objectType);
                var data = new fsData(token);
                object instance = existingValue ?? converter.CreateInstance(data, objectType);
                var result = converter.TryDeserialize(data, ref instance, objectType);
                if (result.HasWarnings)
                    owner.warnings.Add(path + ": " + result.FormattedMessages);
                return result.Failed ? existingValue : instance;
            }
        }

        sealed class KeyValueListConverter : JsonConverter
        {
            static bool TryGetTypes(Type type, out Type keyType, out Type valueType)
            {
                var dictionary = type.GetInterfaces().Concat(new[] { type })
                    .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
                keyType = dictionary?.GetGenericArguments()[0];
                valueType = dictionary?.GetGenericArguments()[1];
                return dictionary != null && typeof(IDictionary).IsAssignableFrom(type);
            }

            public override bool CanConvert(Type objectType)
            {
                return TryGetTypes(objectType, out var keyType, out _) && keyType != typeof(string) && !keyType.IsPrimitive && !keyType.IsEnum;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                TryGetTypes(value.GetType(), out var keyType, out var valueType);
                writer.WriteStartArray();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    writer.WriteStartObject();
                    writer.WritePropertyName("Key");
                    serializer.Serialize(writer, entry.Key, keyType);
                    writer.WritePropertyName("Value");
                    serializer.Serialize(writer, entry.Value, valueType);
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                if (token.Type == JTokenType.Null)
                    return null;
                TryGetTypes(objectType, out var keyType, out var valueType);
                var dictionary = (IDictionary)(existingValue ?? Activator.CreateInstance(objectType, true));
                dictionary.Clear();
                foreach (var item in (JArray)token)
                {
                    var key = item["Key"].ToObject(keyType, serializer);
                    // An entry whose key no longer resolves is dropped.
                    if (key != null)
                        dictionary[key] = item["Value"].ToObject(valueType, serializer);
                }
                return dictionary;
            }
        }
    }
}
