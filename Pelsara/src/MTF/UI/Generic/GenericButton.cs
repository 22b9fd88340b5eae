using System;
using System.Collections;
using DG.Tweening;
using Pelsara.Framework.Services;
using Pelsara.MTF.GameStateMachines;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// The game's button. A click raises OnClickEvent and, with an analytics target set, reports the
    /// interaction; while a sequence holds the game the click is ignored unless allowed.
    /// </summary>
    public class GenericButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private Image backgroundImage = null;
        [SerializeField]
        private ButtonStyleID buttonStyle = null;
        [SerializeField]
        private string analyticsTargetID = null;
        [SerializeField]
        private bool allowClickWhenSequenceIsQueued = false;

        public event Action OnClickEvent;

        protected virtual void Awake()
        {
            if (buttonStyle != null)
            {
                SetButtonStyle(buttonStyle);
            }
        }

        public void SetButtonStyle(ButtonStyleID buttonStyleId)
        {
            buttonStyle = buttonStyleId;
            if (backgroundImage != null)
            {
                backgroundImage.sprite = buttonStyleId.Sprite;
            }
        }

        public void SetAllowClickWhenSequenceIsQueued(bool allow)
        {
            allowClickWhenSequenceIsQueued = allow;
        }

        public void SetAnalyticsTargetID(string targetID)
        {
            analyticsTargetID = targetID;
        }

        /// <summary>
        /// Punches the button's scale once; ends when the punch has settled.
        /// </summary>
        public IEnumerator DrawAttention()
        {
            transform.DOKill(true);
            return transform.DOPunchScale(Vector3.one * 0.2f, 0.5f, 4).WaitForCompletionEnumerator();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (GameState.InSequence.IsInState && !allowClickWhenSequenceIsQueued)
            {
                return;
            }

            if (!string.IsNullOrEmpty(analyticsTargetID))
            {
                Services.AnalyticsService.SendUiInteractionEvent(analyticsTargetID);
            }

            OnClickEvent.Dispatch();
        }
    }
}
