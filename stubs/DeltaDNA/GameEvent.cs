// Stand-in for DeltaDNA's GameEvent and Params (analytics server: not reached; an event name with its parameters).
using System.Collections.Generic;

namespace DeltaDNA
{
    public class GameEvent
    {
        protected internal readonly Params parameters = new Params();

        public GameEvent(string name) { Name = name; }

        public string Name { get; }
    }

    public class Params
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Params AddParam(string key, object value)
        {
            values[key] = value;
            return this;
        }

        public Dictionary<string, object> AsDictionary() => values;
    }
}
