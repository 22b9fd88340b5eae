using System;
using System.Collections.Generic;
using Pelsara.Localizations;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.UI.Generic;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.MTF.UI.TamagotchiSelection
{
    /// <summary>
    /// Lets the player pick one pet out of a list: one icon button per pet, the current one
    /// marked, each with an alert badge from the caller's check. Picking closes the window and
    /// hands the pet to the caller.
    /// </summary>
    public class TamagotchiSelectionWindow : SingletonWindow<TamagotchiSelectionWindow>
    {
        [SerializeField]
        private StyledText descriptionText = null;
        [SerializeField]
        private TamagotchiIconButton buttonTemplate = null;
        [SerializeField]
        private Transform buttonContainer = null;
        [SerializeField]
        private GameObject selectedMarker = null;

        private readonly List<KeyValuePair<TamagotchiIconButton, Action>> buttons = new List<KeyValuePair<TamagotchiIconButton, Action>>();
        private Action<TamagotchiID> onSelected;

        public void SelectTamagotchiFromTamagotchis(IList<TamagotchiID> tamagotchiIDs, TamagotchiID selectedTamagotchiID, Action<TamagotchiID> onSelected, LocalizationKey description, Func<TamagotchiID, bool> hasAlert)
        {
            this.onSelected = onSelected;
            descriptionText.Text = description.Localized;
            ClearButtons();

            for (int i = 0; i < tamagotchiIDs.Count; i++)
            {
                TamagotchiIconButton button = SimplePool.Spawn(buttonTemplate, buttonContainer);
                TamagotchiID tamagotchiID = tamagotchiIDs[i];
                button.SetTamagotchiID(tamagotchiID);
                button.SetAlertVisible(hasAlert != null && hasAlert(tamagotchiID));
                Action onClick = () => Select(tamagotchiID);
                button.OnClickEvent += onClick;
                buttons.Add(new KeyValuePair<TamagotchiIconButton, Action>(button, onClick));

                if (tamagotchiID == selectedTamagotchiID)
                {
                    selectedMarker.transform.SetParent(button.transform, false);
                }
            }

            Window.Open();
        }

        private void Select(TamagotchiID tamagotchiID)
        {
            Action<TamagotchiID> callback = onSelected;
            onSelected = null;
            Window.Close();
            ClearButtons();
            callback.Dispatch(tamagotchiID);
        }

        private void ClearButtons()
        {
            selectedMarker.transform.SetParent(transform, false);
            // Pooled buttons come back for other pets, so their click handlers go with them.
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].Key.OnClickEvent -= buttons[i].Value;
                SimplePool.Despawn(buttons[i].Key);
            }
            buttons.Clear();
        }
    }
}
