using DeltaDNA;
using Pelsara.Framework.Services;
using Pelsara.MTF.General;
using Pelsara.MTF.Player;
using Pelsara.MTF.Tools;
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    /// <summary>
    /// Every analytics event ends here and is recorded with DeltaDNA. It also follows the player
    /// through the UI: each UI interaction goes from the last UI target to the new one.
    /// </summary>
    [ServiceInterface(Name = "AnalyticsService")]
    public class AnalyticsService : AutoRegisterService<AnalyticsService>
    {
        public struct UITargetID
        {
            public string MainWindow;
            public string SubTarget;
        }

        UITargetID lastUITargetID;

        public UITargetID LastUITargetID
        {
            get { return lastUITargetID; }
        }

        public void Send(AnalyticsEvent analyticsEvent)
        {
            if (DevelopmentSettings.LogAnalyticsEvents)
                Debug.Log("[Analytics] " + analyticsEvent.DebugID);

            DDNA.Instance.RecordEvent(analyticsEvent);
        }

        /// <summary>
        /// A direct action leads to a new window, which becomes the main window. Any other
        /// interaction stays in the current main window with the target as its sub target. The
        /// calls carry no list index, so both indexes are sent as -1.
        /// </summary>
        public void SendUiInteractionEvent(string target, bool directAction = true, bool possibleAction = false)
        {
            UITargetID source = lastUITargetID;
            lastUITargetID = directAction
                ? new UITargetID { MainWindow = target }
                : new UITargetID { MainWindow = source.MainWindow, SubTarget = target };

            UiInteractionEvent.Send(source.MainWindow, source.SubTarget, -1,
                lastUITargetID.MainWindow, lastUITargetID.SubTarget, -1,
                target,
                directAction ? "direct" : "indirect",
                possibleAction ? "possible_action" : "action",
                IsFreeGiftAvailable());
        }

        /// <summary>
        /// Same rule as the gifts service: the gift timer has run out.
        /// </summary>
        static bool IsFreeGiftAvailable()
        {
            PlayerData playerData = Singleton<PlayerData>.Instance;
            return playerData != null && playerData.GiftTimer != null && playerData.GiftTimer.IsFinished;
        }
    }
}
