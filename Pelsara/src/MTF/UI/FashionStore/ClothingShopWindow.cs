/*
 * Runs the clothing shop screen, where the player previews, buys and wears costumes for one
 * unlocked tamagotchi. The tamagotchi comes from Open, OpenWithCostume or the selection window,
 * and falls back to the active one when the window shows. Initialize then loads its eligible
 * costumes, and DisplayCostume renders the chosen one on a shared TamagotchiVisual, passing this
 * window in as the ITamagotchiWithCostume it shows. Hiding the window forgets the shown tamagotchi
 * and costume, unless DoNotResetShownTamaOnWindowHide was called just before.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.AlertIcons;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.TamagotchiSelection;
using UnityEngine;

namespace Pelsara.MTF.UI.FashionStore
{
    public class ClothingShopWindow : SingletonWindow<ClothingShopWindow>, IOnWindowShow,
                                      ITamagotchiWithCostume, IOnWindowHidden, IOnWindowFocus
    {
        [SerializeField]
        private IconGenericButtonSubPrefab prevButtonSubPrefab;
        [SerializeField]
        private IconGenericButtonSubPrefab nextButtonSubPrefab;
        [SerializeField]
        private StyledText outfitNameText;
        [SerializeField]
        private OutfitActionButton outfitActionButton;
        [SerializeField]
        private TamagotchiIconButtonSubPrefab selectTamagotchiButton;
        [SerializeField]
        private GameObject notAvailableDescriptionObject;

        [Header("Alert icons")]
        [SerializeField]
        private AlertIconSubPrefab selectTamagotchiAlertIconSubPrefab;
        [SerializeField]
        private AlertIconSubPrefab nextButtonAlertIconSubPrefab;
        [SerializeField]
        private AlertIconSubPrefab currentCostumeIconSubPrefab;

        [SerializeField]
        private ParticleSystem buyParticle;

        [SerializeField]
        private AudioKeyReference buyAudio;

        private TamagotchiVisual cachedTamagotchiVisual;
        private IList<CostumeItem> elligibleCostumes;

        /// <summary>
        /// Looked up lazily from the Tamatown location on first use and cached afterwards.
        /// </summary>
        private TamagotchiVisual TamagotchiVisual
        {
            get
            {
                if (cachedTamagotchiVisual == null)
                {
                    cachedTamagotchiVisual = LocationID.Tamatown.ClothingShopTamagotchiVisual
                                                                                  .Get<TamagotchiVisual>();
                }

                return cachedTamagotchiVisual;
            }
        }

        private TamagotchiID tamagotchiID;
        private CostumeItem costumeItem;
        private UnlockedTamagotchi shownTamagotchi;

        public TamagotchiID TamagotchiID
        {
            get
            {
                return tamagotchiID;
            }
        }

        public CostumeItem CostumeItem
        {
            get
            {
                return costumeItem;
            }
        }

        /// <summary>
        /// Browsing needs at least two costumes. With zero or one, the prev/next buttons and the
        /// outfit controls are hidden and the not-available text is shown instead.
        /// </summary>
        private bool CanSelectCostumes
        {
            get
            {
                return elligibleCostumes != null &&
                       elligibleCostumes.Count > 1;
            }
        }

        public UnlockedTamagotchi ShownTamagotchi
        {
            get
            {
                return shownTamagotchi;
            }
        }

        /// <summary>
        /// One-shot flag: OnWindowHidden reads it and always sets it back to true.
        /// </summary>
        private bool resetShownTamaOnHide = true;

        protected override void OnWindowInitialized()
        {
            base.OnWindowInitialized();

            nextButtonSubPrefab.OnClickEvent += OnClickNext;
            prevButtonSubPrefab.OnClickEvent += OnClickPrev;
            selectTamagotchiButton.OnClickEvent += OnClickSelectTamagotchi;

            // Evolution gives the tamagotchi a new ID, so the stored shown tamagotchi is dropped.
            Events.Game.Evolution.OnEvolved += OnTamagotchiEvolved;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            nextButtonSubPrefab.OnClickEvent -= OnClickNext;
            prevButtonSubPrefab.OnClickEvent -= OnClickPrev;
            selectTamagotchiButton.OnClickEvent -= OnClickSelectTamagotchi;

            Events.Game.Evolution.OnEvolved -= OnTamagotchiEvolved;
        }

        private void OnClickNext()
        {
            // Moves to the costume after the current one in elligibleCostumes using NextOrFirst;
            // OnClickPrev goes the other way with PreviousOrLast.
            DisplayCostume(elligibleCostumes.NextOrFirst(costumeItem));
        }

        private void OnClickPrev()
        {
            DisplayCostume(elligibleCostumes.PreviousOrLast(costumeItem));
        }

        public void Open(TamagotchiID tamagotchiID)
        {
            // Only stores the tamagotchi here; its costumes are loaded by Initialize when the
            // window shows.
            OnTamagotchiSelected(tamagotchiID);
            Window.Open();
        }

        public void OpenWithCostume(TamagotchiID tamagotchiID, CostumeItem costumeItem)
        {
            OnTamagotchiSelected(tamagotchiID);
            // Set after OnTamagotchiSelected and before Window.Open so Initialize can pick it up
            // on show, provided it fits the tamagotchi.
            this.costumeItem = costumeItem;
            Window.Open();
        }

        #region IOnWindowShow

        void IOnWindowShow.OnWindowShow()
        {
            // With no tamagotchi chosen by Open or the selection window, the shop shows the active
            // tamagotchi.
            if (shownTamagotchi == null)
            {
                shownTamagotchi = PlayerData.Instance.GetUnlockedTamagotchi(ActiveTamagotchi.Instance.TamagotchiID);
            }

            Initialize(shownTamagotchi);
            ShowSelectionButtons(CanSelectCostumes);
            ShowNonAdultText(CanSelectCostumes);
        }

        private void Initialize(ITamagotchiWithCostume tamagotchiWithCostume)
        {
            elligibleCostumes = CostumeItems.FindElligibleCostumes(tamagotchiWithCostume.TamagotchiID);

            tamagotchiID = tamagotchiWithCostume.TamagotchiID;

            // A requested costume wins only if it is set, is not None and fits this tamagotchi;
            // otherwise the tamagotchi's current costume is shown.
            if (costumeItem != null && costumeItem != CostumeItem.None && costumeItem.FitsTamagotchi(tamagotchiID))
            {
                DisplayCostume(costumeItem);
            }
            else
            {
                DisplayCostume(tamagotchiWithCostume.CostumeItem);
            }

            // Toggling the object off and on makes Unity run OnDisable and then OnEnable on its
            // components.
            TamagotchiVisual.gameObject.SetActive(false);
            TamagotchiVisual.gameObject.SetActive(true);
        }

        private void ShowSelectionButtons(bool value)
        {
            prevButtonSubPrefab.gameObject.SetActive(value);
            nextButtonSubPrefab.gameObject.SetActive(value);
        }

        private void ShowNonAdultText(bool value)
        {
            notAvailableDescriptionObject.SetActive(!value);
            outfitActionButton.gameObject.SetActive(value);
            outfitNameText.gameObject.SetActive(value);
        }

        private void UpdateSelectTamagotchiAlertIcon()
        {
            var hasAlert = false;

            for (var index = 0; index < CostumeItem.Values.Count; index++)
            {
                CostumeItem costume = CostumeItem.Values[index];

                // The select button shows an alert only for costumes that do not target the shown
                // tamagotchi, pointing the player to alerts on other tamagotchis.
                if (!costume.TargetTamagotchis.Contains(shownTamagotchi.TamagotchiID) && costume.HasAlert)
                {
                    hasAlert = true;
                    break;
                }
            }

            selectTamagotchiAlertIconSubPrefab.SetVisible(hasAlert);
        }

        private void UpdatePreviousNextAlertIcons()
        {
            var hasAlert = false;

            // Any alert in the eligible list, including the costume just shown, lights the icon on
            // the next button.
            for (var index = 0; index < elligibleCostumes.Count; index++)
            {
                if (elligibleCostumes[index].HasAlert)
                {
                    hasAlert = true;
                    break;
                }
            }

            nextButtonAlertIconSubPrefab.SetVisible(hasAlert);
        }

        private void DisplayCostume(CostumeItem targetCostumeItem)
        {
            // Stored first so that the CostumeItem property this window exposes to Show(this)
            // already returns the new costume.
            costumeItem = targetCostumeItem;
            outfitNameText.Text = costumeItem.DisplayName;
            outfitActionButton.Show(targetCostumeItem);
            TamagotchiVisual.Show(this);
            selectTamagotchiButton.SetTamagotchiID(TamagotchiID);
            // DOKill(true) completes any running tween before the scale is reset, so fast clicks
            // do not stack animations. The model starts stretched to 1.2 in Y and springs back to
            // 1 over 0.7 s.
            TamagotchiVisual.CurrentInstance.transform.DOKill(true);
            TamagotchiVisual.CurrentInstance.transform.localScale = new Vector3(1, 1.2f, 1);
            TamagotchiVisual.CurrentInstance.transform.DOScaleY(1, 0.7f).SetEase(Ease.OutElastic);
            TamagotchiVisual.PlayAnimation(TamagotchiAnimatorStates.ClothingShopDefaultIdle, 0);

            // The celebrate trigger plays only when an actual costume is shown, not for None.
            if (costumeItem != CostumeItem.None)
            {
                TamagotchiVisual.Animator.SetTrigger(TamagotchiAnimatorParameters.ClothingShopCelebrate);
            }

            outfitNameText.transform.DOKill(true);
            outfitNameText.transform.localScale = new Vector3(1, 0, 1);
            // The name and the action button pop in 0.3 s after the model starts its bounce.
            outfitNameText.transform.DOScaleY(1, 0.5f).SetEase(Ease.OutElastic).SetDelay(0.3f);

            outfitActionButton.transform.DOKill(true);
            outfitActionButton.transform.localScale = Vector3.zero;
            outfitActionButton.transform.DOScale(1, 0.4f).SetEase(Ease.OutBack).SetDelay(0.3f);

            // The icon is set from the alert state before the alert is reported seen, so it still
            // shows during this viewing.
            currentCostumeIconSubPrefab.SetVisible(costumeItem.HasAlert);

            if (costumeItem.HasAlert)
            {
                costumeItem.ReportAlertSeen();
            }

            UpdatePreviousNextAlertIcons();
        }

        public void PurchaseCostume()
        {
            // Buying is asynchronous, and OnBuyCallback runs with the result.
            costumeItem.Buy(OnBuyCallback);
        }

        private void OnBuyCallback(bool success)
        {
            if (!success)
            {
                return;
            }

            // The particle and sound come 0.5 s later, while the costume is applied at once.
            Routine.WaitForSeconds(0.5f, PlayBuyParticle);

            UseCostume();
        }

        private void PlayBuyParticle()
        {
            buyParticle.transform.position = TamagotchiVisual.transform.position;
            buyParticle.Play();
            buyAudio.Play(this);
        }

        public void UseCostume()
        {
            // The active tamagotchi changes costume only if it is the one being shown; the shown
            // tamagotchi always does.
            if (Services.ActiveTamagotchi.TamagotchiID == tamagotchiID)
            {
                Services.ActiveTamagotchi.SetCostume(costumeItem);
            }

            shownTamagotchi.SetCostume(costumeItem);
            DisplayCostume(costumeItem);
        }

        #endregion

        private void OnClickSelectTamagotchi()
        {
            var unlockedTamagotchis = Services.PlayerData.GetUnlockedTamagotchiIDs();

            // Walks backwards so RemoveAt does not shift entries that are still to be checked. For
            // example, with [A, B, C] where B is an egg, indexes 2, 1 and 0 are checked, and
            // removing B at 1 moves only C, which is already done.
            for (int index = unlockedTamagotchis.Count - 1; index >= 0; index--)
            {
                TamagotchiID tamagotchi = unlockedTamagotchis[index];
                var costumesAmount = CostumeItems.FindElligibleCostumes(tamagotchi).Count;

                // Eggs are dropped, and so is any tamagotchi with one costume or fewer, matching
                // the CanSelectCostumes threshold.
                if (tamagotchi.EvolutionPhaseID.IsEgg ||
                    costumesAmount <= 1)
                {
                    unlockedTamagotchis.RemoveAt(index);
                }
            }

            // If this window gets hidden while the selection window is open, the shown tamagotchi
            // and costume are kept; OnTamagotchiSelected replaces the tamagotchi when one is
            // picked.
            DoNotResetShownTamaOnWindowHide();
            unlockedTamagotchis.Sort();

            TamagotchiSelectionWindow.Instance.SelectTamagotchiFromTamagotchis(unlockedTamagotchis,
                                                        shownTamagotchi.TamagotchiID,
                                                        OnTamagotchiSelected,
                                                        LocalizationKeys.TamagotchiSelectionClothingShopDescription,
                                                        CheckTamagotchiHasAlert);
        }

        public void DoNotResetShownTamaOnWindowHide()
        {
            resetShownTamaOnHide = false;
        }

        private static bool CheckTamagotchiHasAlert(TamagotchiID tamagotchiID)
        {
            IList<CostumeItem> elligibleCostumesAlert = CostumeItems.FindElligibleCostumes(tamagotchiID);

            for (var i = 0; i < elligibleCostumesAlert.Count; i++)
            {
                if (elligibleCostumesAlert[i].HasAlert)
                {
                    return true;
                }
            }

            return false;
        }

        private void OnTamagotchiSelected(TamagotchiID selectedTamagotchi)
        {
            // Only the tamagotchi is replaced here; it is shown once OnWindowShow runs Initialize.
            shownTamagotchi = Services.PlayerData.GetUnlockedTamagotchi(selectedTamagotchi);
        }

        private void OnTamagotchiEvolved(TamagotchiID from, TamagotchiID to)
        {
            shownTamagotchi = null;
        }

        #region IOnWindowFocus

        void IOnWindowFocus.OnWindowFocus()
        {
            // Refreshed on focus so that alerts seen in other windows are reflected when the
            // player returns.
            UpdateSelectTamagotchiAlertIcon();
        }

        #endregion

        #region IOnWindowHidden

        void IOnWindowHidden.OnWindowHidden()
        {
            if (resetShownTamaOnHide)
            {
                // Clearing both makes the next show default to the active tamagotchi and its
                // current costume.
                shownTamagotchi = null;
                costumeItem = null;
            }

            resetShownTamaOnHide = true;
        }

        #endregion
    }
}
