/*
 * Wraps a CurrencyGUI sub-prefab and forwards both SetPrice overloads to its Instance.
 */
using Pelsara.Framework.SubPrefab;
using Pelsara.MTF.Currencies;
using UnityEngine;

namespace Pelsara.MTF.UI.Currencies
{
    public class CurrencyGUISubPrefab : SubPrefab<CurrencyGUI>
    {
        [SerializeField]
        private Price priceInEditor = null;

        public void SetPrice(Price price)
        {
            Instance.SetPrice(price);
        }

        public void SetPrice(CurrencyID currency, int amount)
        {
            Instance.SetPrice(currency, amount);
        }

        protected override void OnValidate()
        {
            base.OnValidate();
            
        }
    }
}
