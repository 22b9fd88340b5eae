using DeltaDNA;
using Pelsara.Framework.Services;
using Pelsara.MTF.General;
using Pelsara.MTF.Tools;
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    /// <summary>
    /// Every analytics event ends here and is recorded with DeltaDNA. It also follows the player
    /// through the UI (AnalyticsService.UiInteraction.cs).
    /// </summary>
    [ServiceInterface(Name = "AnalyticsService")]
    public partial class AnalyticsService : AutoRegisterService<AnalyticsService>
    {
        public void Send(AnalyticsEvent analyticsEvent)
        {
            if (DevelopmentSettings.LogAnalyticsEvents)
                Debug.Log("[Analytics] " + analyticsEvent.DebugID);

            DDNA.Instance.RecordEvent(analyticsEvent);
        }
    }
}
