// Stand-in for FullSerializer's fsResult (outside library: not rebuilt): success or failure plus the messages gathered.
using System;
using System.Collections.Generic;

namespace FullSerializer
{
    /// <summary>
    /// Lacks FullSerializer's Succeeded, Merge and + operator, so results here cannot be combined.
    /// </summary>
    public struct fsResult
    {
        bool failed;
        List<string> messages;

        public static readonly fsResult Success = new fsResult();

        public static fsResult Fail(string message) => new fsResult { failed = true, messages = new List<string> { message } };

        public static fsResult Warn(string message) => new fsResult { messages = new List<string> { message } };

        public bool Failed => failed;

        public bool HasWarnings => messages != null && messages.Count > 0;

        public string FormattedMessages => messages == null ? string.Empty : string.Join(",\n", messages);

        public fsResult AssertSuccess()
        {
            if (failed)
                throw new Exception(FormattedMessages);
            return this;
        }
    }
}
