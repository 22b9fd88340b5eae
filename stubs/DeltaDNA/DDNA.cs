// Stand-in for DeltaDNA's DDNA SDK entry (analytics server: not reached; plain stand-in that keeps the events it is sent).
using System.Collections.Generic;

namespace DeltaDNA
{
    public class DDNA
    {
        static DDNA instance;

        public static DDNA Instance => instance ?? (instance = new DDNA());

        public PushNotifications AndroidNotifications { get; } = new PushNotifications();

        public PushNotifications IosNotifications { get; } = new PushNotifications();

        /// <summary>
        /// What was sent: each event's name with a copy of its parameters.
        /// </summary>
        public List<(string Name, Dictionary<string, object> Parameters)> RecordedEvents { get; } = new List<(string, Dictionary<string, object>)>();

        public void RecordEvent(GameEvent gameEvent)
        {
            RecordedEvents.Add((gameEvent.Name, new Dictionary<string, object>(gameEvent.parameters.AsDictionary())));
        }
    }

    public class PushNotifications
    {
        public bool IsRegistered { get; private set; }

        public void RegisterForPushNotifications() { IsRegistered = true; }

        public void UnregisterForPushNotifications() { IsRegistered = false; }
    }
}
