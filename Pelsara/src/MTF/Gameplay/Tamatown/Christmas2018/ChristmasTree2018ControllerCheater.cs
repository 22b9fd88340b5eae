using System;
using Pelsara.Framework.TweakPanel;

namespace Pelsara.MTF.Gameplay.Tamatown.Christmas2018
{
    /// <summary>
    /// Tweak panel actions that move the tree's saved progress, for testing in development builds.
    /// The event end date is not touched: it is checked against the fetched network time.
    /// </summary>
    public static class ChristmasTree2018ControllerCheater
    {
        public static void Initialize(ChristmasTree2018Controller controller)
        {
            if (!TweakPanel.BuildHasTweakPanel)
                return;

            TweakPanel.AddTweakAction(controller, () => controller.SetOpenedGiftCount(controller.GetOpenedGiftCount() + 1), "Open next tree gift");
            TweakPanel.AddTweakAction(controller, () => controller.SetOpenedGiftCount(0), "Reset tree gifts");
            TweakPanel.AddTweakAction(controller, () => controller.SetLastOpenedTime(controller.GetLastOpenedTime().AddDays(-1), GiftTypes.Daily), "Daily gift a day earlier");
            TweakPanel.AddTweakAction(controller, () => controller.SetLastOpenedTime(default(DateTime), GiftTypes.Subscriber), "Reset subscriber gift");
        }
    }
}
