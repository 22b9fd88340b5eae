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

        public List<GameEvent> RecordedEvents { get; } = new List<GameEvent>();

        public void RecordEvent(GameEvent gameEvent)
        {
            RecordedEvents.Add(gameEvent);
        }
    }

    public class PushNotifications
    {
        public bool IsRegistered { get; private set; }

        public void RegisterForPushNotifications() { IsRegistered = true; }

        public void UnregisterForPushNotifications() { IsRegistered = false; }
    }
}
