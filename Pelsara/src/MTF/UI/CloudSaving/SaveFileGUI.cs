/*
 * Fills one save-slot panel from a SaveFileData with a portrait, diamond count, level and XP
 * meter, and total minutes played, and exposes its select button's click as OnSelectedEvent. A
 * panel marked local whose welcome tutorial is incomplete is shown as a new game with an egg
 * portrait.
 */
using System;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.UI.Evolution;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pelsara.Localizations;
using Pelsara.MTF.Onboarding;

namespace Pelsara.MTF.UI.CloudSaving
{
    public class SaveFileGUI : MonoBehaviour
    {
        [SerializeField]
        private RawImage tamagotchiImage = null;

        [SerializeField]
        private ExperienceMeterGUISubPrefab experienceMeterGUI = null;

        [SerializeField]
        private TextGenericButtonSubprefab selectButton = null;

        [SerializeField]
        private StyledText totalTimePlayedText = null;

        [SerializeField]
        private Currencies.CurrencyGUI diamondsGUI = null;

        [SerializeField]
        private bool isLocal = false;

        /// <summary>
        /// Subscriptions are forwarded directly to the select button's event; nothing is stored
        /// here.
        /// </summary>
        public event Action OnSelectedEvent
        {
            add
            {
                selectButton.OnClickEvent += value;
            }
            remove
            {
                selectButton.OnClickEvent -= value;
            }
        }

        public void SetSaveFileData(SaveFileData saveFileData)
        {
            var tamagotchi = saveFileData.TamagotchiID;
            // A save without a Tamagotchi ID is shown as an egg.
            if (tamagotchi == null)
            {
                tamagotchi = TamagotchiID.Egg;
            }

            // Applies only to the panel flagged local, and overrides both the button label and the
            // portrait.
            if (isLocal && !TutorialID.WelcomeToTamatown.IsComplete)
            {
                selectButton.Text = LocalizationKeys.CloudSavingStartNewGame.Localized;
                tamagotchi = TamagotchiID.Egg;
            }

            diamondsGUI.SetPrice(CurrencyID.Diamonds, saveFileData.DiamondCount);

            // The texture is loaded synchronously so that it can be assigned on the next line.
            tamagotchi.FullbodyTexture.LoadInstantly();
            tamagotchiImage.texture = (Texture)tamagotchi.FullbodyTexture.Texture;

            // A negative level index is clamped to 0, and play time is rounded to whole minutes,
            // so 90.6 becomes 91.
            experienceMeterGUI.SetManualLevelAndXP(Mathf.Max(0, saveFileData.LevelIndex), saveFileData.LevelXPProgress);
            totalTimePlayedText.Text = LocalizationKeys.CloudSavingTotalMinutesPlayed.FormatLocalized(
                Mathf.RoundToInt((float)saveFileData.TotalPlayDuration.TotalMinutes));
        }
    }
}
