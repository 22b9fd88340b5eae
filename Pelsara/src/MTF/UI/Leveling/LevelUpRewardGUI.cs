using System.Collections;
using DG.Tweening;
using Pelsara.Localizations;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.UI.Leveling
{
    /// <summary>
    /// The level-up banner: it pops in with the level being reached and waits for a tap.
    /// </summary>
    public class LevelUpRewardGUI : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private StyledText levelText = null;

        private bool tapped;

        public IEnumerator ShowEnumerator()
        {
            // Shown before the level-up itself, so the reached level is one above the current.
            levelText.Text = LocalizationKeys.LevelInformationLevel.FormatLocalized(PlayerData.Instance.DisplayLevel + 1);

            gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            yield return transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack).WaitForCompletionEnumerator();

            tapped = false;
            while (!tapped)
            {
                yield return null;
            }

            Events.Game.LevelUp.OnTapToContinue.Dispatch();

            yield return transform.DOScale(0f, 0.3f).SetEase(Ease.InBack).WaitForCompletionEnumerator();
            gameObject.SetActive(false);
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            tapped = true;
        }
    }
}
