using System;
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Localizations;
using Pelsara.MTF.Player;
using Pelsara.MTF.Tools.Observables;
using UnityEngine;

namespace Pelsara.MTF.Currencies
{
	/// <summary>
	/// A currency the player holds; the amount itself is kept in the player's saved Currencies.
	/// </summary>
	public class CurrencyID : EnumItem
	{
		[SerializeField]
		private Sprite icon;
		[SerializeField]
		private Sprite buttonIcon;
		[SerializeField, LocalizationKey]
		private string gainTextKey;
		[NonSerialized]
		private PreloadedTexture iconTexture;

		public ILoadableTexture Icon { get { return iconTexture ?? (iconTexture = new PreloadedTexture(icon)); } }
		public ILoadableTexture GUITexture { get { return Icon; } }
		public Sprite ButtonIcon { get { return buttonIcon; } }

		/// <summary>
		/// The localized text for gaining the amount, such as "+50 coins".
		/// </summary>
		public string GetLocalizedGainTextWithAmount(int amount)
		{
			return ((LocalizationKey)gainTextKey).FormatLocalized(amount);
		}

		/// <summary>
		/// The player's amount of this currency, with its change events.
		/// </summary>
		public IObservableInt PlayerAmount { get { return PlayerData.Instance.Currencies[this]; } }

		public void Add(int amount)
		{
			PlayerAmount.Add(amount);
		}

		private static CurrencyIDs values;
		public static CurrencyIDs Values
		{
			get
			{
				if (values == null) values = (CurrencyIDs)EnumRegistry.GetEnum("4371080b70d0406ba0dd68ce9045f5e8");
				return values;
			}
		}

		private static CurrencyID coins;
		public static CurrencyID Coins
		{
			get
			{
				if (coins == null && Values != null) coins = (CurrencyID)Values.GetEnumItem("b1f95daf7c7f4e219c0ea1763dfb9695");
				return coins;
			}
		}

		private static CurrencyID diamonds;
		public static CurrencyID Diamonds
		{
			get
			{
				if (diamonds == null && Values != null) diamonds = (CurrencyID)Values.GetEnumItem("985ce224034c4d94a9f7ec559cb1b0d0");
				return diamonds;
			}
		}
	}
}
