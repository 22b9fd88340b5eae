/*
 * A PriceGUI with a button attached: click subscriptions are forwarded to the button sub-prefab's
 * event, and the style and instantiate calls go to that sub-prefab too.
 */
using Pelsara.MTF.UI.Generic;
using System;
using UnityEngine;

namespace Pelsara.MTF.UI.Currencies
{
    public class PriceButton : PriceGUI
    {
        [SerializeField]
        private GenericButtonSubprefab button = null;

        public event Action OnClickEvent
        {
            add
            {
                button.OnClickEvent += value;
            }
            remove
            {
                button.OnClickEvent -= value;
            }
        }

        public void OnInstantiate()
        {
            button.Instantiate();
        }

        public void SetButtonStyle(ButtonStyleID buttonStyleId)
        {
            button.Instance.SetButtonStyle(buttonStyleId);
        }
    }
}
