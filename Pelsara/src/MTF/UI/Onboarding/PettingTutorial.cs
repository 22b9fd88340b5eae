/*
 * Teaches petting. It fills every stat, drops happiness to 0.5 and waits while rubbing raises it.
 * Past 0.55 the happiness button appears, and past 0.95 the petting stage ends. It then sets
 * hunger to 0, waits for the hunger telegraph animation and points the hand at the hunger button.
 * Rub-end progress goes to analytics while subscribed. Completion happens on window hide, and
 * navigation is limited to the dinner room.
 */
using System;
using System.Collections;
using Pelsara.Framework.Services;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Animations;
using Pelsara.MTF.General;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.MainButtons;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.UI.Windows;
using UnityEngine;
using TamagotchiVisuals = Pelsara.MTF.Gameplay.TamagotchiVisuals;

namespace Pelsara.MTF.UI.Onboarding
{
    public class PettingTutorial : TutorialBehaviour
    {
        protected override TutorialID TutorialID { get { return TutorialID.Petting; } }

        protected override IEnumerator PlayEnumerator()
        {
            Events.Game.Activities.Petting.OnRubEnd += OnRubEnd;
            // All stats are filled first, so the following step leaves happiness as the only stat
            // not full.
            Singleton<ActiveTamagotchi>.Instance.Stats.FillAll();

            yield return new WaitForSeconds(2f);

            PettingPetMeEvent.Send();

            SingletonBehaviour<SpeechBubbleOverlay>
                .Instance
                .Show(LocalizationKeys.OnboardingPettingPetMe, true);

            StatType.Happiness.SetValue(0.5f);

            yield return new WaitForSeconds(1f);

            SingletonBehaviour<HandOverlay>
                .Instance
                .PointAt(
                    TamagotchiVisuals.ActiveTamagotchiVisual.Instance,
                    HandAnimation.Rub,
                    0f,
                    0f);

            // The comparisons are strict, so a value of exactly 0.55 (or later 0.95) keeps
            // waiting.
            while (StatType.Happiness.Value <= .55f)
                yield return null;

            var roomWindowButtonGUIs = SingletonBehaviour<MainButtonsWindow>.Instance.RoomWindowButtonGUIs;
            roomWindowButtonGUIs
                .ShowButton(StatType.Happiness);

            while (StatType.Happiness.Value <= .95f)
                yield return null;

            Singleton<PlayerData>
                .Instance
                .SetMinLevelXPProgress(0.2f);

            // Rub-end reporting is unsubscribed and interaction is disabled. Full progress (1) is
            // then reported directly.
            Events.Game.Activities.Petting.OnRubEnd -= OnRubEnd;
            TamagotchiVisuals.ActiveTamagotchiVisual.Instance.SetAllowInteracting(false);
            PettingPettingEvent.Send(1f);

            SingletonBehaviour<SpeechBubbleOverlay>.Instance.Hide();
            SingletonBehaviour<HandOverlay>.Instance.Hide();
            StatType.Hunger.SetValue(0f);

            // Hunger was just set to 0. The hungry dialog waits for the TelegraphHunger animator
            // state to start, plus one more second.
            yield return TamagotchiVisuals
                .ActiveTamagotchiVisual
                .Instance
                .Animator
                .WaitForStateStart(TamagotchiAnimatorStates.TelegraphHunger);

            yield return new WaitForSeconds(1f);

            PettingHungryEvent.Send();
            SingletonBehaviour<SpeechBubbleOverlay>
                .Instance
                .Show(LocalizationKeys.OnboardingPettingImHungry, true);

            yield return new WaitForSeconds(.5f);
            roomWindowButtonGUIs.ShowButton(StatType.Hunger);
            yield return new WaitForSeconds(.5f);

            // The coroutine ends with the hand on the hunger button. The tutorial stays open until
            // OnWindowHide marks it complete.
            SingletonBehaviour<HandOverlay>
                .Instance
                .PointAt(roomWindowButtonGUIs.GetButtonTransform(StatType.Hunger), HandAnimation.Click, angle: -180f);
        }

        private void OnRubEnd(float progress)
        { PettingPettingEvent.Send(progress); }

        protected override void OnWindowHide()
        { TutorialID.SetComplete(); }

        /// <summary>
        /// Navigation is allowed only to the dinner room, the destination of the hunger button.
        /// </summary>
        protected override Boolean CanPerformNavigation(WindowID windowID)
        {
            return windowID == WindowID.RoomWindowIDs.DinnerRoom;
        }
    }
}
