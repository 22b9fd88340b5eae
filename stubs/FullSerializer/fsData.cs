// Stand-in for FullSerializer's fsData (outside library: not rebuilt; a JSON value, dictionaries kept as fsData, the rest as Newtonsoft tokens).
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    public sealed class fsData
    {
        readonly JToken token;
        readonly Dictionary<string, fsData> dictionary;

        /// <summary>
        /// The only public constructor takes a string; FullSerializer's fsData also has public
        /// constructors for bool, double, long, lists and dictionaries.
        /// </summary>
        public fsData(string value) { token = new JValue(value); }

        internal fsData(JToken value)
        {
            if (value is JObject jObject)
            {
                dictionary = new Dictionary<string, fsData>();
                foreach (var property in jObject.Properties())
                    dictionary[property.Name] = new fsData(property.Value);
            }
            else
            {
                token = value ?? JValue.CreateNull();
            }
        }

        public static fsData CreateDictionary() => new fsData(new JObject());

        public bool IsDictionary => dictionary != null;

        public Dictionary<string, fsData> AsDictionary => dictionary ?? throw new InvalidCastException("fsData is not a dictionary: " + token.Type);

        public string AsString => token != null && token.Type == JTokenType.String ? (string)token : throw new InvalidCastException("fsData is not a string");

        internal JToken ToToken()
        {
            if (dictionary == null)
                return token;
            var jObject = new JObject();
            foreach (var pair in dictionary)
                jObject[pair.Key] = pair.Value.ToToken();
            return jObject;
        }
    }
}
