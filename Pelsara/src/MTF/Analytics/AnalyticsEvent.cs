using DeltaDNA;
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    /// <summary>
    /// One analytics event: a DeltaDNA game event with its name and parameters. The static Send of
    /// each subclass builds it and hands it to AnalyticsService through SendInternal.
    /// </summary>
    public abstract class AnalyticsEvent : GameEvent
    {
        protected AnalyticsEvent(string name) : base(name)
        {
        }

        /// <summary>
        /// Names the event in logs; subclasses build it from their key parameters.
        /// </summary>
        public virtual string DebugID
        {
            get { return Name; }
        }

        /// <summary>
        /// Enum values are sent by member name; everything else as it is.
        /// </summary>
        protected void AddParam(string key, object value)
        {
            parameters.AddParam(key, value is System.Enum ? value.ToString() : value);
        }

        /// <summary>
        /// Without a registered AnalyticsService the event is dropped with a warning.
        /// </summary>
        protected void SendInternal()
        {
            AnalyticsService analyticsService = ServiceLocator.Instance.GetInstance<AnalyticsService>();
            if (analyticsService == null)
            {
                Debug.LogWarning("[Analytics] No analytics service, event dropped: " + DebugID);
                return;
            }

            analyticsService.Send(this);
        }
    }
}
