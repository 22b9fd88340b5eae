/*
 * Runs in-app purchasing. Once its dependencies are ready it builds a receipt validator, registers
 * every store item's product ID and initializes Unity IAP with itself as the listener.
 * OnInitialized attaches each product to its store item and replays existing receipts to refresh
 * subscriptions. ProcessPurchase and OnPurchaseFailed then route each outcome back to the item
 * being bought. currentPurchasingItem is the single in-flight purchase shared by Purchase,
 * ProcessPurchase, SendTransactionEvent and OnPurchaseFailed. Restores are counted through
 * isRestoringPurchases and restorePurchaseCount, and subscription changes may open an expired or
 * renewed window once the game state machine is idle.
 */
using System;
using System.Collections;
using System.Linq;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Analytics.Transactions;
using Pelsara.MTF.AppsFlyerAnalytics;
using Pelsara.MTF.Building;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.General;
using Pelsara.MTF.Player;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace Pelsara.MTF.Store
{
	[ServiceInterface(Name = "StoreService")]
	[DependsOn(typeof(PlayerData))]
	[DependsOn(typeof(AnalyticsService))]
	public class StoreService : AutoRegisterService<StoreService>, IStoreListener
	{
		/// <summary>
		/// Bundle identifier that selects which Google key data the receipt validator is built
		/// with.
		/// </summary>
		private const string DEV_BUNDLE_ID = "com.pelsarastudios.mytamagotchiforever";

		private IStoreController storeController;
		private IExtensionProvider storeExtensionProvider;
		private CrossPlatformValidator validator;
		//---------------------------------------------------------------------
		private StoreItem currentPurchasingItem;
		/// <summary>
		/// While true, ProcessPurchase records and counts each replayed product instead of routing
		/// it to a purchase in progress.
		/// </summary>
		private bool isRestoringPurchases;
		/// <summary>
		/// Lets a later restore that finds nothing report AlreadyRestoredPurchases instead of
		/// NothingToRestore.
		/// </summary>
		private bool hasRestoredPurchases;
		private int restorePurchaseCount;
		/// <summary>
		/// Non-null while a subscription window is waiting to open; VerifyAndActivatePurchase
		/// starts no second window while it is set.
		/// </summary>
		private Routine windowRoutine;
		/// <summary>
		/// Set by the IAP initialization callbacks: false before them and after a failure.
		/// </summary>
		private bool isAvailable;

		public bool IsPurchasing => currentPurchasingItem != null;

		/// <summary>
		/// Both fields are assigned together in OnInitialized, so this turns true only after Unity
		/// IAP reports success.
		/// </summary>
		private bool IsInitialized => storeController != null && storeExtensionProvider != null;

		public bool IsAvailable => isAvailable;

		protected override void Awake()
		{
			// Purchasing setup and base.Awake are deferred until the declared dependencies, player
			// data and analytics, are ready.
			this.WaitForDependencies(Initialize);
		}

		private void Initialize()
		{
			byte[] googleTangleData = Application.identifier == DEV_BUNDLE_ID
				? GooglePlayDalvatixTangle.Data()
				: GooglePlayJalriviaTangle.Data();

			validator = new CrossPlatformValidator(googleTangleData, AppleTangle.Data(), Application.identifier);

			if (storeController == null)
			{
				this.InitializePurchasing();
			}

			base.Awake();
		}

		public void InitializePurchasing()
		{
			if (IsInitialized)
			{
				return;
			}

			var builderModule = StandardPurchasingModule.Instance();
			// In the editor the fake store runs in its StandardUser UI mode.
			if (Application.isEditor)
			{
				builderModule.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
			}

			ConfigurationBuilder builder = ConfigurationBuilder.Instance(builderModule);
			// Every item is registered under its ProductID, so an item with no configuration entry
			// is registered under its Name.
			for (int i = 0; i < StoreItem.Values.Count; i++)
			{
				StoreItem item = StoreItem.Values[i];

				builder.AddProduct(item.ProductID, item.ProductType);
				if (Application.isMobilePlatform)
					Debug.Log($"StoreService :: Adding new product to product builder ({item.ProductID}, {item.ProductType})");
			}

			// Initialization is asynchronous; the result arrives through OnInitialized or
			// OnInitializeFailed.
			UnityPurchasing.Initialize(this, builder);
		}

		private bool IsProductPurchased(string productId)
		{
			if (Singleton<PlayerData>.Instance == null)
			{
				return false;
			}

			return Singleton<PlayerData>.Instance.IsProductPurchased(productId);
		}

		public void RestorePurchases(Action<RestorePurchasesResult, int> resultCallback)
		{
			if (!IsInitialized)
			{
				// Before initialization the restore fails at once, with a count of 0.
				resultCallback(RestorePurchasesResult.Failed, default);
				return;
			}

			// Native store restore
			if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.OSXPlayer)
			{
				Debug.Log("Restoring purchases...");
				IAppleExtensions apple = storeExtensionProvider.GetExtension<IAppleExtensions>();

				// While this flag is set, each product the store replays through ProcessPurchase
				// is recorded as owned and counted.
				isRestoringPurchases = true;
				restorePurchaseCount = 0;

				apple.RestoreTransactions((bool result) =>
				{
					Debug.LogFormat("Restored {0} purchases", restorePurchaseCount);

					RestorePurchasesResult resultType;

					// Example: a successful restore that replays 2 products reports
					// RestoredPurchases with 2 and sets hasRestoredPurchases. A later successful
					// restore that replays 0 then reports AlreadyRestoredPurchases and clears the
					// flag again.
					if (!result)
					{
						resultType = RestorePurchasesResult.Failed;
					}
					else if (restorePurchaseCount == 0)
					{
						if (hasRestoredPurchases)
						{
							resultType = RestorePurchasesResult.AlreadyRestoredPurchases;
						}
						else
						{
							resultType = RestorePurchasesResult.NothingToRestore;
						}
					}
					else
					{
						resultType = RestorePurchasesResult.RestoredPurchases;
					}

					isRestoringPurchases = false;
					hasRestoredPurchases = result && restorePurchaseCount > 0;

					resultCallback(resultType, restorePurchaseCount);
				});
			}
			else
			{
				if (Application.isEditor)
				{
					Routine.WaitForSeconds(1f, () => resultCallback(RestorePurchasesResult.NothingToRestore, default));
				}
				else
				{
					resultCallback(RestorePurchasesResult.NothingToRestore, default);
				}
			}
		}
		//----------------------------------------------------------------------

		public void Purchase(StoreItem targetStoreItem)
		{
			if (!IsInitialized)
			{
				return;
			}

			// Set before the purchase starts so the listener callbacks can route the outcome to
			// this item; it stays set until EndPurchasing.
			currentPurchasingItem = targetStoreItem;

			if (Application.isEditor)
			{
				// The lambda reads currentPurchasingItem when the delay ends, not when it was
				// scheduled.
				Routine.WaitForSeconds(1f, () => storeController.InitiatePurchase(currentPurchasingItem.Product));
			}
			else
			{
				storeController.InitiatePurchase(currentPurchasingItem.Product);
			}
		}

		//----------------------------------------------------------------------
		void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
		{
			isAvailable = false;
			Debug.Log("Billing failed to initialize!");
			// This only logs. IsInitialized stays false, so RestorePurchases reports Failed and
			// Purchase does nothing.
			switch (error)
			{
				case InitializationFailureReason.AppNotKnown:
					Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
					break;
				case InitializationFailureReason.PurchasingUnavailable:
					// Ask the user if billing is disabled in device settings.
					Debug.Log("Billing disabled!");
					break;
				case InitializationFailureReason.NoProductsAvailable:
					// Developer configuration error; check product metadata.
					Debug.Log("No products available for purchase!");
					break;
			}
		}

		/// <summary>
		/// Linear search by ProductID; it returns the first item with a matching ID, or null if
		/// none matches.
		/// </summary>
		private static StoreItem FindStoreItem(string productId)
		{
			for (int i = 0; i < StoreItem.Values.Count; i++)
			{
				var storeItem = StoreItem.Values[i];
				if (storeItem.ProductID == productId)
				{
					return storeItem;
				}
			}

			return null;
		}

		/// <summary>
		/// Checks run in this order: unknown product, duplicate non-consumable, invalid receipt,
		/// then one of three success paths (restore, no purchase in progress, purchase in
		/// progress). Every path returns Complete, so the store treats each transaction as
		/// finished.
		/// </summary>
		PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
		{
			string id = e.purchasedProduct.definition.id;
			StoreItem storeItem = FindStoreItem(id);

			if (storeItem == null)
			{
				Debug.LogErrorFormat("Unknown product id: {0}", id);
				return PurchaseProcessingResult.Complete;
			}

			// A non-consumable already recorded in player data is failed as DuplicateTransaction
			// even during a restore, so it is not counted in restorePurchaseCount.
			if (storeItem.ProductType == ProductType.NonConsumable && IsProductPurchased(id))
			{
				Debug.Log("Product already owned: " + id);
				storeItem.OnPurchaseFail(PurchaseFailureReason.DuplicateTransaction);
				return PurchaseProcessingResult.Complete;
			}

			if (!IsReceiptValid(e.purchasedProduct, id))
			{
				Debug.LogWarning("Receipt validation failed for product: " + id);
				// Only a purchase in progress is failed and ended. An invalid receipt with nothing
				// in progress is just logged and completed.
				if (currentPurchasingItem != null)
				{
					currentPurchasingItem.OnPurchaseFail(PurchaseFailureReason.SignatureInvalid);
					this.EndPurchasing();
				}
				return PurchaseProcessingResult.Complete;
			}

			// Any purchase that passes validation, of any product type, marks ads as paid off.
			Singleton<PlayerData>.Instance.SetPaidOffAds();

			if (isRestoringPurchases)
			{
				Singleton<PlayerData>.Instance.SetProductPurchased(id);

				if (e.purchasedProduct.hasReceipt && !Application.isEditor)
				{
					this.VerifyAndActivatePurchase(e.purchasedProduct.receipt, false);
				}

				storeItem.OnPurchaseSuccessful();
				this.restorePurchaseCount++;

				return PurchaseProcessingResult.Complete;
			}

			// With no purchase in progress the item is still granted and its receipt processed
			// with window updates shown. No transaction event is sent, and the product is not
			// recorded directly here.
			if (currentPurchasingItem == null)
			{
				storeItem.OnPurchaseSuccessful();

				if (e.purchasedProduct.hasReceipt && !Application.isEditor)
				{
					this.VerifyAndActivatePurchase(e.purchasedProduct.receipt, true);
				}

				return PurchaseProcessingResult.Complete;
			}

			// The analytics call reads currentPurchasingItem, so it must run before EndPurchasing
			// clears it.
			this.SendTransactionEvent(e, storeItem, id);

			Singleton<PlayerData>.Instance.SetProductPurchased(id);

			currentPurchasingItem.OnPurchaseSuccessful();

			// EndPurchasing runs after the item's callbacks, so IsPurchasing is still true inside
			// them.
			this.EndPurchasing();

			// For a purchase in progress the receipt is processed last, and no window updates are
			// shown.
			if (e.purchasedProduct.hasReceipt && !Application.isEditor)
			{
				this.VerifyAndActivatePurchase(e.purchasedProduct.receipt, false);
			}

			return PurchaseProcessingResult.Complete;
		}

        private void SendTransactionEvent(PurchaseEventArgs e, StoreItem storeItem, string productID)
		{
			var parser = new ReceiptParser(e.purchasedProduct.receipt);

			TransactionEvent.TransactionServer server;
			// Editors report to GOOGLE. Any platform not listed throws, and the exception leaves
			// ProcessPurchase.
			switch (Application.platform)
			{
				case RuntimePlatform.Android: server = TransactionEvent.TransactionServer.GOOGLE; break;
				case RuntimePlatform.IPhonePlayer: server = TransactionEvent.TransactionServer.APPLE; break;
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.LinuxEditor: server = TransactionEvent.TransactionServer.GOOGLE; break;
				default: throw new Exception("Unsupported platform: " + Application.platform);
			}

			TransactionEvent.TransactionName transactionName;
			// Currency items are reported as diamonds, everything else as items.
			if (storeItem is CurrencyStoreItem)
			{
				transactionName = TransactionEvent.TransactionName.diamonds;
			}
			else
			{
				transactionName = TransactionEvent.TransactionName.items;
			}

			var productMeta = currentPurchasingItem.Product.metadata;
			TransactionEvent.Send(new TransactionProducts(currentPurchasingItem), new TransactionProducts(productMeta), e.purchasedProduct.transactionID,
				transactionName, parser.Payload, parser.Signature, server, TransactionEvent.TransactionType.PURCHASE, productID);
			SingletonBehaviour<AppsFlyerService>.Instance.TrackPurchaseEvent(productID, productMeta.localizedPriceString, productMeta.isoCurrencyCode);
		}

		void IStoreListener.OnPurchaseFailed(Product targetProduct, PurchaseFailureReason failReason)
		{
			if (currentPurchasingItem != null)
			{
				currentPurchasingItem.OnPurchaseFail(failReason);
			}

			Debug.LogWarning($"{nameof(StoreService)} :: {failReason}");
			this.EndPurchasing();
		}

		private void EndPurchasing()
		{
			currentPurchasingItem = null;
		}

		/// <summary>
		/// A receipt is valid when the editor or SkipIapValidation allows skipping, or when the
		/// validator accepts it and one of its entries carries this product ID. A missing receipt
		/// or an IAPSecurityException counts as invalid.
		/// </summary>
		private bool IsReceiptValid(Product purchasedProduct, string productId)
		{
			if (Application.isEditor || Singleton<PlayerData>.Instance.SkipIapValidation)
			{
				return true;
			}

			if (!purchasedProduct.hasReceipt)
			{
				return false;
			}

			try
			{
				var result = validator.Validate(purchasedProduct.receipt);
				return result != null && result.Any(r => r.productID == productId);
			}
			catch (IAPSecurityException)
			{
				return false;
			}
		}

		/// <summary>
		/// initialize is true only from OnInitialized; there non-subscription ownership is left
		/// untouched and only subscriptions are refreshed.
		/// </summary>
		private void VerifyAndActivatePurchase(string receipt, bool showReceiptUpdates, bool initialize = false)
		{
			if (Singleton<PlayerData>.Instance.SkipIapValidation)
			{
				return;
			}

			Debug.Log("[StoreService] handle receipt: " + receipt);
			var result = validator.Validate(receipt);

			bool purchased = false;

			// Each assignment overwrites purchased, so it ends up holding the result of the last
			// subscription entry that reached SetSubscription.
			foreach (IPurchaseReceipt productReceipt in result)
			{
				switch (productReceipt)
				{
					case GooglePlayReceipt google:
						StoreItem storeItem = Enum<StoreItem>.Values.FirstOrDefault(v => v.ProductID == google.productID);
						SubscriptionStoreItem subscriptionGoogle = storeItem as SubscriptionStoreItem;
						// Only Purchased receipts count. A Google subscription is treated as
						// running one month from its purchase date, so a purchase on 10 March is
						// stored as expiring on 10 April.
						if (google.purchaseState != GooglePurchaseState.Purchased)
						{
							continue;
                        }

						if (subscriptionGoogle == null)
						{
							if (initialize == false)
								Singleton<PlayerData>.Instance.SetProductPurchased(google.productID);
						}
						else
						{
							purchased = Singleton<PlayerData>.Instance.SetSubscription(subscriptionGoogle.ProductID, google.purchaseDate.AddMonths(1), google.transactionID);
                        }
						break;

					case AppleInAppPurchaseReceipt apple:
						StoreItem storeItem2 = Enum<StoreItem>.Values.FirstOrDefault(v => v.ProductID == apple.productID);
						SubscriptionStoreItem subscriptionApple = storeItem2 as SubscriptionStoreItem;

						// Cancelled Apple receipts carry a cancellation date other than
						// DateTime.MinValue and are skipped.
						if (apple.cancellationDate != DateTime.MinValue)
						{
							continue;
						}

						if (subscriptionApple == null)
						{
							if (initialize == false)
							{
								Singleton<PlayerData>.Instance.SetProductPurchased(apple.productID);
							}
						}
						else if (apple.subscriptionExpirationDate.Year >= DateTime.UtcNow.Year || apple.subscriptionExpirationDate.DayOfYear >= DateTime.UtcNow.DayOfYear)
						{
							purchased = Singleton<PlayerData>.Instance.SetSubscription(subscriptionApple.ProductID, apple.subscriptionExpirationDate, apple.transactionID);
                        }
						break;

					default:
						continue;
				}
			}

			// Restores and purchases in progress pass false here, so only initialization and
			// purchases with nothing in progress can open a subscription window.
			if (!showReceiptUpdates)
			{
				return;
			}

			if (windowRoutine != null)
			{
				return;
			}

			// An expired subscription takes precedence over a renewal.
			if (Singleton<PlayerData>.Instance.WasSubscribed && !StoreItem.MySubscriptionForever.Subscribed)
			{
				windowRoutine = Routine.Start(TryToShowWindow(WindowID.SubscriptionExpired));
			}
			else if (purchased)
			{
				windowRoutine = Routine.Start(TryToShowWindow(WindowID.SubscriptionRenewed));
			}
		}

		private IEnumerator TryToShowWindow(WindowID window)
		{
			// Waits frame by frame until the state machine is idle, and stops without opening
			// anything if the subscription becomes active meanwhile.
			while (Singleton<GameStateMachine>.Instance.IsBusy)
			{
				if (StoreItem.MySubscriptionForever.Subscribed)
				{
					yield break;
				}

				yield return null;
			}

			window.Window.Open();
			windowRoutine = null;
		}

		void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			isAvailable = true;

			// Controller and extensions are stored before the items are processed, so
			// IsInitialized is already true in the loop.
			storeController = controller;
			storeExtensionProvider = extensions;

			for (int i = 0; i < Enum<StoreItem>.Values.Count; i++)
			{
				StoreItem item = Enum<StoreItem>.Values[i];

				// An item the store returned no product for keeps a null Product and stays
				// unavailable to purchase.
				Product product = storeController.products.WithID(item.ProductID);
				if (product == null)
				{
					continue;
				}

				item.Initialize(product);

				if (!product.hasReceipt)
				{
					continue;
				}

				// Existing receipts are replayed with initialize set. This refreshes subscriptions
				// and may queue a subscription window.
				VerifyAndActivatePurchase(product.receipt, true, true);
            }

			DispatchOnStoreInitializedEvent();
		}

		private static void DispatchOnStoreInitializedEvent()
		{
			// Skipped when the window service is not ready, and then no open window learns of this
			// initialization.
			if (Services.References.WindowService.IsReady == false)
				return;

			var openedWindows = Services.WindowService.OpenWindows;
			var list = new System.Collections.Generic.List<IOnStoreInitialized>();
			for (int i = 0; i < openedWindows.Count; i++)
			{
				var openWindow = openedWindows[i];
				list.Clear();
				// The list is reused for each window. Inactive children are included, so hidden
				// components of open windows are notified too.
				openWindow.GetComponentsInChildren(true, list);
				for (int j = 0; j < list.Count; j++)
				{
					var onStoreInitializeCallback = list[j];
					onStoreInitializeCallback.OnStoreInitialized();
				}
			}
		}
	}
}
