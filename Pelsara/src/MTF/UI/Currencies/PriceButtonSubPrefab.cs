using System;
using Pelsara.Framework.SubPrefab;
using Pelsara.MTF.Currencies;

namespace Pelsara.MTF.UI.Currencies
{
    /// <summary>
    /// A sub prefab holding a price button; subscribing or setting a price makes the instance first.
    /// </summary>
    public class PriceButtonSubPrefab : SubPrefab<PriceButton>
    {
        public event Action OnClickEvent
        {
            add
            {
                Instantiate();
                Instance.OnClickEvent += value;
            }
            remove
            {
                if (Instance != null)
                {
                    Instance.OnClickEvent -= value;
                }
            }
        }

        public void SetPrice(Price price)
        {
            Instantiate();
            Instance.SetPrice(price);
        }

        protected override void OnInstantiate()
        {
            Instance.OnInstantiate();
        }
    }
}
