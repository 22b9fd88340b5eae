/*
 * Lets the player browse, buy and place decorative items at town locations, with the camera
 * framing the chosen spot. When the window shows, it picks the location nearest the camera's line
 * of sight, and Show loads that location's candidate items. The next and previous buttons cycle
 * the browsed item, and UpdateVisual redraws the visual, name, action button and alert icons. The
 * browsed item and the placed item are tracked separately. Buying or using makes the browsed item
 * the placed one, while hiding the window or switching location restores the visual to the placed
 * item. While the BuyTownItem tutorial is active, browsing is ignored and only the Playground
 * location can be chosen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using static Pelsara.MTF.Events;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.AlertIcons;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Unlock;
using UnityEngine;
using UnityEngine.UI;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Unlocking;

namespace Pelsara.MTF.UI.TownItemShop
{
    public class TownItemShopWindow : LevelUnlockableItemShopWindow, IOnWindowShow, IOnWindowInitialized, IOnWindowHide
    {
        /// <summary>
        /// Public add and remove forward to the private Event instance, which UpdateVisual
        /// dispatches with the current visual after every redraw.
        /// </summary>
        public event Action<TownItemVisual> OnTownItemVisualChangedEvent
        {
            add
            {
                onTownItemVisualChangedEvent += value;
            }
            remove
            {
                onTownItemVisualChangedEvent -= value;
            }
        }

        /// <summary>
        /// Reports the item actually placed at the current location, not the one being browsed.
        /// </summary>
        public override LevelUnlockableItem AppliedItem => appliedTownItem;

        [SerializeField]
        private StyledText townItemNameText;
        [SerializeField]
        private GenericButtonSubprefab previousButtonSubprefab;
        [SerializeField]
        private GenericButtonSubprefab nextButtonSubprefab;
        [SerializeField]
        private AlertIconSubPrefab nextButtonAlertIconSubPrefab;
        [SerializeField]
        private AlertIconSubPrefab currentTownItemAlertIconSubPrefab;
        [SerializeField]
        private ParticleSystem buyParticle;
        [SerializeField]
        private AudioKeyReference buyAudio;

        /// <summary>
        /// Visual of the location currently being edited; it is replaced on every Show and used by
        /// every redraw.
        /// </summary>
        private TownItemVisual townItemVisual;
        private IList<TownItem> elligibleTownItems;
        /// <summary>
        /// Item the player is currently looking at; it may differ from appliedTownItem until Buy or
        /// Use is pressed.
        /// </summary>
        private TownItem shownTownItem;
        /// <summary>
        /// Item placed at the current location; it can be null for an empty spot.
        /// </summary>
        private TownItem appliedTownItem;
        private Window window;
        private Event<TownItemVisual> onTownItemVisualChangedEvent = new Event<TownItemVisual>();

        /// <summary>
        /// Button handlers are attached here and detached in OnDestroy, so each subscription is
        /// made once per window instance.
        /// </summary>
        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            this.window = window;

            previousButtonSubprefab.OnClickEvent += OnClickPrevious;
            nextButtonSubprefab.OnClickEvent += OnClickNext;
        }

        void OnDestroy()
        {
            previousButtonSubprefab.OnClickEvent -= OnClickPrevious;
            nextButtonSubprefab.OnClickEvent -= OnClickNext;
        }

        private void OnClickNext()
        {
            // Browsing is locked during the tutorial so the player stays on the item the tutorial
            // expects.
            if (IsInTutorial)
            {
                return;
            }

            // Steps through the candidates of the current location, and UpdateVisual then shows
            // the result.
            shownTownItem = elligibleTownItems.NextOrFirst(shownTownItem);
            
            UpdateVisual();
        }

        private void OnClickPrevious()
        {
            if (IsInTutorial)
            {
                return;
            }

            shownTownItem = elligibleTownItems.PreviousOrLast(shownTownItem);
            
            UpdateVisual();
        }

        /// <summary>
        /// Puts the placed item back on the visual so that browsing without buying leaves the town
        /// unchanged; when nothing was browsed away, no redraw happens.
        /// </summary>
        private void RevertVisualToAppliedItem()
        {
            if (appliedTownItem != shownTownItem)
            {
                townItemVisual.Show(appliedTownItem);
            }
        }

        void IOnWindowShow.OnWindowShow()
        {        
            // Starts on whichever location the camera is already looking at and moves there with
            // an interpolated camera.
            var currentTownItemVisual = FindClosestTownItemLocationID().TownItemVisual;

            Show(currentTownItemVisual, true);
        }

        /// <summary>
        /// Scores each available location by its squared projected distance from CameraUtility,
        /// divided by its straight distance to the camera. Off-axis items far away are therefore
        /// penalised less. Example: a score of 4 at distance 10 gives 0.4, which beats 1 at
        /// distance 2 (0.5). The comparison is strict, so on a tie the earlier location in Values
        /// wins.
        /// </summary>
        private static TownItemLocationID FindClosestTownItemLocationID()
        {
            Transform mainCameraTransform = MTF.Camera.CameraController.Instance.CurrentCamera.transform;
            Vector3 cameraPosition = mainCameraTransform.position;
            Vector3 cameraDirection = mainCameraTransform.forward;
            TownItemLocationID closestTownItemLocationID = null;
            float closestProjectionDistance = float.MaxValue;

            int count = TownItemLocationID.Values.Count;
            for (int i = 0; i < count; i++)
            {
                TownItemLocationID townItemLocationID = TownItemLocationID.Values[i];

                if (!townItemLocationID.IsLocationAvailable)
                {
                    continue;
                }

                Vector3 townItemPosition = townItemLocationID.TownItemVisual.transform.position;

                float projectionDistance = CameraUtility.GetProjectedDistanceSqr(cameraPosition, cameraDirection, townItemPosition);
                projectionDistance /= (townItemPosition - cameraPosition).magnitude;

                if (projectionDistance < closestProjectionDistance)
                {
                    closestTownItemLocationID = townItemLocationID;
                    closestProjectionDistance = projectionDistance;
                }
            }

            return closestTownItemLocationID;
        }

        private void Show(TownItemVisual townItemVisual, bool interpolate = false)
        {
            this.townItemVisual = townItemVisual;

            // Opening the window glides the camera, while a location switch from ChangeLocationTo
            // uses the Room movement type.
            if (interpolate)
            {
                Services.CameraController.MoveToCameraPosition(townItemVisual.ShopCameraPosition, CameraMovementType.Interpolate);
            }
            else
            {
                Services.CameraController.MoveToCameraPosition(townItemVisual.ShopCameraPosition, CameraMovementType.Room);
            }

            // The active tamagotchi and memorable moments are hidden while shopping; OnWindowHide
            // shows them again.
            var activeTamagotchiPosition = LocationID.TamagotchiPositionTamaTown.Get<ActiveTamagotchiPosition>();
            activeTamagotchiPosition.gameObject.SetActive(false);
            Services.TamatownMemorableMomentService.HideAllMoments();

            elligibleTownItems = TownItems.FindTownItemsForLocation(townItemVisual.TownItemLocationID);

            if (elligibleTownItems == null)
            {
                Debug.LogError("Cannot show town item shop window for locationID: {0}", townItemVisual.TownItemLocationID);
            }

            shownTownItem = townItemVisual.TownItem;

            // An empty spot or a disabled placed item can't be browsed, so the first candidate is
            // shown instead. The applied item still records the real placement.
            if (shownTownItem == null || shownTownItem.IsDisabled)
            {
                shownTownItem = elligibleTownItems.First();
            }

            // Records the real placement, even when it is null or disabled.
            appliedTownItem = townItemVisual.TownItem;

            UpdateVisual();
        }

        /// <summary>
        /// Switching location first resets the browsed item to that location's default, so the
        /// requested item is assigned afterwards to override it.
        /// </summary>
        public void ShowTownItem(TownItem townItem)
        {
            ChangeLocationTo(townItem.TownLocationID);
            shownTownItem = townItem;
            UpdateVisual();
        }

        private void UpdateVisual()
        {
            // Compared before the visual is updated, so AnimateIn plays only when a different item
            // is put on the visual.
            bool changeTownItem = shownTownItem != townItemVisual.TownItem;

            townItemVisual.Show(shownTownItem);

            if (changeTownItem)
            {
                townItemVisual.AnimateIn();
            }

            // Icon visibility is read before ReportAlertSeen, so a new item still shows its alert
            // the first time it is displayed.
            currentTownItemAlertIconSubPrefab.SetVisible(shownTownItem.HasAlert);

            shownTownItem.ReportAlertSeen();

            townItemNameText.Text = shownTownItem.DisplayName;
            // Completing any running tween before resetting the scale makes repeated clicks
            // restart the pop-in cleanly. The name grows from zero height over 0.5 s after a 0.3 s
            // delay.
            townItemNameText.transform.DOKill(true);
            townItemNameText.transform.localScale = new Vector3(1f, 0f, 1f);
            townItemNameText.transform.DOScaleY(1f, 0.5f).SetEase(Ease.OutElastic).SetDelay(0.3f);

            actionButton.Show(shownTownItem);
            // The button scales up from zero over 0.4 s, with the same 0.3 s delay as the name.
            actionButton.transform.DOKill(true);
            actionButton.transform.localScale = Vector3.zero;
            actionButton.transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack).SetDelay(0.3f);

            onTownItemVisualChangedEvent.Dispatch(townItemVisual);
            UpdateNextButtonAlertIcon();
        }

        /// <summary>
        /// Lights the next button when any other candidate still has an alert; the shown item is
        /// skipped, and the loop stops at the first match.
        /// </summary>
        private void UpdateNextButtonAlertIcon()
        {
            bool hasAlert = false;

            for (int i = 0; i < elligibleTownItems.Count; i++)
            {
                TownItem elligibleItem = elligibleTownItems[i];

                if (elligibleItem == shownTownItem)
                {
                    continue;
                }

                if (elligibleItem.HasAlert)
                {
                    hasAlert = true;

                    break;
                }
            }

            nextButtonAlertIconSubPrefab.SetVisible(hasAlert);
        }

        public override void OnClickBuy()
        {
            shownTownItem.Buy(OnBuyCallback);
        }

        /// <summary>
        /// A failed purchase changes nothing. On success the item is redrawn at once, placed
        /// immediately through OnClickUse, and the particle and sound follow one second later.
        /// </summary>
        private void OnBuyCallback(bool success)
        {
            if (!success)
            {
                return;
            }

            UpdateVisual();

            Routine.WaitForSeconds(1f, PlayBuyParticle);

            OnClickUse();
        }

        private void PlayBuyParticle()
        {
            // Falls back to the visual's own position when no dedicated particle anchor is set.
            buyParticle.transform.position = townItemVisual.BuyParticleLocation != null ? townItemVisual.BuyParticleLocation.position : townItemVisual.transform.position;
            buyParticle.Play();
            buyAudio.Play(this);
        }

        public override void OnClickUse()
        {
            // Saves the placement to player data and marks it as applied, so a later revert or
            // hide keeps this item.
            PlayerData.TownItemPlacement.SetTownItem(shownTownItem);
            appliedTownItem = shownTownItem;
            actionButton.Show(shownTownItem);
        }

        public void ChangeLocationTo(TownItemLocationID townItemLocationID)
        {
            // During the tutorial, requests for any location other than Playground are ignored.
            if (IsInTutorial && townItemLocationID != TownItemLocationID.Playground)
            {
                return;
            }

            if (!isActiveAndEnabled)
            {
                Debug.LogError("ChangeToLocation should only be called when window is open");
            }

            // Re-selecting the current location does nothing, which keeps the browsed item.
            if (townItemVisual == townItemLocationID.TownItemVisual)
            {
                return;
            }

            // The old location is restored to its placed item before the window moves on, because
            // Show replaces townItemVisual.
            RevertVisualToAppliedItem();
            Show(townItemLocationID.TownItemVisual);
        }

        /// <summary>
        /// Opens the window first, then jumps to the item's location and shows that item.
        /// </summary>
        public void OpenWithTownItem(TownItem townItem)
        {
            window.Open();
            ShowTownItem(townItem);
        }

        private bool IsInTutorial => TutorialID.BuyTownItem.IsActive;

        /// <summary>
        /// Undoes what Show changed: it restores the placed item and shows the tamagotchi and
        /// memorable moments again.
        /// </summary>
        void IOnWindowHide.OnWindowHide()
        {
            RevertVisualToAppliedItem();
            LocationID.TamagotchiPositionTamaTown.Get<ActiveTamagotchiPosition>().gameObject.SetActive(true);
            Services.TamatownMemorableMomentService.ShowActiveMoments();
        }
    }
}
