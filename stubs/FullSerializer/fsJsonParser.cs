// Stand-in for FullSerializer's fsJsonParser (outside library: not rebuilt; parsing handed on to Newtonsoft.Json).
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    public static class fsJsonParser
    {
        public static fsData Parse(string input)
        {
            using (var reader = new JsonTextReader(new StringReader(input)) { DateParseHandling = DateParseHandling.None })
                return new fsData(JToken.ReadFrom(reader));
        }
    }
}
