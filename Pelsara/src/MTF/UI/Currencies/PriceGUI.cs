using Pelsara.MTF.Currencies;
using UnityEngine;

namespace Pelsara.MTF.UI.Currencies
{
    /// <summary>
    /// Shows a price; one the player cannot pay shows its amount in the warning colour.
    /// </summary>
    public class PriceGUI : CurrencyGUI
    {
        [SerializeField]
        private Color cannotBePaidColor = Color.red;

        public override void SetPrice(Price price)
        {
            base.SetPrice(price);

            if (!price.CanBePaid)
            {
                amountText.TextColor = cannotBePaidColor;
            }
            amountText.OverrideColor = !price.CanBePaid;
        }
    }
}
