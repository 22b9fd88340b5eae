/*
 * Fills and shows the TamaDex detail popup for one tamagotchi ID, in one of two layouts. Open
 * stores the ID, sets the title and calls SetupUnlockedWindow or SetupLockedWindow before opening
 * the window, and the window hooks later read that stored ID. An unlocked tamagotchi gets a live
 * model instantiated under tamagotchiAnchor and its full evolution hint. A locked one gets its
 * old-school avatar texture, requested in OnGetLoadables and scaled in by OnWindowLoaded, plus an
 * optional paid hint. Buying the hint rebuilds the locked layout with a typed-out hint, and the
 * hide hooks stop that animation and release the texture and the model.
 */
using System.Collections;
using DG.Tweening;
using Pelsara.Framework.ResourceAssets;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.FashionStore;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.PhotoAlbum;
using Pelsara.MTF.UI.WindowManager;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

namespace Pelsara.MTF.UI.EvolutionTree
{
    /// <summary>
    /// Represents the TamaDex info window. In this window, you can show the details of a particular tamagotchi.
    /// </summary>
    public class TamagotchiInfoWindow : SingletonWindow<TamagotchiInfoWindow>, IOnWindowGetLoadables, IOnWindowLoaded,
                                        IOnWindowHide, IOnWindowHidden
    {
        [SerializeField]
        private StyledText titleText;
        [SerializeField]
        private StyledText lockedBiographyText;
        [SerializeField]
        private StyledText unlockedBiographyText;

        [SerializeField]
        private IconGenericButtonSubPrefab photoAlbumPageButton;

        [SerializeField]
        private IconGenericButtonSubPrefab clothingStoreButton;

        [SerializeField]
        private TextGenericButton buyHintButton;
        [SerializeField]
        private StyledText butHintText;
        [SerializeField]
        private StyledText buyHintPrice;

        [SerializeField]
        private RawImage tamagotchiRawImage;

        /// <summary>
        /// Used for unlocked tamagotchis and for locked ones that still offer a hint to buy;
        /// popUpHeightSmall is used for every other locked case.
        /// </summary>
        [SerializeField]
        private float popUpHeightBig = 700;
        [SerializeField]
        private float popUpHeightSmall = 560;

        /// <summary>
        /// Y values written to popUpRectTransform.anchoredPosition by the unlocked and locked
        /// setups, so each layout sits at its own height.
        /// </summary>
        [SerializeField]
        private float overlayCanvasUnlockedPosition;
        [SerializeField]
        private float overlayCanvasLockedPosition;

        [SerializeField]
        private RectTransform lockedTransform;

        [SerializeField]
        private RectTransform unlockedTransform;

        [SerializeField]
        private StyledText evolutionHintText;

        [SerializeField]
        private RectTransform popUpRectTransform;

        [SerializeField]
        [LocalizationKey]
        private string secretCharacterName;
        [SerializeField]
        [LocalizationKey]
        private string secretDescription;

        [SerializeField]
        [LocalizationKey]
        private string hintText;
        [SerializeField]
        [LocalizationKey]
        private string hintButton;

        [SerializeField]
        private Transform tamagotchiAnchor;
        [SerializeField]
        private GameObject unlockedBackgroundGameObject;

        /// <summary>
        /// Set by Open and read by every later step, including the button handlers and the window
        /// hooks, so Open must run before any of them.
        /// </summary>
        private MTF.Gameplay.TamagotchiID tamagotchiID;

        /// <summary>
        /// Holds the typing routine while it runs; the enumerator clears it when the last character
        /// is written.
        /// </summary>
        private Routine hintTextAnimationRoutine;
        /// <summary>
        /// The live model made by ShowTamagotchi. There is at most one, because the old instance is
        /// destroyed before a new one is made and again when the window is hidden.
        /// </summary>
        private GameObject tamagotchiObject;

        protected override void Awake()
        {
            base.Awake();

            // Subscribed here and removed in OnDestroy, so the handlers stay attached for as long
            // as the window object exists.
            photoAlbumPageButton.OnClickEvent += OnPhotoAlbumPageButtonClicked;
            clothingStoreButton.OnClickEvent += OnClothingShopButtonClicked;
            buyHintButton.OnClickEvent += OnBuyHintButtonClicked;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            photoAlbumPageButton.OnClickEvent -= OnPhotoAlbumPageButtonClicked;
            clothingStoreButton.OnClickEvent -= OnClothingShopButtonClicked;
            buyHintButton.OnClickEvent -= OnBuyHintButtonClicked;
        }

        /// <summary>
        /// Shows the details of a tamagotchi.
        /// </summary>
        /// <param name="tamagotchiID">The ID of the tamagotchi to show.</param>
        public void Open(MTF.Gameplay.TamagotchiID tamagotchiID)
        {
            this.tamagotchiID = tamagotchiID;
            // A secret tamagotchi hides its real name only while it is locked; once it is
            // unlocked, its display name is used.
            titleText.Text = tamagotchiID.IsSecret && tamagotchiID.IsLocked
                ? secretCharacterName.Localize()
                : tamagotchiID.DisplayName;
            // Hidden first so no texture from an earlier entry shows; OnWindowLoaded shows it
            // again only for locked tamagotchis.
            tamagotchiRawImage.gameObject.SetActive(false);

            MTF.Player.PlayerData playerData = General.Singleton<PlayerData>.Instance;
            // Only the locked path uses this value.
            var evolutionHintBought = playerData.IsEvolutionHintBought(tamagotchiID);

            if (!tamagotchiID.IsLocked)
            {
                SetupUnlockedWindow();
            }
            else
            {
                SetupLockedWindow(evolutionHintBought);
            }

            // The entry's alert counts as seen whenever its detail opens, in both layouts.
            tamagotchiID.ReportAlertSeen();
            Window.Open();
        }

        private void ShowTamagotchi()
        {
            // Takes the costume-less prefab (CostumeItem.None) for this tamagotchi.
            GameObject prefab = CostumeItem.None.GetPrefab(tamagotchiID);

            if (tamagotchiObject != null)
            {
                Destroy(tamagotchiObject);
            }

            tamagotchiObject = Instantiate(prefab, tamagotchiAnchor);
            tamagotchiObject.transform.ResetLocal();

            // The layer change and the Cheer trigger run one frame after instantiation rather than
            // right away.
            Routine.WaitForNumberOfFrames(1, () =>
                                             {
                                                 tamagotchiObject.SetLayerRecursive(Layers.UI);
                                                 var tamagotchiBehaviour =
                                                     tamagotchiObject.GetComponent<Gameplay.TamagotchiVisuals.TamagotchiBehaviour>();
                                                 tamagotchiBehaviour.Animator.SetTrigger(TamagotchiAnimatorParameters.Cheer);
                                             });
        }

        private void SetupUnlockedWindow()
        {
            SetGameObjectVisibility(true);

            unlockedBiographyText.Text = tamagotchiID.BiographyDescription;
            evolutionHintText.gameObject.SetActive(true);
            // Babies have no evolution hint of their own, so they get the shared baby text
            // instead.
            evolutionHintText.Text = tamagotchiID.EvolutionPhaseID != EvolutionPhaseID.Baby
                                         ? tamagotchiID.EvolutionHint
                                         : LocalizationKeys.BiographyBabyHint.Localized;
            // Unlocked always uses the big height and the unlocked position.
            popUpRectTransform.sizeDelta = new Vector2(popUpRectTransform.sizeDelta.x, popUpHeightBig);
            popUpRectTransform.anchoredPosition = new Vector2(popUpRectTransform.anchoredPosition.x,
                                                              overlayCanvasUnlockedPosition);
            ShowTamagotchi();
        }

        private void SetupLockedWindow(bool isHintBought, bool animate = false)
        {
            SetGameObjectVisibility(false);

            // A baby's hint is free. Treating it as bought hides the buy button, picks the small
            // height and shows the baby text.
            if (tamagotchiID.EvolutionPhaseID == EvolutionPhaseID.Baby)
            {
                isHintBought = true;
            }

            butHintText.Text = hintButton.Localize();
            buyHintPrice.Text = tamagotchiID.HintPrice.Amount.ToString();

            lockedBiographyText.Text = tamagotchiID.IsSecret
                                           ? secretDescription.Localize()
                                           : tamagotchiID.BiographyDescription;

            // For a locked non-baby with CanShowHint and no hint bought, the big height is used
            // and the buy button is shown; after buying, the small height is used, the button is
            // hidden and the hint text is shown.
            float showPopUpHeight = !isHintBought &&
                                    tamagotchiID.CanShowHint
                                        ? popUpHeightBig
                                        : popUpHeightSmall;

            buyHintButton.gameObject.SetActive(!isHintBought &&
                                               tamagotchiID.CanShowHint);

            evolutionHintText.gameObject.SetActive(isHintBought);

            if (isHintBought)
            {
                if (animate)
                {
                    // animate is true only when called from OnBuyHintButtonClicked, so the hint
                    // types itself out right after purchase, and any later open shows it all at
                    // once.
                    hintTextAnimationRoutine = Routine.Start(AnimateHintTextEnumerator());
                }
                else
                {
                    evolutionHintText.Text = tamagotchiID.EvolutionPhaseID != EvolutionPhaseID.Baby
                                                 ? hintText.Localize() + " " + tamagotchiID.EvolutionHint
                                                 : LocalizationKeys.BiographyBabyHint.Localized;
                }
            }

            popUpRectTransform.sizeDelta = new Vector2(popUpRectTransform.sizeDelta.x, showPopUpHeight);
            popUpRectTransform.anchoredPosition = new Vector2(popUpRectTransform.anchoredPosition.x,
                                                              overlayCanvasLockedPosition);
        }

        private IEnumerator AnimateHintTextEnumerator()
        {
            var seconds = new WaitForSeconds(0.05f);
            // One character is added every 0.05 s, so a 60-character text takes about 3 s to
            // appear in full.
            string fullText = hintText.Localize() + " " + tamagotchiID.EvolutionHint;

            char[] chars = fullText.ToCharArray();
            string hint = string.Empty;

            for (var i = 0; i < chars.Length; i++)
            {
                hint += chars[i];
                evolutionHintText.Text = hint;
                yield return seconds;
            }

            hintTextAnimationRoutine = null;
        }

        private void SetGameObjectVisibility(bool unlocked)
        {
            // The unlocked and locked groups are always set to opposite states.
            unlockedTransform.gameObject.SetActive(unlocked);
            unlockedBiographyText.gameObject.SetActive(unlocked);
            unlockedBackgroundGameObject.SetActive(unlocked);

            lockedTransform.gameObject.SetActive(!unlocked);
            lockedBiographyText.gameObject.SetActive(!unlocked);
        }

        #region Button Events

        private void OnPhotoAlbumPageButtonClicked()
        {
            // Closes this popup before the photo album opens on the same tamagotchi.
            Window.Close();
            PhotoAlbumPagesWindow.Instance.Open(tamagotchiID);
        }

        private void OnClothingShopButtonClicked()
        {
            Window.Close();
            ClothingShopWindow.Instance.Open(tamagotchiID);
        }

        private void OnBuyHintButtonClicked()
        {
            // Pay reports whether the price was taken, and the purchase is recorded only after it
            // succeeds.
            if (PlayerData.Instance.Currencies.Pay(tamagotchiID.HintPrice))
            {
                PlayerData.Instance.BuyEvolutionHint(tamagotchiID);
                SetupLockedWindow(true, true);
            }
            else
            {
                Window.Close();
                // When the player cannot pay, the popup closes and the not-enough-diamonds window
                // opens instead.
                WindowID.NotEnoughDiamonds.Window.Open();
            }
        }
        #endregion

        #region IOnWindowGetLoadables

        void IOnWindowGetLoadables.OnGetLoadables(LoadBatch loadBatch)
        {
            // Requests the same texture asset that OnWindowLoaded later reads through
            // AvatarOldSchoolTexture.Texture.
            loadBatch.Add(tamagotchiID.AvatarOldSchoolTexture);
        }

        #endregion

        #region IOnWindowLoaded

        void IOnWindowLoaded.OnWindowLoaded()
        {
            // Unlocked tamagotchis show the live model, so for them the loaded texture is never
            // displayed.
            if (!tamagotchiID.IsLocked)
            {
                return;
            }

            tamagotchiRawImage.texture = tamagotchiID.AvatarOldSchoolTexture.Texture;
            // Starts at zero scale and pops to full size over 0.2 s with an overshooting OutBack
            // ease.
            tamagotchiRawImage.transform.localScale = Vector3.zero;
            tamagotchiRawImage.gameObject.SetActive(true);
            tamagotchiRawImage.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
        }

        #endregion

        #region IOnWindowHide

        void IOnWindowHide.OnWindowHide()
        {
            // Stops any typing still running, so it does not keep writing into the hint text after
            // the popup hides.
            if (hintTextAnimationRoutine != null)
            {
                hintTextAnimationRoutine.Stop();
            }

            // Drops the texture reference and hides the image until the next locked entry loads.
            tamagotchiRawImage.texture = null;
            tamagotchiRawImage.gameObject.SetActive(false);
        }

        #endregion

        #region IOnWindowHidden

        void IOnWindowHidden.OnWindowHidden()
        {
            // Clearing the field as well as destroying the object lets ShowTamagotchi and later
            // checks see that no instance is left.
            if (tamagotchiObject != null)
            {
                Destroy(tamagotchiObject);
                tamagotchiObject = null;
            }
        }

        #endregion
    }
}
