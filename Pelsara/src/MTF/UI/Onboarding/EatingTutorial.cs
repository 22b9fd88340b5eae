/*
 * Teaches feeding the pet an apple and then leads to the bathroom. PlayEnumerator sets the stats
 * so only hunger is at 0 and makes sure at least one apple is owned. It points a drag hint at the
 * apple plate and polls until hunger rises above 0. After that it sets a minimum XP progress and
 * fills hunger. Then dirt is lowered to 0.5 over two seconds and urgency is set to 0. After seven
 * seconds the urgency room button appears and is pointed at. Leaving for the bathroom marks the
 * Eating tutorial complete and, if the starter pack is owned, obtains its food.
 */
using System.Collections;
using Pelsara.Activities.Eating;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.Store;
using Pelsara.MTF.UI.Activities.Eating;
using Pelsara.MTF.UI.MainButtons;
using UnityEngine;
using UnityEngine.Assertions;

namespace Pelsara.MTF.UI.Onboarding
{
    public class EatingTutorial : TutorialBehaviour
    {
        [SerializeField]
        private PlateGUIs plateGUIs;

        protected override TutorialID TutorialID
        {
            get { return TutorialID.Eating; }
        }

        protected override IEnumerator PlayEnumerator()
        {
            EatingKitchen2Event.Send();

            StatType.Hunger.SetValue( 0 );
            StatType.Urgency.SetValue( 1 );
            StatType.Sleepiness.SetValue( 1 );
            StatType.Happiness.SetValue( 1 );

            // A single apple is added only when none are owned, and the plates are refreshed so it
            // can be dragged.
            if( FoodItem.Apple.OwnedCount == 0 )
            {
                FoodItem.Apple.ItemInInventory.Add( 1 );

                EatingArea.Instance.UpdatePlates();
            }

            Transform plateTransform = plateGUIs.GetPlateTransform( FoodItem.Apple );

            HandOverlay.Instance.PointAt( plateTransform, HandAnimation.DragUp, distance: 40 );

            // Any rise of hunger above 0 ends the wait; the code treats it as the food having been
            // given.
            while( StatType.Hunger.Value <= 0 )
            {
                yield return null;
            }

            EatingGiveFoodEvent.Send();

            // Sets a minimum XP progress of 0.4 for the current level after feeding.
            PlayerData.Instance.SetMinLevelXPProgress( 0.4f );

            StatType.Hunger.SetValue( 1 );

            HandOverlay.Instance.Hide();

            // Runs inline, so urgency is set only after the dirty stat has reached 0.5 or less.
            yield return DirtyUtility.DecreaseDirtyOverTime( 0.5f, 2 );

            StatType.Urgency.SetValue( 0 );

            yield return new WaitForSeconds( 7 );

            EatingUrgencyEvent.Send();
            SpeechBubbleOverlay.Instance.Show( Localizations.LocalizationKeys.OnboardingEatingNeedToPoop, true );
            yield return new WaitForSeconds( 0.5f );

            RoomWindowButtonGUIs roomWindowButtonGUIs = MainButtonsWindow.Instance.RoomWindowButtonGUIs;
            // The urgency room button is shown before the hand points at it, with half a second
            // between the two.
            roomWindowButtonGUIs.ShowButton( StatType.Urgency );

            yield return new WaitForSeconds( 0.5f );

            HandOverlay.Instance.PointAt( roomWindowButtonGUIs.GetButtonTransform( StatType.Urgency ),
                HandAnimation.Click, -180, 100 );
        }

        protected override void OnWindowHide()
        {
            CleanUpPooGoBathroomEvent.Send();

            TutorialID.SetComplete();

            // Starter pack food is granted here, after completion is marked, and only if the pack
            // is owned.
            if( StoreItem.StarterPack.IsOwned )
            {
                StoreItem.StarterPack.ObtainFood();
            }
        }

        protected override bool CanPerformNavigation( WindowID windowID )
        {
            return windowID == WindowID.RoomWindowIDs.BathRoom;
        }
    }
}
