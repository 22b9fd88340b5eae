/*
 * Each store item is a serialized enum entry that knows its platform product ID and whether it is
 * owned, and runs one purchase through the store service. ProductID is resolved from the build
 * environment's product configuration on first read, with the item's Name as a fallback.
 * Initialize attaches the store Product once the store has loaded, and DisplayPrice and
 * IsAvailable depend on it. Purchase shows a waiting alert, stores the caller's callbacks and
 * hands the item to the store service. The service later calls OnPurchaseSuccessful or
 * OnPurchaseFail, and each of these closes the alert, dispatches and clears the callbacks. Static
 * properties look up fixed items in the shared StoreItems asset on first access and cache them.
 */
using System;
using Pelsara.Framework.Core;
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Building;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.General;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Alert;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Pelsara.MTF.Store
{
	/// <summary>
	/// Base class for store items
	/// </summary>
	public abstract class StoreItem : EnumItem
	{
		//----------------------------------------------------------------------
		[SerializeField]
		private bool isActive = true;

		[SerializeField]
		private string analyticItemType;

		/// <summary>
		/// Not serialized, so it starts empty each time the asset is loaded and ProductID fills it
		/// on first read.
		/// </summary>
		[NonSerialized]
		private string cachedProductID;
		/// <summary>
		/// Set by Purchase only after its availability checks pass, and cleared by either outcome;
		/// one pair is held per item.
		/// </summary>
		private Action<PurchaseFailureReason> onPurchaseFailCallback;
		private Action onPurchaseSuccessfulCallback;
		/// <summary>
		/// Attached by Initialize once the store has loaded. Until then it is null, DisplayPrice
		/// shows the not-available text and Purchase fails with ProductUnavailable.
		/// </summary>
		[NonSerialized]
		private Product product;

		private static StoreItems values;

		public bool IsActive => isActive;

		public string AnalyticItemType => analyticItemType;

		public string ProductID
		{
			get
			{
				// An empty cached value counts as a miss, so the configuration is consulted again
				// until a non-empty ID has been cached.
				if (string.IsNullOrEmpty(cachedProductID))
				{
					cachedProductID = SingletonScriptableObject<BuildEnvironment>.Instance.StoreProductsConfiguration.GetProductID(this);
					if (string.IsNullOrEmpty(cachedProductID))
					{
						if (!Application.isEditor)
						{
							Debug.LogError($"No product id found for {Name}");
						}
						// Outside the editor a missing configuration entry is logged as an error.
						// In every case Name becomes the product ID, and that is also the ID the
						// store service registers for this item.
						cachedProductID = Name;
					}
				}

				return cachedProductID;
			}
		}
		public Product Product => product;

		public abstract ILoadableTexture GUITexture { get; }
		public abstract ProductType ProductType { get; }
		public virtual bool IsOwned
		{
			get
			{
				// Consumables can be bought repeatedly, so they are never owned. Every other type
				// is owned once player data records its product ID.
				if (ProductType == ProductType.Consumable)
				{
					return false;
				}

				return Singleton<PlayerData>.Instance.IsProductPurchased(ProductID);
			}
		}
		public abstract string Description { get; }
		public abstract string ErrorDescription { get; }
		public string DisplayPrice
		{
			get
			{
				if (product == null)
				{
					return LocalizationKeys.StorePriceNotAvailable.Localized;
				}

				return Product.metadata.localizedPriceString;
			}
		}

		/// <summary>
		/// False until Initialize has attached a product; after that it follows the store's
		/// availableToPurchase flag.
		/// </summary>
		private bool IsAvailable
		{
			get
			{
				if (product == null)
				{
					return false;
				}

				return product.availableToPurchase;
			}
		}

		/// <summary>
		/// Loads "StoreItems" asset file.
		/// </summary>
		public static StoreItems Values
		{
			get
			{
				if (values == null)
				{
					// Resolved once through the enum registry and kept in the static field; the
					// cast assumes the registered asset is a StoreItems list.
					values = (StoreItems)EnumRegistry.GetEnum("5c8dfa5e2e8501447a4bab92e3d49adf");
				}

				return values;
			}
		}

		//----------------------------------------------------------------------
		public void Purchase(Action targetOnPurchaseSuccessful = null, Action<PurchaseFailureReason> targetOnPurchaseFail = null)
		{
			// Both checks run before any UI is shown. An unavailable product or another purchase
			// already in progress is reported through the failure callback, and the waiting alert
			// does not open.
			if (!IsAvailable)
			{
				targetOnPurchaseFail.Dispatch(PurchaseFailureReason.ProductUnavailable);
				return;
			}

			if (Services.StoreService.IsPurchasing)
			{
				targetOnPurchaseFail.Dispatch(PurchaseFailureReason.ExistingPurchasePending);
				return;
			}

			SingletonBehaviour<AlertWindowIconButtons>.Instance.ShowWaitingMessage(string.Empty, LocalizationKeys.StorePurchasing.Localized);

			// Callbacks are stored only after both checks pass, so a rejected call does not
			// overwrite the callbacks of a purchase that is still pending.
			onPurchaseFailCallback = targetOnPurchaseFail;
			onPurchaseSuccessfulCallback = targetOnPurchaseSuccessful;

			// Completion is asynchronous: the service later calls OnPurchaseSuccessful or
			// OnPurchaseFail on this item.
			Services.StoreService.Purchase(this);
		}

		private void DispatchPurchaseFail(PurchaseFailureReason error)
		{
			onPurchaseFailCallback.Dispatch(error);
		}

		private void DispatchPurchaseSuccessful()
		{
			onPurchaseSuccessfulCallback.Dispatch();

			// The global item-purchased event fires after the caller's own success callback.
			MTF.Events.Store.OnItemPurchased.Dispatch(this);
		}

		private void ClearCallbacks()
		{
			onPurchaseFailCallback = null;
			onPurchaseSuccessfulCallback = null;
		}

		public void Initialize(Product targetProduct)
		{
			product = targetProduct;
		}

		protected abstract void Obtain();

		/// <summary>
		/// Called when the item purchase was successful.
		/// </summary>
		public void OnPurchaseSuccessful()
		{
			SingletonBehaviour<AlertWindowIconButtons>.Instance.Close();

			// The subclass grants the item before any callback runs, so callback and event
			// listeners already see the granted state.
			Obtain();

			DispatchPurchaseSuccessful();
			// Clearing after dispatch drops the stored callbacks, so a later purchase of this item
			// starts without them.
			ClearCallbacks();
		}

		/// <summary>
		/// Called when the item purchase fails.
		/// </summary>
		public void OnPurchaseFail(PurchaseFailureReason reason)
		{
			SingletonBehaviour<AlertWindowIconButtons>.Instance.Close();
			DispatchPurchaseFail(reason);

			ClearCallbacks();
		}

		/// <summary>
		/// This accessor and each one below it work the same way. On first access they look up a
		/// fixed item in Values by its registry key, cast it to the concrete type and cache it.
		/// While Values is null they return null and try again on the next read.
		/// </summary>
		public static SubscriptionStoreItem MySubscriptionForever
		{
			get
			{
				if (mySubscriptionForever == null && Values != null)
				{
					mySubscriptionForever = (SubscriptionStoreItem)Values.GetEnumItem("1f7a1697d1a9db641adc6cd3b494d423");
				}
				return mySubscriptionForever;
			}
		}
		private static SubscriptionStoreItem mySubscriptionForever;


		public static StarterPackStoreItem StarterPack
		{
			get
			{
				if (starterPack == null && Values != null)
				{
					starterPack = (StarterPackStoreItem)Values.GetEnumItem("62876a62178bf764a80c08b3649c7f35");
				}
				return starterPack;
			}
		}
		private static StarterPackStoreItem starterPack;

		public static CoinDoublerStoreItem CoinDoubler
		{
			get
			{
				if (coinDoubler == null && Values != null)
				{
					coinDoubler = (CoinDoublerStoreItem)Values.GetEnumItem("9c82865f99175a942919bb8331804048");
				}
				return coinDoubler;
			}
		}
		private static CoinDoublerStoreItem coinDoubler;

		public static CurrencyStoreItem DiamondsPack20
		{
			get
			{
				if (diamondsPack20 == null && Values != null)
				{
					diamondsPack20 = (CurrencyStoreItem)Values.GetEnumItem("bfbc812b037b9d54a88d37f7048e6ab8");
				}
				return diamondsPack20;
			}
		}
		private static CurrencyStoreItem diamondsPack20;

		public static CurrencyStoreItem DiamondsPack50
		{
			get
			{
				if (diamondsPack50 == null && Values != null)
				{
					diamondsPack50 = (CurrencyStoreItem)Values.GetEnumItem("743180d81122a894da0e491cd1c24b34");
				}
				return diamondsPack50;
			}
		}
		private static CurrencyStoreItem diamondsPack50;

		public static CurrencyStoreItem DiamondsPack75
		{
			get
			{
				if (diamondsPack75 == null && Values != null)
				{
					diamondsPack75 = (CurrencyStoreItem)Values.GetEnumItem("09ba5224aea104b4e9ecb9d666819a4e");
				}
				return diamondsPack75;
			}
		}
		private static CurrencyStoreItem diamondsPack75;

		public static CurrencyStoreItem DiamondsPack150
		{
			get
			{
				if (diamondsPack150 == null && Values != null)
				{
					diamondsPack150 = (CurrencyStoreItem)Values.GetEnumItem("f3af1c6e7ac9ea74fbd686278950a811");
				}
				return diamondsPack150;
			}
		}
		private static CurrencyStoreItem diamondsPack150;

		public static CurrencyStoreItem DiamondsPack650
		{
			get
			{
				if (diamondsPack650 == null && Values != null)
				{
					diamondsPack650 = (CurrencyStoreItem)Values.GetEnumItem("de2611567b5b68a4f885a2d2d5093f62");
				}
				return diamondsPack650;
			}
		}
		private static CurrencyStoreItem diamondsPack650;

		public static CurrencyStoreItem DiamondsPack1400
		{
			get
			{
				if (diamondsPack1400 == null && Values != null)
				{
					diamondsPack1400 = (CurrencyStoreItem)Values.GetEnumItem("1025d58123660c24aaf09ce56f324aed");
				}
				return diamondsPack1400;
			}
		}
		private static CurrencyStoreItem diamondsPack1400;

		public static CurrencyStoreItem DiamondsPack4000
		{
			get
			{
				if (diamondsPack4000 == null && Values != null)
				{
					diamondsPack4000 = (CurrencyStoreItem)Values.GetEnumItem("7fb96bdcb8e58c64e92bbce18fe8368f");
				}
				return diamondsPack4000;
			}
		}
		private static CurrencyStoreItem diamondsPack4000;

		public static Christmas2018BundleStoreItem Christmas2018Bundle
		{
			get
			{
				if (christmas2018Bundle == null && Values != null)
				{
					christmas2018Bundle = (Christmas2018BundleStoreItem)Values.GetEnumItem("c125621329482034ab266fb3557a09ab");
				}
				return christmas2018Bundle;
			}
		}
		private static Christmas2018BundleStoreItem christmas2018Bundle;
	}
}
