// Stand-in for FullSerializer's fsJsonPrinter (outside library: not rebuilt; printing handed on to Newtonsoft.Json).
using Newtonsoft.Json;

namespace FullSerializer
{
    public static class fsJsonPrinter
    {
        public static string CompressedJson(fsData data) => data.ToToken().ToString(Formatting.None);
    }
}
