using System;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.General;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Currencies;
using Pelsara.MTF.Unlocking;
using UnityEngine;

namespace Pelsara.MTF.Items
{
	/// <summary>
	/// Something the player buys and owns: priced by its sheet record, counted in the player's inventory.
	/// </summary>
	public abstract class Item : UnlockableEnumItem
	{
		[SerializeField, LocalizationKey]
		private string displayNameKey;

		protected abstract IItemRecord ItemRecord { get; }

		public override string DisplayName { get { return displayNameKey.Localize(); } }

		public Price BasePrice { get { return Price.Currency(ItemRecord.CurrencyID, ItemRecord.Cost); } }

		/// <summary>
		/// What buying costs now: the record's price unless a kind of item says otherwise.
		/// </summary>
		public virtual Price Price { get { return BasePrice; } }

		public int InitialOwnedCount { get { return ItemRecord.InitialOwnedCount; } }

		public ItemInInventory ItemInInventory { get { return PlayerData.Inventory[this]; } }

		public int OwnedCount { get { return ItemInInventory.Count; } }

		public bool IsOwned { get { return OwnedCount > 0; } }

		/// <summary>
		/// Pays the price and adds one to the inventory, then calls back with true. Without enough coins it offers the
		/// missing coins for diamonds and buys once they are converted; without enough diamonds it opens the
		/// not-enough-diamonds window. Both of these call back with false at once.
		/// </summary>
		public void Buy(Action<bool> callback)
		{
			Price price = Price;
			if (PlayerData.Instance.Currencies.Pay(price))
			{
				ItemInInventory.Add(1);
				Events.Game.Inventory.OnBuyItem.Dispatch(this);
				if (callback != null)
					callback(true);
				return;
			}

			if (price.CurrencyID == CurrencyID.Coins)
				SingletonBehaviour<ConvertCoinsWindow>.Instance.Show(price, () => Buy(callback));
			else
				WindowID.NotEnoughDiamonds.Window.Open();

			if (callback != null)
				callback(false);
		}

		public override void OnValidate()
		{
			base.OnValidate();
			ValidateLocalizationKey();
		}

		protected virtual void ValidateLocalizationKey()
		{
			if (!Localization.HasKey(displayNameKey))
				Debug.LogErrorFormat(this, "Item '{0}' has no localization for its display name key '{1}'", Name, displayNameKey);
		}
	}
}
