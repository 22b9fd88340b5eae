// Stand-in for Unity's UnityEngine.SystemInfo (device query: not rebuilt): a phone that names itself; a host may set
// the values. The unique identifier is made once per run.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceName { get; set; } = "<unknown>";
        public static string deviceModel { get; set; } = "Stand-in Phone";
        public static string deviceUniqueIdentifier { get; set; } = Guid.NewGuid().ToString("N");
    }
}
