/*
 * Runs the pooping tutorial. Urgency is reset to zero, and each pooping tap is sent as an
 * analytics event until urgency reaches 0.99. Then dirt is cleared and the player's minimum level
 * XP progress is raised to 0.6. The tap handler stays subscribed until the window hides, which
 * also marks the tutorial complete.
 */
using System.Collections;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.General;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;

namespace Pelsara.MTF.UI.Onboarding
{
    public class PoopingTutorial : TutorialBehaviour
    {
        protected override TutorialID TutorialID { get { return TutorialID.Pooping; } }

        protected override IEnumerator PlayEnumerator()
        {
            PoopingSitWcEvent.Send();
            StatType.Urgency.SetValue(0f);
            Events.Game.Activities.Pooping.OnTap += OnPoopingTap;

            // The tutorial waits until urgency is almost full, 0.99, which the player builds up by
            // tapping.
            while (StatType.Urgency.Value < .99f)
                yield return null;
            
            PoopingTapWcEvent.Send(1f);

            // Over 2 s, the dirt value is brought down to zero.
            yield return DirtyUtility.DecreaseDirtyOverTime(
                dirtyValue: 0f,
                duration: 2f);

            Singleton<PlayerData>.Instance.SetMinLevelXPProgress(0.6f);
        }

        private static void OnPoopingTap(float progress)
        { PoopingTapWcEvent.Send(progress); }

        protected override void OnWindowHide()
        {
            Events.Game.Activities.Pooping.OnTap -= OnPoopingTap;
            TutorialID.SetComplete();
        }

        /// <summary>
        /// Every window is refused until the tutorial is complete; after that, only the bathroom is
        /// allowed.
        /// </summary>
        protected override bool CanPerformNavigation(Framework.UserInterface.WindowID windowID)
        { return TutorialID.IsComplete && windowID == Framework.UserInterface.WindowID.RoomWindowIDs.BathRoom; }
    }
}
