/*
 * Base for item shop windows that expose the placed item, hold a shared action button and handle
 * Buy and Use clicks.
 */
using Pelsara.MTF.Items;
using Pelsara.MTF.UI.TownItemShop;
using Pelsara.MTF.Unlocking;
using UnityEngine;

namespace Pelsara.MTF.UI.Unlock
{
    public abstract class LevelUnlockableItemShopWindow : MonoBehaviour
    {
        public abstract LevelUnlockableItem AppliedItem { get; }

        [SerializeField]
        protected LevelUnlockableItemActionButton actionButton;

        public abstract void OnClickBuy();
        public abstract void OnClickUse();
    }
}
