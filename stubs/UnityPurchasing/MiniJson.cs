// Stand-in for Unity IAP's UnityEngine.Purchasing.MiniJson (outside library: JSON text into Dictionary<string, object>, List<object> and plain values, through Newtonsoft.Json).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public static class MiniJson
    {
        public static object JsonDecode(string json)
        {
            try { return Convert(JToken.Parse(json)); }
            catch (Newtonsoft.Json.JsonException) { return null; }
        }

        private static object Convert(JToken token)
        {
            switch (token)
            {
                case JObject o: return o.Properties().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JArray a: return a.Select(Convert).ToList();
                default: return ((JValue)token).Value;
            }
        }
    }
}
