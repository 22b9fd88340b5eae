/*
 * Ties one collectible moment, stored as an enum-style asset, to three sources of state.
 * Serialized inspector fields hold the description key, tamagotchi and location. A sheet record,
 * fetched by the moment itself, supplies hint cost and rewards. Per-player save data, reached
 * through the lazily cached Data property, holds completion, hint purchase, share and retry state,
 * which the instance members read and write. The photo methods pass textures to the photo storage
 * and sharing services, keyed by the item's EnumItemGuid. The static region exposes the
 * registry-backed collection and typed shortcuts to single moments, each resolved on first read
 * and kept in a static field.
 */
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Photos;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Player;
using UnityEngine;
using System;
using Pelsara.Framework.Enums;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Sheets;
using Pelsara.Localizations;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Tools;

namespace Pelsara.MTF.Memories
{
	/// <summary>
	/// Abstract base for moments. Subclasses supply the incomplete texture and the not-discovered
	/// text. State maps the save-data completion flag onto the two-value CompletionState, so code
	/// that only knows IStateful can still ask whether a moment is done.
	/// </summary>
	public abstract class MemorableMoment : EnumItem, IStateful<MemorableMoment.CompletionState>
	{
		/// <summary>
		/// Explicit values 0 and 1 keep the numeric form fixed even if the members are reordered.
		/// State never produces any value other than these two.
		/// </summary>
		public enum CompletionState
		{
			Incomplete = 0,
			Complete = 1,
		}

		/// <summary>
		/// Stores a key, not text: Description localizes it on each read, and OnValidate checks it
		/// through ValidationUtility.
		/// </summary>
		[SerializeField, LocalizationKey]
		protected string descriptionKey;
		/// <summary>
		/// Exposed read-only through TamagotchiID, and sent by name in the photo-taken analytics
		/// event.
		/// </summary>
		[SerializeField]
		protected TamagotchiID tamagotchiID;
		/// <summary>
		/// Read only by CameraPosition, which follows it to its Location and then to that
		/// location's camera.
		/// </summary>
		[SerializeField]
		protected MemorableMomentLocationID memorableMomentLocationID;

		/// <summary>
		/// Cache for the sheet record. NonSerialized keeps Unity from saving it into the asset, so
		/// each loaded copy starts empty and fills it through the MemorableMomentsRecord getter.
		/// </summary>
		[NonSerialized]
		private MemorableMomentsRecord memorableMomentsRecord;

		#region Properties

		public string Description
		{
			get
			{
				// Translates descriptionKey on every read and caches nothing, so the text always
				// follows whatever Localize returns at that moment.
				return descriptionKey.Localize();
			}
		}

		public TamagotchiID TamagotchiID
		{
			get { return tamagotchiID; }
		}

		/// <summary>
		/// Each concrete subclass decides which loadable texture to return; nothing in this class
		/// reads it.
		/// </summary>
		public abstract ILoadableTexture IncompleteTexture { get; }

		/// <summary>
		/// Also defined by subclasses; unlike Description, it is not built from descriptionKey in
		/// this class.
		/// </summary>
		public abstract string NotDiscoveredDescription { get; }

		/// <summary>
		/// Sheet record for this moment, the source of HintCost, RewardAmount and RewardCurrencyID
		/// for the hint and reward methods below.
		/// </summary>
		private MemorableMomentsRecord MemorableMomentsRecord
		{
			get
			{
				// The first access always fetches. After that, the record is fetched again on
				// every access while SheetDownloader.HasDownloadedSheets is true, so values from a
				// newer sheet replace the cached record. While the flag is false and a record is
				// cached, the cached one is returned without a lookup.
				if(null == memorableMomentsRecord || SheetDownloader.HasDownloadedSheets)
				{
					// The sheet is indexed by the moment object itself. Whatever the indexer
					// returns, null included, becomes the cached value.
					memorableMomentsRecord = MemorableMomentsSheet.Instance[this];
				}

				return memorableMomentsRecord;
			}
		}

		/// <summary>
		/// Per-player save entry, looked up once and then kept. NonSerialized keeps player progress
		/// out of the shared asset file.
		/// </summary>
		[NonSerialized]
		private MemorableMomentData data;
		/// <summary>
		/// Every completion, hint, share and retry member below goes through this property, so they
		/// all read and write one save object.
		/// </summary>
		protected MemorableMomentData Data
		{
			get
			{
				// If GetDataForMoment gives null, the field stays null and the lookup runs again
				// on the next access.
				if(null == data)
				{
					// The player's moments collection maps this moment to its own save entry, so
					// two moments never share flags.
					data = PlayerData.MemorableMomentsCollectionData.GetDataForMoment(this);
				}
				return data;
			}
		}

		#endregion

		#region IStateful<MemorableMoment.CompletionState> implementation

		public CompletionState State
		{
			// Derived, not stored: Complete when Data.IsComplete is true, Incomplete otherwise, so
			// it changes at once after SetComplete.
			get { return IsComplete ? CompletionState.Complete : CompletionState.Incomplete; }
		}

		#endregion

		#region Camera

		/// <summary>
		/// Follows the serialized location ID to its location and returns that location's camera
		/// component; nothing is cached, so it reflects the current location each time.
		/// </summary>
		public CameraPositionComponentBase CameraPosition
		{
			get { return memorableMomentLocationID.Location.Camera; }
		}

		#endregion
		/// <summary>
		/// Editor validation hook. The base checks run first, then the localization key is checked,
		/// with this asset passed along beside the key.
		/// </summary>
		public override void OnValidate()
		{
			base.OnValidate();

			ValidationUtility.ValidateLocalizationKey(descriptionKey, this, true);
		}
		#region Completion

		/// <summary>
		/// Read from save data on every call, with no copy kept here, so it agrees with the last
		/// SetComplete.
		/// </summary>
		public bool IsComplete
		{
			get { return Data.IsComplete; }
		}

		/// <summary>
		/// Marks the moment complete in the player's save data, then announces it through the game
		/// event bus.
		/// </summary>
		public void SetComplete()
		{
			// The flag is written before the dispatch, so listeners that read IsComplete or State
			// during OnCompleted already see Complete.
			Data.IsComplete = true;

			// Dispatched on every call, including when the moment was already complete, so
			// repeated calls raise repeated events.
			Events.Game.MemorableMoments.OnCompleted.Dispatch(this);
		}
		#endregion
		#region Hints

		/// <summary>
		/// Save-data flag set by BuyHint. Nothing in this class clears it, so once set it stays
		/// true.
		/// </summary>
		public bool HintBought
		{
			get { return Data.HintBought; }
		}

		/// <summary>
		/// Sets the flag only. It neither reads GetHintCost nor touches any currency balance.
		/// </summary>
		public void BuyHint()
		{
			Data.HintBought = true;
		}

		/// <summary>
		/// The hint price is always in Diamonds. Only the amount comes from the sheet record, for
		/// example HintCost 5 gives a price of 5 Diamonds.
		/// </summary>
		public Price GetHintCost()
		{
			// Reading MemorableMomentsRecord may fetch the record again, so the cost follows the
			// latest downloaded sheet.
			return Price.Currency(CurrencyID.Diamonds, this.MemorableMomentsRecord.HintCost);
		}

		#endregion

		#region Photo

		/// <summary>
		/// Sends the photo taken event.
		/// </summary>
		/// <param name="isReplacing">If set to <c>true</c> is replacing.</param>
		private void SendPhotoTakenEvent(bool isReplacing)
		{
			// The as-cast yields null for any moment that is not a TamaTownMemorableMoment, so the
			// town name lookup is skipped instead of throwing.
			var townItem = this as TamaTownMemorableMoment;
			// An empty string is what gets reported as the town item name for moments that are not
			// town moments.
			string townItemName = String.Empty;
			if (townItem != null)
			{
				townItemName = townItem.TownItem.Name;
			}

			// One analytics event carries this moment's Name, the town item name, the tamagotchi
			// name, the inherited order, the save-data PhotoRetries and HasShared values, the
			// current completion, and the caller's isReplacing flag.
			Analytics.TakeMomentEvent.Send(this.Name, townItemName, TamagotchiID.Name, this.order, this.Data.PhotoRetries, this.Data.HasShared, this.IsComplete, isReplacing);
		}

		/// <summary>
		/// Stores the photo for this memorable moment.
		/// </summary>
		public bool StorePhoto(Texture2D photoTexture)
		{
			// Analytics goes out before the store and whatever its outcome. IsComplete is passed
			// as isReplacing, so a photo for a moment that is already complete is reported as
			// replacing.
			SendPhotoTakenEvent(IsComplete);

			// Needed for the out parameter; the stored photo record it receives is not used
			// further in this method.
			StoredPhoto storedPhoto;
			// Saves as JPG with this moment's Name and EnumItemGuid. GetPhoto later searches by
			// EnumItemGuid as a filename, so that GUID links the two calls. The service's Boolean
			// is returned unchanged.
			return Singleton<PhotoStorageService>.Instance.StorePhoto(photoTexture, Name, this.EnumItemGuid, out storedPhoto, PhotoImageType.Jpg);
		}

		public StoredPhoto GetPhoto()
		{
			// The lookup key is the same EnumItemGuid that StorePhoto passed. HasPhoto and Share
			// treat a null result as "no photo".
			return Singleton<PhotoStorageService>.Instance.FindStoredPhotoWithFilename(this.EnumItemGuid);
		}

		/// <summary>
		/// Returns whether this memorable moment has a photo or not.
		/// </summary>
		/// <returns>True if the moment has a photo saved.</returns>
		public bool HasPhoto()
		{
			// A missing record means no photo, with no file check attempted.
			StoredPhoto photo = GetPhoto();
			if (photo == null)
			{
				return false;
			}

			// A record alone is not enough: the file must still exist on disk, so an entry whose
			// file is gone counts as no photo.
			return photo.ExistsOnDisk;
	}

		#endregion 
				#region Rewards
		/// <summary>
		/// Returns the amount of currency this memorable moment rewards
		/// </summary>
		public int GetRewardCurrencyAmount()
		{
			return this.MemorableMomentsRecord.RewardAmount;
		}

		/// <summary>
		/// Returns the currency type that it will reward the player with
		/// </summary>
		public CurrencyID GetRewardCurrencyID()
		{
			return this.MemorableMomentsRecord.RewardCurrencyID;
		}

		#endregion

		#region Sharing

		/// <summary>
		/// Shares overridePhoto when one is given. Otherwise it shares the stored photo, loading it
		/// only for the share and unloading it afterwards if this call did the loading.
		/// </summary>
		public bool Share(Texture2D overridePhoto = null)
		{
			// Typed Texture rather than Texture2D because the stored-photo path supplies
			// photo.Texture.texture.
			Texture photoToShare = overridePhoto;
			// Records whether this call loaded the photo, so only a photo loaded here is unloaded
			// at the end and a photo someone else already loaded stays loaded.
			bool unload = false;
			StoredPhoto photo = null;
			// With an override, all stored-photo handling is skipped: photo stays null and unload
			// stays false, so the unload step below never runs for it.
			if (photoToShare == null)
			{
				// Looked up by EnumItemGuid, the same key StorePhoto saved under.
				photo = GetPhoto();
				if (photo == null)
				{
					// No stored photo: a warning is logged and false returned, and the sharing
					// service is never called.
					Debug.LogWarning("Unable to get photo");
					return false;
				}

				if (photo.IsLoaded == false)
				{
					// Loads synchronously, so the texture is ready for the lines that follow in
					// this same call.
					photo.LoadInstantly();
					unload = true;
				}
                // Checked again after loading; if the load did not take effect, sharing stops here
                // with false.
                if (photo.IsLoaded == false)
                {
                    Debug.LogWarning("Tried to share photo that was not yet loaded.");
                    return false;
                }
                // Unwraps the loaded photo's texture to the plain Texture the sharing service
                // takes.
                photoToShare = photo.Texture.texture;
			}

			// The localized Description goes out with the image, and HasShared is set only when
			// the service reports success.
			if (SingletonBehaviour<PhotoSharingService>.Instance.SharePhoto(photoToShare, Description))
			{
				Data.HasShared = true;
			}

			// Runs whether the share succeeded or not, releasing only a photo that this call
			// loaded.
			if(unload)
			{
				photo.UnloadInstantly();
			}
			
			// True here means a texture was handed to the service, not that sharing succeeded; the
			// service result is kept only through HasShared.
			return true;
		}

		#endregion

		/// <summary>
		/// Counts photo retries in save data; the count rides along on each photo-taken analytics
		/// event.
		/// </summary>
		public void OnPhotoRetry()
{
			// Incremented with no upper bound or reset in this class.
			this.Data.PhotoRetries++;
		}

#region Static properties
		/// <summary>
		/// Cached registry collection that all the static shortcuts read. It stays null until
		/// Values is first read.
		/// </summary>
		private static MemorableMoments values;
		public static MemorableMoments Values
		{
			get
			{
				// A null result from the registry leaves the cache empty, so the next read tries
				// the fetch again.
				if(values == null)
				{
					// Fetched from EnumRegistry by a fixed key string. The explicit cast throws if
					// the registry holds a different type under that key.
					values = (MemorableMoments)EnumRegistry.GetEnum("fd68efcb5f9100a4ba267cf67f0fdaee");
				}
				return values;
			}
		}
		/// <summary>
		/// Each shortcut below follows one pattern: a static cache field and a getter that, on
		/// first read, looks up its item in Values by a fixed key and casts it to the declared
		/// subtype.
		/// </summary>
		private static TamaTownMemorableMoment memorableMomentChamametchi01;
		public static TamaTownMemorableMoment MemorableMomentChamametchi01
		{
			get
			{
				// The Values != null test guards the lookup. Without the registry collection, the
				// getter returns null instead of throwing and tries again later.
				if(memorableMomentChamametchi01 == null && Values != null)
				{
					// Explicit cast: a key that resolves to another subtype throws
					// InvalidCastException, while a null item casts to null and is looked up again
					// on the next read.
					memorableMomentChamametchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("6d5e01c58fc9df3419519a3067f396e3");
				}
				// Later reads return the cached reference; once set, it is never refreshed, even
				// if the registry changes.
				return memorableMomentChamametchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentChamametchi02;
		/// <summary>
		/// Chamametchi02 differs from its neighbours only in field, property name and key. The
		/// lookup logic is repeated in each getter, so a change to the pattern has to be made in
		/// every one.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentChamametchi02
		{
			get
			{
				if(memorableMomentChamametchi02 == null && Values != null)
				{
					memorableMomentChamametchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("8c0d2947a33b586478466356e1f1a9ee");
				}
				return memorableMomentChamametchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentChamametchi03;
		/// <summary>
		/// If this key is missing from the MemorableMoments asset, the result of GetEnumItem
		/// decides what happens; a null result makes this property return null.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentChamametchi03
		{
			get
			{
				if(memorableMomentChamametchi03 == null && Values != null)
				{
					memorableMomentChamametchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("1b9466c37cf99f3429a990c6faf92626");
				}
				return memorableMomentChamametchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentChamametchi04;
		/// <summary>
		/// Renaming MemorableMomentChamametchi04 does not change which item it returns; only the
		/// key string picks the item.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentChamametchi04
		{
			get
			{
				if(memorableMomentChamametchi04 == null && Values != null)
				{
					memorableMomentChamametchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("cb231ee33a96c024abfa39870b161a37");
				}
				return memorableMomentChamametchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentChamametchi05;
		/// <summary>
		/// Chamametchi05's cache is static, so it outlives any single instance and lasts as long as
		/// the loaded class.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentChamametchi05
		{
			get
			{
				if(memorableMomentChamametchi05 == null && Values != null)
				{
					memorableMomentChamametchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("98e00fd2025b26c4f973dfc47792e661");
				}
				return memorableMomentChamametchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentChamametchi06;
		/// <summary>
		/// As with Chamametchi05, the field is only written inside the null check, so no later read
		/// overwrites a cached value.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentChamametchi06
		{
			get
			{
				if(memorableMomentChamametchi06 == null && Values != null)
				{
					memorableMomentChamametchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("b0426c0294248bf4c96ad64ed81ae393");
				}
				return memorableMomentChamametchi06;
			}
		}
		private static CareerMemorableMoment memorableMomentChamametchiBunny;
		/// <summary>
		/// First career shortcut: the cast targets CareerMemorableMoment, so the key must resolve
		/// to an item of that subtype or the getter throws.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentChamametchiBunny
		{
			get
			{
				if(memorableMomentChamametchiBunny == null && Values != null)
				{
					memorableMomentChamametchiBunny = (CareerMemorableMoment)Values.GetEnumItem("872f55b127e17834985eade068525b8b");
				}
				return memorableMomentChamametchiBunny;
			}
		}
		private static CareerMemorableMoment memorableMomentChamametchiExplorer;
		/// <summary>
		/// Same pattern as the town entries but typed CareerMemorableMoment, so callers can use
		/// career-specific members without casting.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentChamametchiExplorer
		{
			get
			{
				if(memorableMomentChamametchiExplorer == null && Values != null)
				{
					memorableMomentChamametchiExplorer = (CareerMemorableMoment)Values.GetEnumItem("fa78dbb9d96cc6c44a00794592b2b2e2");
				}
				return memorableMomentChamametchiExplorer;
			}
		}
		private static CareerMemorableMoment memorableMomentChamametchiFighter;
		/// <summary>
		/// The static field's type matches the cast, so a wrong key fails right at the cast rather
		/// than later where the value is used.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentChamametchiFighter
		{
			get
			{
				if(memorableMomentChamametchiFighter == null && Values != null)
				{
					memorableMomentChamametchiFighter = (CareerMemorableMoment)Values.GetEnumItem("59437265cf9052242816d65fdd2ef59b");
				}
				return memorableMomentChamametchiFighter;
			}
		}
		private static TamaTownMemorableMoment memorableMomentFutabatchi01;
		/// <summary>
		/// Futabatchi01 starts another run of TamaTownMemorableMoment shortcuts; each key is an
		/// independent string maintained by hand.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentFutabatchi01
		{
			get
			{
				if(memorableMomentFutabatchi01 == null && Values != null)
				{
					memorableMomentFutabatchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("7784f442588fe2e47a98ab7c5f78c8df");
				}
				return memorableMomentFutabatchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentFutabatchi02;
		/// <summary>
		/// Reading this getter may itself trigger the Values fetch if no other code has read Values
		/// yet.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentFutabatchi02
		{
			get
			{
				if(memorableMomentFutabatchi02 == null && Values != null)
				{
					memorableMomentFutabatchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("229b2f499902b514aa7477a87bf0228e");
				}
				return memorableMomentFutabatchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentFutabatchi03;
		/// <summary>
		/// The null test on the static field is the only guard. A cached reference is returned
		/// without checking that Values still contains it.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentFutabatchi03
		{
			get
			{
				if(memorableMomentFutabatchi03 == null && Values != null)
				{
					memorableMomentFutabatchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("76dfd26c0018d5347acaeef40eff5152");
				}
				return memorableMomentFutabatchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentGozarutchi01;
		/// <summary>
		/// Lookup and cast sit inside the null test, so the GetEnumItem cost is paid once per
		/// successful resolution.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentGozarutchi01
		{
			get
			{
				if(memorableMomentGozarutchi01 == null && Values != null)
				{
					memorableMomentGozarutchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("eb9e06249bc113844b8f70f0e88c31fc");
				}
				return memorableMomentGozarutchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentGozarutchi02;
		/// <summary>
		/// Until the first non-null result, each read of MemorableMomentGozarutchi02 repeats the
		/// Values test and the lookup.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentGozarutchi02
		{
			get
			{
				if(memorableMomentGozarutchi02 == null && Values != null)
				{
					memorableMomentGozarutchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("af9c6a9256f036d4da66ecc08364df11");
				}
				return memorableMomentGozarutchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentGozarutchi03;
		/// <summary>
		/// Typed TamaTownMemorableMoment, so callers can reach TownItem, which SendPhotoTakenEvent
		/// reads through an as-cast.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentGozarutchi03
		{
			get
			{
				if(memorableMomentGozarutchi03 == null && Values != null)
				{
					memorableMomentGozarutchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("d6f377e7e1638174bbdc5a2a714ea728");
				}
				return memorableMomentGozarutchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentGozarutchi04;
		/// <summary>
		/// If the registry has no MemorableMoments collection, this returns null rather than
		/// throwing.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentGozarutchi04
		{
			get
			{
				if(memorableMomentGozarutchi04 == null && Values != null)
				{
					memorableMomentGozarutchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("8d40e677d72d00f4eb47e1274f26b3cc");
				}
				return memorableMomentGozarutchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentGozarutchi05;
		/// <summary>
		/// Same lazy lookup as the Gozarutchi entries above, with its own key string.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentGozarutchi05
		{
			get
			{
				if(memorableMomentGozarutchi05 == null && Values != null)
				{
					memorableMomentGozarutchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("837b6879119aa564e8a6fb28386f0be9");
				}
				return memorableMomentGozarutchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentGozarutchi06;
		/// <summary>
		/// Gozarutchi06 ends this run of town entries; the Gozarutchi career shortcuts follow.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentGozarutchi06
		{
			get
			{
				if(memorableMomentGozarutchi06 == null && Values != null)
				{
					memorableMomentGozarutchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("4fb97fb2e1dbece4196ba8a8e2b89a1d");
				}
				return memorableMomentGozarutchi06;
			}
		}
		private static CareerMemorableMoment memorableMomentGozarutchiChef;
		/// <summary>
		/// The explicit cast is required because the cache field is typed CareerMemorableMoment.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentGozarutchiChef
		{
			get
			{
				if(memorableMomentGozarutchiChef == null && Values != null)
				{
					memorableMomentGozarutchiChef = (CareerMemorableMoment)Values.GetEnumItem("1cf8b2853e4b536478a945771327f984");
				}
				return memorableMomentGozarutchiChef;
			}
		}
		private static CareerMemorableMoment memorableMomentGozarutchiHula;
		/// <summary>
		/// A null item from the registry passes the cast and leaves the cache null, so
		/// MemorableMomentGozarutchiHula keeps retrying on later reads.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentGozarutchiHula
		{
			get
			{
				if(memorableMomentGozarutchiHula == null && Values != null)
				{
					memorableMomentGozarutchiHula = (CareerMemorableMoment)Values.GetEnumItem("dd075b95beae4064e962fa64d7e9c692");
				}
				return memorableMomentGozarutchiHula;
			}
		}
		private static CareerMemorableMoment memorableMomentGozarutchiKnight;
		/// <summary>
		/// Career shortcut whose key is unrelated to the town keys around it; each key has to be
		/// kept in step with the registry asset by hand.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentGozarutchiKnight
		{
			get
			{
				if(memorableMomentGozarutchiKnight == null && Values != null)
				{
					memorableMomentGozarutchiKnight = (CareerMemorableMoment)Values.GetEnumItem("3013cddf595a452458a995c32216033c");
				}
				return memorableMomentGozarutchiKnight;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHinatchi01;
		/// <summary>
		/// Hinatchi01 begins a run that stops at 05 here; Hinatchi06 to 08 are declared further
		/// down, and their position in the file has no effect on lookup.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHinatchi01
		{
			get
			{
				if(memorableMomentHinatchi01 == null && Values != null)
				{
					memorableMomentHinatchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("565d404af5df79142b21d2362d1e72d9");
				}
				return memorableMomentHinatchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHinatchi02;
		/// <summary>
		/// The result is held in a static field, not an instance field, so all callers share one
		/// cached reference.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHinatchi02
		{
			get
			{
				if(memorableMomentHinatchi02 == null && Values != null)
				{
					memorableMomentHinatchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("2fff7d7796abaa442a1865daf7d0b30e");
				}
				return memorableMomentHinatchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHinatchi03;
		/// <summary>
		/// Returns the same object on every read once resolved, so reference comparisons against it
		/// are stable.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHinatchi03
		{
			get
			{
				if(memorableMomentHinatchi03 == null && Values != null)
				{
					memorableMomentHinatchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("caea7554cd1105b49981108541923484");
				}
				return memorableMomentHinatchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHinatchi04;
		/// <summary>
		/// Hinatchi04's getter does not touch save data or sheets; it only resolves the asset item.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHinatchi04
		{
			get
			{
				if(memorableMomentHinatchi04 == null && Values != null)
				{
					memorableMomentHinatchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("73449313e8562004ca2691f736196da7");
				}
				return memorableMomentHinatchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHinatchi05;
		/// <summary>
		/// Hinatchi05 is the last Hinatchi entry in this run; the run continues at Hinatchi06 after
		/// the Soyofuwatchi block.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHinatchi05
		{
			get
			{
				if(memorableMomentHinatchi05 == null && Values != null)
				{
					memorableMomentHinatchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("c2f59708aa47b4d459f30f64fe58b82a");
				}
				return memorableMomentHinatchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHoshitchi01;
		/// <summary>
		/// Hoshitchi01 opens a run of three here; Hoshitchi04 to 08 appear in later blocks.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHoshitchi01
		{
			get
			{
				if(memorableMomentHoshitchi01 == null && Values != null)
				{
					memorableMomentHoshitchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("78eba533785fd4245a311995985dbeb2");
				}
				return memorableMomentHoshitchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHoshitchi02;
		/// <summary>
		/// Resolution depends only on the key, not on the property's position among the Hoshitchi
		/// entries.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHoshitchi02
		{
			get
			{
				if(memorableMomentHoshitchi02 == null && Values != null)
				{
					memorableMomentHoshitchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("7cd6e5a034f3c4c408ed1311dd876534");
				}
				return memorableMomentHoshitchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHoshitchi03;
		/// <summary>
		/// Casting to TamaTownMemorableMoment means a career item stored under this key would throw
		/// at first read.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHoshitchi03
		{
			get
			{
				if(memorableMomentHoshitchi03 == null && Values != null)
				{
					memorableMomentHoshitchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("7492ba2b880ea144299145529f8440d9");
				}
				return memorableMomentHoshitchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuchipatchi01;
		/// <summary>
		/// Kuchipatchi01 opens a six-entry town run followed by three career shortcuts.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuchipatchi01
		{
			get
			{
				if(memorableMomentKuchipatchi01 == null && Values != null)
				{
					memorableMomentKuchipatchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("5fdc2ec2ac864484ab5d78d39dd839e8");
				}
				return memorableMomentKuchipatchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuchipatchi02;
		/// <summary>
		/// The getter never writes a non-null cache back to null, so a resolved moment stays
		/// resolved.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuchipatchi02
		{
			get
			{
				if(memorableMomentKuchipatchi02 == null && Values != null)
				{
					memorableMomentKuchipatchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("e84843183d235254fb4eddc39c3984eb");
				}
				return memorableMomentKuchipatchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuchipatchi03;
		/// <summary>
		/// Same lookup as the Kuchipatchi entries around it, keyed by its own fixed string.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuchipatchi03
		{
			get
			{
				if(memorableMomentKuchipatchi03 == null && Values != null)
				{
					memorableMomentKuchipatchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("68e5ad27ff54c5c4e8c67d12340bf4dd");
				}
				return memorableMomentKuchipatchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuchipatchi04;
		/// <summary>
		/// A read before the registry is ready returns null without caching it, so a later read can
		/// still succeed.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuchipatchi04
		{
			get
			{
				if(memorableMomentKuchipatchi04 == null && Values != null)
				{
					memorableMomentKuchipatchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("200adb231aea66a40941b69d43cdc682");
				}
				return memorableMomentKuchipatchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuchipatchi05;
		/// <summary>
		/// The private field and the public property differ only in the case of their first letter.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuchipatchi05
		{
			get
			{
				if(memorableMomentKuchipatchi05 == null && Values != null)
				{
					memorableMomentKuchipatchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("02c06a7b5e9b9b2438dc38e95f314939");
				}
				return memorableMomentKuchipatchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuchipatchi06;
		/// <summary>
		/// Kuchipatchi06 closes the town run; Kuchipatchi07 to 09 come later in the file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuchipatchi06
		{
			get
			{
				if(memorableMomentKuchipatchi06 == null && Values != null)
				{
					memorableMomentKuchipatchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("1ad131b268aaa304dbf14819411d4998");
				}
				return memorableMomentKuchipatchi06;
			}
		}
		private static CareerMemorableMoment memorableMomentKuchipatchiAstronaut;
		/// <summary>
		/// Career shortcut; callers get a CareerMemorableMoment directly and can use it without
		/// casting.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentKuchipatchiAstronaut
		{
			get
			{
				if(memorableMomentKuchipatchiAstronaut == null && Values != null)
				{
					memorableMomentKuchipatchiAstronaut = (CareerMemorableMoment)Values.GetEnumItem("2606ecbbebb6a704e979b56d0aba5e03");
				}
				return memorableMomentKuchipatchiAstronaut;
			}
		}
		private static CareerMemorableMoment memorableMomentKuchipatchiGentleman;
		/// <summary>
		/// A wrong subtype under this key throws when MemorableMomentKuchipatchiGentleman is first
		/// read, not when the class loads.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentKuchipatchiGentleman
		{
			get
			{
				if(memorableMomentKuchipatchiGentleman == null && Values != null)
				{
					memorableMomentKuchipatchiGentleman = (CareerMemorableMoment)Values.GetEnumItem("f16929bfbaedc7845bd7b47057f5aaa8");
				}
				return memorableMomentKuchipatchiGentleman;
			}
		}
		private static CareerMemorableMoment memorableMomentKuchipatchiHippy;
		/// <summary>
		/// Same career pattern as the two entries above, with a separate key.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentKuchipatchiHippy
		{
			get
			{
				if(memorableMomentKuchipatchiHippy == null && Values != null)
				{
					memorableMomentKuchipatchiHippy = (CareerMemorableMoment)Values.GetEnumItem("4546d01466bca1e4e88773805796f6f9");
				}
				return memorableMomentKuchipatchiHippy;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuromametchi01;
		/// <summary>
		/// Kuromametchi01 begins six town entries; 07 to 09 are declared later among the newer
		/// blocks.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuromametchi01
		{
			get
			{
				if(memorableMomentKuromametchi01 == null && Values != null)
				{
					memorableMomentKuromametchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("6b78f094b7a6ff64dae658eed9557ec1");
				}
				return memorableMomentKuromametchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuromametchi02;
		/// <summary>
		/// Each read after resolution is only a null test and a field return.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuromametchi02
		{
			get
			{
				if(memorableMomentKuromametchi02 == null && Values != null)
				{
					memorableMomentKuromametchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("1c71543544b45bf42a2829014353cb07");
				}
				return memorableMomentKuromametchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuromametchi03;
		/// <summary>
		/// Nothing in this class resets this cache, so the first resolved item is kept for good.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuromametchi03
		{
			get
			{
				if(memorableMomentKuromametchi03 == null && Values != null)
				{
					memorableMomentKuromametchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("076aec76f54e95d44b17ddf868b968c0");
				}
				return memorableMomentKuromametchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuromametchi04;
		/// <summary>
		/// Key and cast type together decide the result; the property name plays no part in the
		/// lookup.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuromametchi04
		{
			get
			{
				if(memorableMomentKuromametchi04 == null && Values != null)
				{
					memorableMomentKuromametchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("315a8e7df91bdd147be0aeacc219875a");
				}
				return memorableMomentKuromametchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuromametchi05;
		/// <summary>
		/// Same lazy lookup and cast as the other Kuromametchi town entries.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuromametchi05
		{
			get
			{
				if(memorableMomentKuromametchi05 == null && Values != null)
				{
					memorableMomentKuromametchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("746ed9d08681d234a907353e6e6ab64a");
				}
				return memorableMomentKuromametchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuromametchi06;
		/// <summary>
		/// Kuromametchi06 closes this town run before the Kuromametchi career shortcuts.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuromametchi06
		{
			get
			{
				if(memorableMomentKuromametchi06 == null && Values != null)
				{
					memorableMomentKuromametchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("273254e4ac884384fab534ee845e4b44");
				}
				return memorableMomentKuromametchi06;
			}
		}
		private static CareerMemorableMoment memorableMomentKuromametchiDJ;
		/// <summary>
		/// Career shortcut typed CareerMemorableMoment; its key must name an item of that subtype.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentKuromametchiDJ
		{
			get
			{
				if(memorableMomentKuromametchiDJ == null && Values != null)
				{
					memorableMomentKuromametchiDJ = (CareerMemorableMoment)Values.GetEnumItem("7247168102b60ae4ea584d32fde512eb");
				}
				return memorableMomentKuromametchiDJ;
			}
		}
		private static CareerMemorableMoment memorableMomentKuromametchiPunk;
		/// <summary>
		/// Reading MemorableMomentKuromametchiPunk can trigger the Values fetch if nothing has read
		/// Values before.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentKuromametchiPunk
		{
			get
			{
				if(memorableMomentKuromametchiPunk == null && Values != null)
				{
					memorableMomentKuromametchiPunk = (CareerMemorableMoment)Values.GetEnumItem("5fd00a1778c4973429e52ffae1767729");
				}
				return memorableMomentKuromametchiPunk;
			}
		}
		private static CareerMemorableMoment memorableMomentKuromametchiSporty;
		/// <summary>
		/// If Values is null, this returns null and leaves the cache empty for a later try.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentKuromametchiSporty
		{
			get
			{
				if(memorableMomentKuromametchiSporty == null && Values != null)
				{
					memorableMomentKuromametchiSporty = (CareerMemorableMoment)Values.GetEnumItem("f0fe600b2643a784893610703541aded");
				}
				return memorableMomentKuromametchiSporty;
			}
		}
		private static TamaTownMemorableMoment memorableMomentLovelitchi01;
		/// <summary>
		/// Lovelitchi01 opens six town entries; Lovelitchi07 to 09 follow much later.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentLovelitchi01
		{
			get
			{
				if(memorableMomentLovelitchi01 == null && Values != null)
				{
					memorableMomentLovelitchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("a892f0ed81f668b48a7e098fbbc56ced");
				}
				return memorableMomentLovelitchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentLovelitchi02;
		/// <summary>
		/// Only the first successful read pays for GetEnumItem; later reads return the field.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentLovelitchi02
		{
			get
			{
				if(memorableMomentLovelitchi02 == null && Values != null)
				{
					memorableMomentLovelitchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("a849c0fc230d34d43b3a0b1e4f18ac26");
				}
				return memorableMomentLovelitchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentLovelitchi03;
		/// <summary>
		/// Same structure as the surrounding Lovelitchi getters, differing only in key.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentLovelitchi03
		{
			get
			{
				if(memorableMomentLovelitchi03 == null && Values != null)
				{
					memorableMomentLovelitchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("5686ffccbec8be740ab634bd80b43ab2");
				}
				return memorableMomentLovelitchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentLovelitchi04;
		/// <summary>
		/// A key the registry cannot resolve makes this property return null instead of throwing,
		/// as long as GetEnumItem itself returns null.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentLovelitchi04
		{
			get
			{
				if(memorableMomentLovelitchi04 == null && Values != null)
				{
					memorableMomentLovelitchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("6b5eeac618e705542aa4f2f936116347");
				}
				return memorableMomentLovelitchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentLovelitchi05;
		/// <summary>
		/// As a TamaTownMemorableMoment, this moment reports its town item name in photo analytics.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentLovelitchi05
		{
			get
			{
				if(memorableMomentLovelitchi05 == null && Values != null)
				{
					memorableMomentLovelitchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("385c04789da4c5944a2a366c37dab42e");
				}
				return memorableMomentLovelitchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentLovelitchi06;
		/// <summary>
		/// Lovelitchi06 ends the town run before the Lovelitchi career shortcuts.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentLovelitchi06
		{
			get
			{
				if(memorableMomentLovelitchi06 == null && Values != null)
				{
					memorableMomentLovelitchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("5a1ffe0dde239d541a1c9e42deb295c6");
				}
				return memorableMomentLovelitchi06;
			}
		}
		private static CareerMemorableMoment memorableMomentLovelitchiPrincess;
		/// <summary>
		/// Career shortcut; the explicit cast to CareerMemorableMoment is what enforces the
		/// subtype.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentLovelitchiPrincess
		{
			get
			{
				if(memorableMomentLovelitchiPrincess == null && Values != null)
				{
					memorableMomentLovelitchiPrincess = (CareerMemorableMoment)Values.GetEnumItem("7fd169b4e97f2964b9c83bd4916dc9cc");
				}
				return memorableMomentLovelitchiPrincess;
			}
		}
		private static CareerMemorableMoment memorableMomentLovelitchiReporter;
		/// <summary>
		/// Same career pattern as MemorableMomentLovelitchiPrincess, with its own key.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentLovelitchiReporter
		{
			get
			{
				if(memorableMomentLovelitchiReporter == null && Values != null)
				{
					memorableMomentLovelitchiReporter = (CareerMemorableMoment)Values.GetEnumItem("58cae817659cfd443b38283258d07954");
				}
				return memorableMomentLovelitchiReporter;
			}
		}
		private static CareerMemorableMoment memorableMomentLovelitchiSkater;
		/// <summary>
		/// Being a career moment, SendPhotoTakenEvent's as-cast to the town type fails for it
		/// unless CareerMemorableMoment derives from that type.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentLovelitchiSkater
		{
			get
			{
				if(memorableMomentLovelitchiSkater == null && Values != null)
				{
					memorableMomentLovelitchiSkater = (CareerMemorableMoment)Values.GetEnumItem("8472995fe1f90a54ab2e49a6e48a4a03");
				}
				return memorableMomentLovelitchiSkater;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMametchi01;
		/// <summary>
		/// Mametchi01 begins six town entries; Mametchi07 to 09 come later.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMametchi01
		{
			get
			{
				if(memorableMomentMametchi01 == null && Values != null)
				{
					memorableMomentMametchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("b8568e27a0c7e7f43a9bbf67352dd487");
				}
				return memorableMomentMametchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMametchi02;
		/// <summary>
		/// A cached value is returned without reconsulting Values, so a reloaded registry is not
		/// seen here.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMametchi02
		{
			get
			{
				if(memorableMomentMametchi02 == null && Values != null)
				{
					memorableMomentMametchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("a00300f7dfd9b5b4298b4da4644ec737");
				}
				return memorableMomentMametchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMametchi03;
		/// <summary>
		/// Same lazy lookup as its Mametchi neighbours.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMametchi03
		{
			get
			{
				if(memorableMomentMametchi03 == null && Values != null)
				{
					memorableMomentMametchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("767521ab716134345975c67e4b55b9c9");
				}
				return memorableMomentMametchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMametchi04;
		/// <summary>
		/// The property has a getter only; no code can assign this cache from outside.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMametchi04
		{
			get
			{
				if(memorableMomentMametchi04 == null && Values != null)
				{
					memorableMomentMametchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("1716861677556854f81f1e140df7039c");
				}
				return memorableMomentMametchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMametchi05;
		/// <summary>
		/// Lookup happens at most once per successful resolution, per loaded class.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMametchi05
		{
			get
			{
				if(memorableMomentMametchi05 == null && Values != null)
				{
					memorableMomentMametchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("d7303cb52de6d244fbd2b4d02c26e0a5");
				}
				return memorableMomentMametchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMametchi06;
		/// <summary>
		/// Mametchi06 closes the first Mametchi town run.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMametchi06
		{
			get
			{
				if(memorableMomentMametchi06 == null && Values != null)
				{
					memorableMomentMametchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("3bbb280b347f3f54d9c0d11710c02955");
				}
				return memorableMomentMametchi06;
			}
		}
		private static CareerMemorableMoment memorableMomentMametchiDetective;
		/// <summary>
		/// Career shortcut; its key must resolve to a CareerMemorableMoment.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentMametchiDetective
		{
			get
			{
				if(memorableMomentMametchiDetective == null && Values != null)
				{
					memorableMomentMametchiDetective = (CareerMemorableMoment)Values.GetEnumItem("93d3c1c1e3fdcb142a6062d1a3ad3659");
				}
				return memorableMomentMametchiDetective;
			}
		}
		private static CareerMemorableMoment memorableMomentMametchiPirate;
		/// <summary>
		/// Same career pattern as MemorableMomentMametchiDetective.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentMametchiPirate
		{
			get
			{
				if(memorableMomentMametchiPirate == null && Values != null)
				{
					memorableMomentMametchiPirate = (CareerMemorableMoment)Values.GetEnumItem("d7d2cd5301855ad459995805fcd52ef1");
				}
				return memorableMomentMametchiPirate;
			}
		}
		private static CareerMemorableMoment memorableMomentMametchiSuperhero;
		/// <summary>
		/// A null registry collection makes this return null rather than throw.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentMametchiSuperhero
		{
			get
			{
				if(memorableMomentMametchiSuperhero == null && Values != null)
				{
					memorableMomentMametchiSuperhero = (CareerMemorableMoment)Values.GetEnumItem("79d7bfe824defa74f895c6ec41b517c4");
				}
				return memorableMomentMametchiSuperhero;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMeganetchi01;
		/// <summary>
		/// Meganetchi01 begins a three-entry run here; Meganetchi04 to 08 are declared later in two
		/// separate blocks.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMeganetchi01
		{
			get
			{
				if(memorableMomentMeganetchi01 == null && Values != null)
				{
					memorableMomentMeganetchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("c537986c15801624b9c38d442a732553");
				}
				return memorableMomentMeganetchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMeganetchi02;
		/// <summary>
		/// Same lazy lookup as the other Meganetchi entries.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMeganetchi02
		{
			get
			{
				if(memorableMomentMeganetchi02 == null && Values != null)
				{
					memorableMomentMeganetchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("c7bd18e11bb8c754cadebd1e3f3a2161");
				}
				return memorableMomentMeganetchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMeganetchi03;
		/// <summary>
		/// Meganetchi03 ends the first Meganetchi run; no career shortcuts follow it.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMeganetchi03
		{
			get
			{
				if(memorableMomentMeganetchi03 == null && Values != null)
				{
					memorableMomentMeganetchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("421fb8bca41bf5f4899e729b853ab443");
				}
				return memorableMomentMeganetchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMemetchi01;
		/// <summary>
		/// Memetchi01 opens six town entries, with career shortcuts after them and 07 to 09 much
		/// later.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMemetchi01
		{
			get
			{
				if(memorableMomentMemetchi01 == null && Values != null)
				{
					memorableMomentMemetchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("7fc6aa0f1f61fb84b862f9cbad446ae2");
				}
				return memorableMomentMemetchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMemetchi02;
		/// <summary>
		/// Once resolved, repeated reads cost only a null test.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMemetchi02
		{
			get
			{
				if(memorableMomentMemetchi02 == null && Values != null)
				{
					memorableMomentMemetchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("2fc90b900b9f90848b747305421402f5");
				}
				return memorableMomentMemetchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMemetchi03;
		/// <summary>
		/// Same shape as the other getters; only the field, the name and the key differ.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMemetchi03
		{
			get
			{
				if(memorableMomentMemetchi03 == null && Values != null)
				{
					memorableMomentMemetchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("875ca3c332cfcf24b904cca61a95f0e5");
				}
				return memorableMomentMemetchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMemetchi04;
		/// <summary>
		/// A wrong subtype under this key throws at the cast on first read.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMemetchi04
		{
			get
			{
				if(memorableMomentMemetchi04 == null && Values != null)
				{
					memorableMomentMemetchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("7add2d8c66d1a6c4b9848d0e6fc5da7f");
				}
				return memorableMomentMemetchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMemetchi05;
		/// <summary>
		/// Returns null while Values is unavailable and keeps retrying on later reads.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMemetchi05
		{
			get
			{
				if(memorableMomentMemetchi05 == null && Values != null)
				{
					memorableMomentMemetchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("0e117acb7c4f35a4ca8a474b959af0ac");
				}
				return memorableMomentMemetchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMemetchi06;
		/// <summary>
		/// Memetchi06 ends the first Memetchi town run.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMemetchi06
		{
			get
			{
				if(memorableMomentMemetchi06 == null && Values != null)
				{
					memorableMomentMemetchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("d837f84c1f923be4b883cfc9de76f3bd");
				}
				return memorableMomentMemetchi06;
			}
		}
		private static CareerMemorableMoment memorableMomentMemetchiFashionista;
		/// <summary>
		/// Career shortcut typed CareerMemorableMoment.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentMemetchiFashionista
		{
			get
			{
				if(memorableMomentMemetchiFashionista == null && Values != null)
				{
					memorableMomentMemetchiFashionista = (CareerMemorableMoment)Values.GetEnumItem("73dce9993d8dd26449d688a21ec334d9");
				}
				return memorableMomentMemetchiFashionista;
			}
		}
		private static CareerMemorableMoment memorableMomentMemetchiGardener;
		/// <summary>
		/// Same career pattern as MemorableMomentMemetchiFashionista, with a separate key.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentMemetchiGardener
		{
			get
			{
				if(memorableMomentMemetchiGardener == null && Values != null)
				{
					memorableMomentMemetchiGardener = (CareerMemorableMoment)Values.GetEnumItem("49455a9439a65a14b9c0464aa446dac5");
				}
				return memorableMomentMemetchiGardener;
			}
		}
		private static CareerMemorableMoment memorableMomentMemetchiSinger;
		/// <summary>
		/// Once resolved, the getter never reconsults the registry.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentMemetchiSinger
		{
			get
			{
				if(memorableMomentMemetchiSinger == null && Values != null)
				{
					memorableMomentMemetchiSinger = (CareerMemorableMoment)Values.GetEnumItem("9ffa239f04a922d4b8cbccc8641e963e");
				}
				return memorableMomentMemetchiSinger;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMimifuwatchi01;
		/// <summary>
		/// Mimifuwatchi01 begins three town entries; 04 to 06 are declared later.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMimifuwatchi01
		{
			get
			{
				if(memorableMomentMimifuwatchi01 == null && Values != null)
				{
					memorableMomentMimifuwatchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("06112cfd07db9f048a0395260a252b84");
				}
				return memorableMomentMimifuwatchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMimifuwatchi02;
		/// <summary>
		/// Same lazy lookup as Mimifuwatchi01.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMimifuwatchi02
		{
			get
			{
				if(memorableMomentMimifuwatchi02 == null && Values != null)
				{
					memorableMomentMimifuwatchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("fe9dcf8f9aab03145aebcb60f8664d92");
				}
				return memorableMomentMimifuwatchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMimifuwatchi03;
		/// <summary>
		/// Mimifuwatchi03 ends this run; no career shortcuts follow it.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMimifuwatchi03
		{
			get
			{
				if(memorableMomentMimifuwatchi03 == null && Values != null)
				{
					memorableMomentMimifuwatchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("66aa65861b30da941b1084b1b73a742a");
				}
				return memorableMomentMimifuwatchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMokokotchi01;
		/// <summary>
		/// Mokokotchi01 opens five town entries; Mokokotchi06 to 08 follow after the Soyofuwatchi
		/// block.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMokokotchi01
		{
			get
			{
				if(memorableMomentMokokotchi01 == null && Values != null)
				{
					memorableMomentMokokotchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("ab684d7d194a40f4fa8b283ab56f39a6");
				}
				return memorableMomentMokokotchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMokokotchi02;
		/// <summary>
		/// A cached item stays cached for the class lifetime, since nothing here clears the field.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMokokotchi02
		{
			get
			{
				if(memorableMomentMokokotchi02 == null && Values != null)
				{
					memorableMomentMokokotchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("093b1874b4954654b876fcb9a4fe150b");
				}
				return memorableMomentMokokotchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMokokotchi03;
		/// <summary>
		/// Same lookup and cast as the other Mokokotchi entries.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMokokotchi03
		{
			get
			{
				if(memorableMomentMokokotchi03 == null && Values != null)
				{
					memorableMomentMokokotchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("f314256b9db70e1478389c0d9780e062");
				}
				return memorableMomentMokokotchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMokokotchi04;
		/// <summary>
		/// The key string is the only link to the registry item.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMokokotchi04
		{
			get
			{
				if(memorableMomentMokokotchi04 == null && Values != null)
				{
					memorableMomentMokokotchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("5a2ace561bd7abc4f884fd50e7844eee");
				}
				return memorableMomentMokokotchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMokokotchi05;
		/// <summary>
		/// Mokokotchi05 ends the first Mokokotchi run.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMokokotchi05
		{
			get
			{
				if(memorableMomentMokokotchi05 == null && Values != null)
				{
					memorableMomentMokokotchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("c5422008c54ea7149a877a5b23c39c72");
				}
				return memorableMomentMokokotchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNikatchi01;
		/// <summary>
		/// Nikatchi01 opens five town entries; Nikatchi06 to 08 come later.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNikatchi01
		{
			get
			{
				if(memorableMomentNikatchi01 == null && Values != null)
				{
					memorableMomentNikatchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("a62716395c9c30f44a3fa94f36ba959f");
				}
				return memorableMomentNikatchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNikatchi02;
		/// <summary>
		/// Same lazy pattern as Nikatchi01, with its own key.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNikatchi02
		{
			get
			{
				if(memorableMomentNikatchi02 == null && Values != null)
				{
					memorableMomentNikatchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("0b51f747aa65bc748a55b4475bb21dd3");
				}
				return memorableMomentNikatchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNikatchi03;
		/// <summary>
		/// The first non-null result is cached and returned from then on.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNikatchi03
		{
			get
			{
				if(memorableMomentNikatchi03 == null && Values != null)
				{
					memorableMomentNikatchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("01636490bcf04814292ca40e9100a074");
				}
				return memorableMomentNikatchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNikatchi04;
		/// <summary>
		/// A missing Values collection gives null and no caching.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNikatchi04
		{
			get
			{
				if(memorableMomentNikatchi04 == null && Values != null)
				{
					memorableMomentNikatchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("95df526b47fcfef40be8f090e3f8f82e");
				}
				return memorableMomentNikatchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNikatchi05;
		/// <summary>
		/// Nikatchi05 ends the first Nikatchi run.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNikatchi05
		{
			get
			{
				if(memorableMomentNikatchi05 == null && Values != null)
				{
					memorableMomentNikatchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("e3f90be4a478fab49b5ef4d1511a15ec");
				}
				return memorableMomentNikatchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentOmututchi01;
		/// <summary>
		/// Omututchi01 opens three town entries; 04 to 06 come later.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentOmututchi01
		{
			get
			{
				if(memorableMomentOmututchi01 == null && Values != null)
				{
					memorableMomentOmututchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("abb3beb162c18bd4687699f3dc9d9601");
				}
				return memorableMomentOmututchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentOmututchi02;
		/// <summary>
		/// Same lazy lookup as its Omututchi neighbours.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentOmututchi02
		{
			get
			{
				if(memorableMomentOmututchi02 == null && Values != null)
				{
					memorableMomentOmututchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("9ebcebc838a87334d939247772008874");
				}
				return memorableMomentOmututchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentOmututchi03;
		/// <summary>
		/// Omututchi03 ends this run with no career shortcuts after it.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentOmututchi03
		{
			get
			{
				if(memorableMomentOmututchi03 == null && Values != null)
				{
					memorableMomentOmututchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("8f18f1ac060ba2441b61e2f257439afe");
				}
				return memorableMomentOmututchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSebiretchi01;
		/// <summary>
		/// Sebiretchi01 opens six town entries, then three career shortcuts; 07 to 09 come later.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSebiretchi01
		{
			get
			{
				if(memorableMomentSebiretchi01 == null && Values != null)
				{
					memorableMomentSebiretchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("8ffed8fadb30260499ccf262a44fc805");
				}
				return memorableMomentSebiretchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSebiretchi02;
		/// <summary>
		/// After resolution, this getter does no registry work.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSebiretchi02
		{
			get
			{
				if(memorableMomentSebiretchi02 == null && Values != null)
				{
					memorableMomentSebiretchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("ac32eee7b54220e428f27145d012da33");
				}
				return memorableMomentSebiretchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSebiretchi03;
		/// <summary>
		/// Same pattern as the other Sebiretchi town getters.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSebiretchi03
		{
			get
			{
				if(memorableMomentSebiretchi03 == null && Values != null)
				{
					memorableMomentSebiretchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("ed07520b2ede0c049a5996d2098edb94");
				}
				return memorableMomentSebiretchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSebiretchi04;
		/// <summary>
		/// A key resolving to a career item here would throw at the town cast.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSebiretchi04
		{
			get
			{
				if(memorableMomentSebiretchi04 == null && Values != null)
				{
					memorableMomentSebiretchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("9898c25486b25454a83df0138d6c536a");
				}
				return memorableMomentSebiretchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSebiretchi05;
		/// <summary>
		/// Returns null while the registry collection is unavailable.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSebiretchi05
		{
			get
			{
				if(memorableMomentSebiretchi05 == null && Values != null)
				{
					memorableMomentSebiretchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("20d6aac6a5b7ed14dad6c83267a37be8");
				}
				return memorableMomentSebiretchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSebiretchi06;
		/// <summary>
		/// Sebiretchi06 ends the first Sebiretchi town run.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSebiretchi06
		{
			get
			{
				if(memorableMomentSebiretchi06 == null && Values != null)
				{
					memorableMomentSebiretchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("952926ef75e05c14287e682746d7b038");
				}
				return memorableMomentSebiretchi06;
			}
		}
		private static CareerMemorableMoment memorableMomentSebiretchiPilot;
		/// <summary>
		/// Career shortcut; the explicit cast enforces CareerMemorableMoment.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentSebiretchiPilot
		{
			get
			{
				if(memorableMomentSebiretchiPilot == null && Values != null)
				{
					memorableMomentSebiretchiPilot = (CareerMemorableMoment)Values.GetEnumItem("ea506a1edf97e524db783f2837d5f3f4");
				}
				return memorableMomentSebiretchiPilot;
			}
		}
		private static CareerMemorableMoment memorableMomentSebiretchiSailor;
		/// <summary>
		/// Same career pattern as MemorableMomentSebiretchiPilot.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentSebiretchiSailor
		{
			get
			{
				if(memorableMomentSebiretchiSailor == null && Values != null)
				{
					memorableMomentSebiretchiSailor = (CareerMemorableMoment)Values.GetEnumItem("e0eb44d5f7f690646ade29caf4addbcb");
				}
				return memorableMomentSebiretchiSailor;
			}
		}
		private static CareerMemorableMoment memorableMomentSebiretchiWitch;
		/// <summary>
		/// Sebiretchi career shortcuts end here; the Soyofuwatchi town entries follow.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentSebiretchiWitch
		{
			get
			{
				if(memorableMomentSebiretchiWitch == null && Values != null)
				{
					memorableMomentSebiretchiWitch = (CareerMemorableMoment)Values.GetEnumItem("a2f873862431a274e94027ed08515e7c");
				}
				return memorableMomentSebiretchiWitch;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSoyofuwatchi01;
		/// <summary>
		/// Soyofuwatchi01 opens the longest unbroken run here, eight town entries.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSoyofuwatchi01
		{
			get
			{
				if(memorableMomentSoyofuwatchi01 == null && Values != null)
				{
					memorableMomentSoyofuwatchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("197b21d335619514fa21e71ccdb39319");
				}
				return memorableMomentSoyofuwatchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSoyofuwatchi02;
		/// <summary>
		/// Same lazy lookup as Soyofuwatchi01.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSoyofuwatchi02
		{
			get
			{
				if(memorableMomentSoyofuwatchi02 == null && Values != null)
				{
					memorableMomentSoyofuwatchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("00a3527a0f0a856448dbad7b93554012");
				}
				return memorableMomentSoyofuwatchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSoyofuwatchi03;
		/// <summary>
		/// Each Soyofuwatchi getter keeps its own static cache; resolving one does not resolve the
		/// others.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSoyofuwatchi03
		{
			get
			{
				if(memorableMomentSoyofuwatchi03 == null && Values != null)
				{
					memorableMomentSoyofuwatchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("63a74cb48b7f89b4c928d731d0826de9");
				}
				return memorableMomentSoyofuwatchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSoyofuwatchi04;
		/// <summary>
		/// A first read before the registry is ready returns null without caching.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSoyofuwatchi04
		{
			get
			{
				if(memorableMomentSoyofuwatchi04 == null && Values != null)
				{
					memorableMomentSoyofuwatchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("ef28ae413366df942b2dad137e8544fa");
				}
				return memorableMomentSoyofuwatchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSoyofuwatchi05;
		/// <summary>
		/// Same structure as its neighbours, differing only in key.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSoyofuwatchi05
		{
			get
			{
				if(memorableMomentSoyofuwatchi05 == null && Values != null)
				{
					memorableMomentSoyofuwatchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("b95c1cdc9f10936468e32c695a9d4599");
				}
				return memorableMomentSoyofuwatchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSoyofuwatchi06;
		/// <summary>
		/// The cast type matches the field and property types.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSoyofuwatchi06
		{
			get
			{
				if(memorableMomentSoyofuwatchi06 == null && Values != null)
				{
					memorableMomentSoyofuwatchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("354089049eac9e848b15f249ad2c2ae4");
				}
				return memorableMomentSoyofuwatchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSoyofuwatchi07;
		/// <summary>
		/// Soyofuwatchi07 and 08 follow the same pattern as the earlier entries.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSoyofuwatchi07
		{
			get
			{
				if(memorableMomentSoyofuwatchi07 == null && Values != null)
				{
					memorableMomentSoyofuwatchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("a74626fafca090746ba027256843c018");
				}
				return memorableMomentSoyofuwatchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSoyofuwatchi08;
		/// <summary>
		/// Soyofuwatchi08 ends this run; the later blocks add higher numbers to families declared
		/// earlier.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSoyofuwatchi08
		{
			get
			{
				if(memorableMomentSoyofuwatchi08 == null && Values != null)
				{
					memorableMomentSoyofuwatchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("d189b7c15f1d1c64d90557e2df210790");
				}
				return memorableMomentSoyofuwatchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHinatchi06;
		/// <summary>
		/// Hinatchi06 continues the Hinatchi series here, away from Hinatchi01 to 05; placement
		/// does not affect lookup.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHinatchi06
		{
			get
			{
				if(memorableMomentHinatchi06 == null && Values != null)
				{
					memorableMomentHinatchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("2cfa4365938fcd74d96c09f77b8f895f");
				}
				return memorableMomentHinatchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHinatchi07;
		/// <summary>
		/// Same lazy lookup as the earlier Hinatchi getters.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHinatchi07
		{
			get
			{
				if(memorableMomentHinatchi07 == null && Values != null)
				{
					memorableMomentHinatchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("dba62462548220248a65373b2f3174ba");
				}
				return memorableMomentHinatchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHinatchi08;
		/// <summary>
		/// Hinatchi08 ends this Hinatchi block.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHinatchi08
		{
			get
			{
				if(memorableMomentHinatchi08 == null && Values != null)
				{
					memorableMomentHinatchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("069bad476457b9b4ab843910d9ef80a7");
				}
				return memorableMomentHinatchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHoshitchi04;
		/// <summary>
		/// Hoshitchi04 continues the series that began with Hoshitchi01 to 03.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHoshitchi04
		{
			get
			{
				if(memorableMomentHoshitchi04 == null && Values != null)
				{
					memorableMomentHoshitchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("af9d3b1f224e5da4e885f6e46c818de3");
				}
				return memorableMomentHoshitchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHoshitchi05;
		/// <summary>
		/// Same pattern as Hoshitchi04.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHoshitchi05
		{
			get
			{
				if(memorableMomentHoshitchi05 == null && Values != null)
				{
					memorableMomentHoshitchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("40d11994c2e7f11418ab2879462147bb");
				}
				return memorableMomentHoshitchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHoshitchi06;
		/// <summary>
		/// Hoshitchi06 ends this block; Hoshitchi07 and 08 come further down.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHoshitchi06
		{
			get
			{
				if(memorableMomentHoshitchi06 == null && Values != null)
				{
					memorableMomentHoshitchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("370be9bd55c3f3448bff547758865313");
				}
				return memorableMomentHoshitchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMeganetchi04;
		/// <summary>
		/// Meganetchi04 continues the Meganetchi series after the first run of three.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMeganetchi04
		{
			get
			{
				if(memorableMomentMeganetchi04 == null && Values != null)
				{
					memorableMomentMeganetchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("06bcb9697cb18a9429fc773b703eb403");
				}
				return memorableMomentMeganetchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMeganetchi05;
		/// <summary>
		/// Same lazy lookup as Meganetchi04.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMeganetchi05
		{
			get
			{
				if(memorableMomentMeganetchi05 == null && Values != null)
				{
					memorableMomentMeganetchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("2e2c9cc08d41ebe44b1dd0f936d4cfb4");
				}
				return memorableMomentMeganetchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMeganetchi06;
		/// <summary>
		/// Meganetchi06 ends this block; 07 and 08 follow after the Futabatchi block.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMeganetchi06
		{
			get
			{
				if(memorableMomentMeganetchi06 == null && Values != null)
				{
					memorableMomentMeganetchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("4a66a0a1d4ceea042a36bc5c21392dfe");
				}
				return memorableMomentMeganetchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMokokotchi06;
		/// <summary>
		/// Mokokotchi06 continues the Mokokotchi series from the first run of five.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMokokotchi06
		{
			get
			{
				if(memorableMomentMokokotchi06 == null && Values != null)
				{
					memorableMomentMokokotchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("98b8bddf2dd20cb4f8d245be0e92a68d");
				}
				return memorableMomentMokokotchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMokokotchi07;
		/// <summary>
		/// Same pattern as Mokokotchi06.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMokokotchi07
		{
			get
			{
				if(memorableMomentMokokotchi07 == null && Values != null)
				{
					memorableMomentMokokotchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("c07e27ff9679a474f9382359e59c7c86");
				}
				return memorableMomentMokokotchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMokokotchi08;
		/// <summary>
		/// Mokokotchi08 ends the Mokokotchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMokokotchi08
		{
			get
			{
				if(memorableMomentMokokotchi08 == null && Values != null)
				{
					memorableMomentMokokotchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("358a86e50946a984780325e9636f5bb9");
				}
				return memorableMomentMokokotchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentFutabatchi04;
		/// <summary>
		/// Futabatchi04 continues the series begun by Futabatchi01 to 03.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentFutabatchi04
		{
			get
			{
				if(memorableMomentFutabatchi04 == null && Values != null)
				{
					memorableMomentFutabatchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("9393aaf3bc23e1748bae48373c1757ed");
				}
				return memorableMomentFutabatchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentFutabatchi05;
		/// <summary>
		/// Same lazy lookup as Futabatchi04.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentFutabatchi05
		{
			get
			{
				if(memorableMomentFutabatchi05 == null && Values != null)
				{
					memorableMomentFutabatchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("9030b2c3d8cefc74db3241a9d4f8c460");
				}
				return memorableMomentFutabatchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentFutabatchi06;
		/// <summary>
		/// Futabatchi06 ends the Futabatchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentFutabatchi06
		{
			get
			{
				if(memorableMomentFutabatchi06 == null && Values != null)
				{
					memorableMomentFutabatchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("e645b3cfa623259479b15fff86e7ced9");
				}
				return memorableMomentFutabatchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMeganetchi07;
		/// <summary>
		/// Meganetchi07 continues the series after the Futabatchi block.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMeganetchi07
		{
			get
			{
				if(memorableMomentMeganetchi07 == null && Values != null)
				{
					memorableMomentMeganetchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("f66f32e0be805744fb78dd9e19b488ec");
				}
				return memorableMomentMeganetchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMeganetchi08;
		/// <summary>
		/// Meganetchi08 ends the Meganetchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMeganetchi08
		{
			get
			{
				if(memorableMomentMeganetchi08 == null && Values != null)
				{
					memorableMomentMeganetchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("64ecfe14172ac0d44865df5c4a246c26");
				}
				return memorableMomentMeganetchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNikatchi06;
		/// <summary>
		/// Nikatchi06 continues the Nikatchi series from the first run of five.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNikatchi06
		{
			get
			{
				if(memorableMomentNikatchi06 == null && Values != null)
				{
					memorableMomentNikatchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("eaa3bb502b2de4d41a79667b08ca4a7e");
				}
				return memorableMomentNikatchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNikatchi07;
		/// <summary>
		/// Same lazy lookup as Nikatchi06.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNikatchi07
		{
			get
			{
				if(memorableMomentNikatchi07 == null && Values != null)
				{
					memorableMomentNikatchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("fce644883f09eb44d837e8977f9c39b4");
				}
				return memorableMomentNikatchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNikatchi08;
		/// <summary>
		/// Nikatchi08 ends the Nikatchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNikatchi08
		{
			get
			{
				if(memorableMomentNikatchi08 == null && Values != null)
				{
					memorableMomentNikatchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("8f4bd6772f2ea6d489e34bea709df176");
				}
				return memorableMomentNikatchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMametchi07;
		/// <summary>
		/// Mametchi07 continues the Mametchi series after its career shortcuts.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMametchi07
		{
			get
			{
				if(memorableMomentMametchi07 == null && Values != null)
				{
					memorableMomentMametchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("b8f4e1a24f1325243aac20c32211acc2");
				}
				return memorableMomentMametchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMametchi08;
		/// <summary>
		/// Same lazy lookup as Mametchi07.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMametchi08
		{
			get
			{
				if(memorableMomentMametchi08 == null && Values != null)
				{
					memorableMomentMametchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("346588e2f20101b489c81a47ed80e87c");
				}
				return memorableMomentMametchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMametchi09;
		/// <summary>
		/// Mametchi09 ends the Mametchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMametchi09
		{
			get
			{
				if(memorableMomentMametchi09 == null && Values != null)
				{
					memorableMomentMametchi09 = (TamaTownMemorableMoment)Values.GetEnumItem("36c6e29d9c8f894478e7a9b699e68fe5");
				}
				return memorableMomentMametchi09;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuchipatchi07;
		/// <summary>
		/// Kuchipatchi07 continues the Kuchipatchi series.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuchipatchi07
		{
			get
			{
				if(memorableMomentKuchipatchi07 == null && Values != null)
				{
					memorableMomentKuchipatchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("cd5cc00ec175ec6438d561dcad44a6bc");
				}
				return memorableMomentKuchipatchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuchipatchi08;
		/// <summary>
		/// Same lazy lookup as Kuchipatchi07.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuchipatchi08
		{
			get
			{
				if(memorableMomentKuchipatchi08 == null && Values != null)
				{
					memorableMomentKuchipatchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("6f5e6992c7c1f244abef263927338f85");
				}
				return memorableMomentKuchipatchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuchipatchi09;
		/// <summary>
		/// Kuchipatchi09 ends the Kuchipatchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuchipatchi09
		{
			get
			{
				if(memorableMomentKuchipatchi09 == null && Values != null)
				{
					memorableMomentKuchipatchi09 = (TamaTownMemorableMoment)Values.GetEnumItem("5760ac9954be02e45824b7b13754263f");
				}
				return memorableMomentKuchipatchi09;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEriitchi01;
		/// <summary>
		/// Eriitchi01 starts a family that has no earlier block; 07 and 08 follow later.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEriitchi01
		{
			get
			{
				if(memorableMomentEriitchi01 == null && Values != null)
				{
					memorableMomentEriitchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("add97880f631cb945b3c568a9ba80201");
				}
				return memorableMomentEriitchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEriitchi02;
		/// <summary>
		/// Same lazy lookup as Eriitchi01.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEriitchi02
		{
			get
			{
				if(memorableMomentEriitchi02 == null && Values != null)
				{
					memorableMomentEriitchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("e823ad14fc103ba46bed0d7feed00587");
				}
				return memorableMomentEriitchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEriitchi03;
		/// <summary>
		/// A cached Eriitchi03 reference is never refreshed from the registry.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEriitchi03
		{
			get
			{
				if(memorableMomentEriitchi03 == null && Values != null)
				{
					memorableMomentEriitchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("0008077b058caf2439a0897639c8c6d3");
				}
				return memorableMomentEriitchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEriitchi04;
		/// <summary>
		/// Returns null while Values is unavailable, retrying on later reads.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEriitchi04
		{
			get
			{
				if(memorableMomentEriitchi04 == null && Values != null)
				{
					memorableMomentEriitchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("fece0d26f3a6f934095ffa2bfbde76f7");
				}
				return memorableMomentEriitchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEriitchi05;
		/// <summary>
		/// Same structure as the other Eriitchi getters.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEriitchi05
		{
			get
			{
				if(memorableMomentEriitchi05 == null && Values != null)
				{
					memorableMomentEriitchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("02ec0d197d3a34343bab0a11ce321342");
				}
				return memorableMomentEriitchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEriitchi06;
		/// <summary>
		/// Eriitchi06 ends this Eriitchi block.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEriitchi06
		{
			get
			{
				if(memorableMomentEriitchi06 == null && Values != null)
				{
					memorableMomentEriitchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("1a4083864be32764d97b4232fe63bc23");
				}
				return memorableMomentEriitchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHaretchi01;
		/// <summary>
		/// Haretchi01 starts a family with six entries here; 07 and 08 come later.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHaretchi01
		{
			get
			{
				if(memorableMomentHaretchi01 == null && Values != null)
				{
					memorableMomentHaretchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("0d0064d90d8e8a141915ea2bb9c08a84");
				}
				return memorableMomentHaretchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHaretchi02;
		/// <summary>
		/// Same lazy lookup as Haretchi01.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHaretchi02
		{
			get
			{
				if(memorableMomentHaretchi02 == null && Values != null)
				{
					memorableMomentHaretchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("29db36490727fb24094b04ed9bbe94f5");
				}
				return memorableMomentHaretchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHaretchi03;
		/// <summary>
		/// The town cast throws if this key resolves to a career item.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHaretchi03
		{
			get
			{
				if(memorableMomentHaretchi03 == null && Values != null)
				{
					memorableMomentHaretchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("639b818da14ef744786dcef192b56928");
				}
				return memorableMomentHaretchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHaretchi04;
		/// <summary>
		/// Same pattern as its Haretchi neighbours.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHaretchi04
		{
			get
			{
				if(memorableMomentHaretchi04 == null && Values != null)
				{
					memorableMomentHaretchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("6310458416e954149b08d827d20b8f3d");
				}
				return memorableMomentHaretchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHaretchi05;
		/// <summary>
		/// A null lookup result leaves the field null for another try.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHaretchi05
		{
			get
			{
				if(memorableMomentHaretchi05 == null && Values != null)
				{
					memorableMomentHaretchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("aefd855f1978d1141b052decdbe8b6d9");
				}
				return memorableMomentHaretchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHaretchi06;
		/// <summary>
		/// Haretchi06 ends this Haretchi block.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHaretchi06
		{
			get
			{
				if(memorableMomentHaretchi06 == null && Values != null)
				{
					memorableMomentHaretchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("170932a360ec32145b2397ac2e00b6c2");
				}
				return memorableMomentHaretchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentGozarutchi07;
		/// <summary>
		/// Gozarutchi07 continues the Gozarutchi series after its career shortcuts.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentGozarutchi07
		{
			get
			{
				if(memorableMomentGozarutchi07 == null && Values != null)
				{
					memorableMomentGozarutchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("a9aec1d92b70bed439160e609d983342");
				}
				return memorableMomentGozarutchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentGozarutchi08;
		/// <summary>
		/// Same lazy lookup as Gozarutchi07.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentGozarutchi08
		{
			get
			{
				if(memorableMomentGozarutchi08 == null && Values != null)
				{
					memorableMomentGozarutchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("9c74a47fbfd8a0c4a974c5f0304a789a");
				}
				return memorableMomentGozarutchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentGozarutchi09;
		/// <summary>
		/// Gozarutchi09 ends the Gozarutchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentGozarutchi09
		{
			get
			{
				if(memorableMomentGozarutchi09 == null && Values != null)
				{
					memorableMomentGozarutchi09 = (TamaTownMemorableMoment)Values.GetEnumItem("3ac8fdfbc69ed084cb1adad924d1e866");
				}
				return memorableMomentGozarutchi09;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHoshitchi07;
		/// <summary>
		/// Hoshitchi07 continues the Hoshitchi series.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHoshitchi07
		{
			get
			{
				if(memorableMomentHoshitchi07 == null && Values != null)
				{
					memorableMomentHoshitchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("91860ec3faef72c4fa4030a93c70a3ba");
				}
				return memorableMomentHoshitchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHoshitchi08;
		/// <summary>
		/// Hoshitchi08 ends the Hoshitchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHoshitchi08
		{
			get
			{
				if(memorableMomentHoshitchi08 == null && Values != null)
				{
					memorableMomentHoshitchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("ff273bb3ddff83746bdd5bb0e95cf1ac");
				}
				return memorableMomentHoshitchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuromametchi07;
		/// <summary>
		/// Kuromametchi07 continues the Kuromametchi series.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuromametchi07
		{
			get
			{
				if(memorableMomentKuromametchi07 == null && Values != null)
				{
					memorableMomentKuromametchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("ce49657755bf7d8419939fc3e1802b97");
				}
				return memorableMomentKuromametchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuromametchi08;
		/// <summary>
		/// Same lazy lookup as Kuromametchi07.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuromametchi08
		{
			get
			{
				if(memorableMomentKuromametchi08 == null && Values != null)
				{
					memorableMomentKuromametchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("83c8a67dfa99b5340a24480fcc1d766c");
				}
				return memorableMomentKuromametchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKuromametchi09;
		/// <summary>
		/// Kuromametchi09 ends the Kuromametchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKuromametchi09
		{
			get
			{
				if(memorableMomentKuromametchi09 == null && Values != null)
				{
					memorableMomentKuromametchi09 = (TamaTownMemorableMoment)Values.GetEnumItem("20f9f907eb79ca243a9264e191d31c8e");
				}
				return memorableMomentKuromametchi09;
			}
		}
		private static TamaTownMemorableMoment memorableMomentLovelitchi07;
		/// <summary>
		/// Lovelitchi07 continues the Lovelitchi series.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentLovelitchi07
		{
			get
			{
				if(memorableMomentLovelitchi07 == null && Values != null)
				{
					memorableMomentLovelitchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("f2685faf423d66c408a1b4af2520bb51");
				}
				return memorableMomentLovelitchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentLovelitchi08;
		/// <summary>
		/// Same lazy lookup as Lovelitchi07.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentLovelitchi08
		{
			get
			{
				if(memorableMomentLovelitchi08 == null && Values != null)
				{
					memorableMomentLovelitchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("db3c5f2020c32314b900ae4018867496");
				}
				return memorableMomentLovelitchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentLovelitchi09;
		/// <summary>
		/// Lovelitchi09 ends the Lovelitchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentLovelitchi09
		{
			get
			{
				if(memorableMomentLovelitchi09 == null && Values != null)
				{
					memorableMomentLovelitchi09 = (TamaTownMemorableMoment)Values.GetEnumItem("397e354cb1ecb0e42aaf7428256958a0");
				}
				return memorableMomentLovelitchi09;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMemetchi07;
		/// <summary>
		/// Memetchi07 continues the Memetchi series.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMemetchi07
		{
			get
			{
				if(memorableMomentMemetchi07 == null && Values != null)
				{
					memorableMomentMemetchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("e3faa4fd13588f64c9aa8a8fac62b684");
				}
				return memorableMomentMemetchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMemetchi08;
		/// <summary>
		/// Same lazy lookup as Memetchi07.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMemetchi08
		{
			get
			{
				if(memorableMomentMemetchi08 == null && Values != null)
				{
					memorableMomentMemetchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("a5adf200cbf0b1b48a0c601be0d1708d");
				}
				return memorableMomentMemetchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMemetchi09;
		/// <summary>
		/// Memetchi09 ends the Memetchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMemetchi09
		{
			get
			{
				if(memorableMomentMemetchi09 == null && Values != null)
				{
					memorableMomentMemetchi09 = (TamaTownMemorableMoment)Values.GetEnumItem("debcd9a9feec6314baa5e56969fdda41");
				}
				return memorableMomentMemetchi09;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMimifuwatchi04;
		/// <summary>
		/// Mimifuwatchi04 continues the Mimifuwatchi series.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMimifuwatchi04
		{
			get
			{
				if(memorableMomentMimifuwatchi04 == null && Values != null)
				{
					memorableMomentMimifuwatchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("d68bb8d9af0b0fe4b99f007940da5dcb");
				}
				return memorableMomentMimifuwatchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMimifuwatchi05;
		/// <summary>
		/// Same lazy lookup as Mimifuwatchi04.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMimifuwatchi05
		{
			get
			{
				if(memorableMomentMimifuwatchi05 == null && Values != null)
				{
					memorableMomentMimifuwatchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("defc16555d6313b4c894659d82883d4d");
				}
				return memorableMomentMimifuwatchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMimifuwatchi06;
		/// <summary>
		/// Mimifuwatchi06 ends the Mimifuwatchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMimifuwatchi06
		{
			get
			{
				if(memorableMomentMimifuwatchi06 == null && Values != null)
				{
					memorableMomentMimifuwatchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("31d2194b0d71eb04c9c9e18610f429ab");
				}
				return memorableMomentMimifuwatchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentOmututchi04;
		/// <summary>
		/// Omututchi04 continues the Omututchi series.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentOmututchi04
		{
			get
			{
				if(memorableMomentOmututchi04 == null && Values != null)
				{
					memorableMomentOmututchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("1c8d4d5f50e29f948a548606252d37be");
				}
				return memorableMomentOmututchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentOmututchi05;
		/// <summary>
		/// Same lazy lookup as Omututchi04.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentOmututchi05
		{
			get
			{
				if(memorableMomentOmututchi05 == null && Values != null)
				{
					memorableMomentOmututchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("6d867102e6e90c143a050bf3eacc623a");
				}
				return memorableMomentOmututchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentOmututchi06;
		/// <summary>
		/// Omututchi06 ends the Omututchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentOmututchi06
		{
			get
			{
				if(memorableMomentOmututchi06 == null && Values != null)
				{
					memorableMomentOmututchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("32180aa94614a33408fb99b8c9981055");
				}
				return memorableMomentOmututchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSebiretchi07;
		/// <summary>
		/// Sebiretchi07 continues the Sebiretchi series.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSebiretchi07
		{
			get
			{
				if(memorableMomentSebiretchi07 == null && Values != null)
				{
					memorableMomentSebiretchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("891473a4edfd15b48b60e5e257497acb");
				}
				return memorableMomentSebiretchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSebiretchi08;
		/// <summary>
		/// Same lazy lookup as Sebiretchi07.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSebiretchi08
		{
			get
			{
				if(memorableMomentSebiretchi08 == null && Values != null)
				{
					memorableMomentSebiretchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("4bfb604b8fac9e145b8908f5b280ce7e");
				}
				return memorableMomentSebiretchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentSebiretchi09;
		/// <summary>
		/// Sebiretchi09 ends the Sebiretchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentSebiretchi09
		{
			get
			{
				if(memorableMomentSebiretchi09 == null && Values != null)
				{
					memorableMomentSebiretchi09 = (TamaTownMemorableMoment)Values.GetEnumItem("4246761d4d67a51429bbd8119bd76444");
				}
				return memorableMomentSebiretchi09;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEriitchi07;
		/// <summary>
		/// Eriitchi07 continues the Eriitchi series.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEriitchi07
		{
			get
			{
				if(memorableMomentEriitchi07 == null && Values != null)
				{
					memorableMomentEriitchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("d4fb60526c7cf884298cc0d830a3c7c3");
				}
				return memorableMomentEriitchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEriitchi08;
		/// <summary>
		/// Eriitchi08 ends the Eriitchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEriitchi08
		{
			get
			{
				if(memorableMomentEriitchi08 == null && Values != null)
				{
					memorableMomentEriitchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("66f57a77034a0fe41a029839d1c6790b");
				}
				return memorableMomentEriitchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHaretchi07;
		/// <summary>
		/// Haretchi07 continues the Haretchi series.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHaretchi07
		{
			get
			{
				if(memorableMomentHaretchi07 == null && Values != null)
				{
					memorableMomentHaretchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("a0bb3d6d15a87344ca8ff70fcabf19f4");
				}
				return memorableMomentHaretchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentHaretchi08;
		/// <summary>
		/// Haretchi08 ends the Haretchi series in this file.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentHaretchi08
		{
			get
			{
				if(memorableMomentHaretchi08 == null && Values != null)
				{
					memorableMomentHaretchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("d050bc1c19d298945952d7b3effe389d");
				}
				return memorableMomentHaretchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMizutamatchi01;
		/// <summary>
		/// Mizutamatchi01 starts an eight-entry family with no career shortcuts.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMizutamatchi01
		{
			get
			{
				if(memorableMomentMizutamatchi01 == null && Values != null)
				{
					memorableMomentMizutamatchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("468b9c3703f54934e91a681aea00257e");
				}
				return memorableMomentMizutamatchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMizutamatchi02;
		/// <summary>
		/// Same lazy lookup as Mizutamatchi01.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMizutamatchi02
		{
			get
			{
				if(memorableMomentMizutamatchi02 == null && Values != null)
				{
					memorableMomentMizutamatchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("130425b20efd3824eb2b22d1a1d3353a");
				}
				return memorableMomentMizutamatchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMizutamatchi03;
		/// <summary>
		/// Each Mizutamatchi getter keeps its own static cache.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMizutamatchi03
		{
			get
			{
				if(memorableMomentMizutamatchi03 == null && Values != null)
				{
					memorableMomentMizutamatchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("37ab4f5915ac48041aba168a4fe04db8");
				}
				return memorableMomentMizutamatchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMizutamatchi04;
		/// <summary>
		/// A wrong subtype under this key throws at the first read.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMizutamatchi04
		{
			get
			{
				if(memorableMomentMizutamatchi04 == null && Values != null)
				{
					memorableMomentMizutamatchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("f1c41d09c186a9441ba22df08ac7eb49");
				}
				return memorableMomentMizutamatchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMizutamatchi05;
		/// <summary>
		/// Returns null and retries later while the registry collection is unavailable.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMizutamatchi05
		{
			get
			{
				if(memorableMomentMizutamatchi05 == null && Values != null)
				{
					memorableMomentMizutamatchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("5cea920d74a24704db103c5aa6caf44f");
				}
				return memorableMomentMizutamatchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMizutamatchi06;
		/// <summary>
		/// Same structure as its Mizutamatchi neighbours.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMizutamatchi06
		{
			get
			{
				if(memorableMomentMizutamatchi06 == null && Values != null)
				{
					memorableMomentMizutamatchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("e9b76a2152bd10a4d9773de583ac8c4c");
				}
				return memorableMomentMizutamatchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMizutamatchi07;
		/// <summary>
		/// Once resolved, later reads return the cached field directly.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMizutamatchi07
		{
			get
			{
				if(memorableMomentMizutamatchi07 == null && Values != null)
				{
					memorableMomentMizutamatchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("e0362c01ab1b1244f88ec4caad4eb457");
				}
				return memorableMomentMizutamatchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentMizutamatchi08;
		/// <summary>
		/// Mizutamatchi08 ends the Mizutamatchi family.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentMizutamatchi08
		{
			get
			{
				if(memorableMomentMizutamatchi08 == null && Values != null)
				{
					memorableMomentMizutamatchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("724d831e6c8b8a149b0f27a36d85ad2c");
				}
				return memorableMomentMizutamatchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentPuchitchi01;
		/// <summary>
		/// Puchitchi01 starts an eight-entry town family.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentPuchitchi01
		{
			get
			{
				if(memorableMomentPuchitchi01 == null && Values != null)
				{
					memorableMomentPuchitchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("66e8736e428559944a7490f5af1ce525");
				}
				return memorableMomentPuchitchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentPuchitchi02;
		/// <summary>
		/// Same lazy lookup as Puchitchi01.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentPuchitchi02
		{
			get
			{
				if(memorableMomentPuchitchi02 == null && Values != null)
				{
					memorableMomentPuchitchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("a46c7f8961a802d47b1b1af4fa873ce4");
				}
				return memorableMomentPuchitchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentPuchitchi03;
		/// <summary>
		/// A cached Puchitchi03 is never reloaded from the registry.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentPuchitchi03
		{
			get
			{
				if(memorableMomentPuchitchi03 == null && Values != null)
				{
					memorableMomentPuchitchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("52c699d54e565b44a85e07cb07090aa4");
				}
				return memorableMomentPuchitchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentPuchitchi04;
		/// <summary>
		/// The key string alone links this property to its item.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentPuchitchi04
		{
			get
			{
				if(memorableMomentPuchitchi04 == null && Values != null)
				{
					memorableMomentPuchitchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("c9e5debc833d6384d89bed6997362835");
				}
				return memorableMomentPuchitchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentPuchitchi05;
		/// <summary>
		/// Same pattern as the other Puchitchi getters.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentPuchitchi05
		{
			get
			{
				if(memorableMomentPuchitchi05 == null && Values != null)
				{
					memorableMomentPuchitchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("b09c28fbccc956846aacfad902da523c");
				}
				return memorableMomentPuchitchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentPuchitchi06;
		/// <summary>
		/// A null lookup result is not cached, so the lookup repeats on the next read.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentPuchitchi06
		{
			get
			{
				if(memorableMomentPuchitchi06 == null && Values != null)
				{
					memorableMomentPuchitchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("c62ac94e858edbc47a1ddc6e3ee757f2");
				}
				return memorableMomentPuchitchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentPuchitchi07;
		/// <summary>
		/// The town cast enforces the TamaTownMemorableMoment subtype.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentPuchitchi07
		{
			get
			{
				if(memorableMomentPuchitchi07 == null && Values != null)
				{
					memorableMomentPuchitchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("e805a889ddcf286428b1defb4c0498a4");
				}
				return memorableMomentPuchitchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentPuchitchi08;
		/// <summary>
		/// Puchitchi08 ends the Puchitchi family.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentPuchitchi08
		{
			get
			{
				if(memorableMomentPuchitchi08 == null && Values != null)
				{
					memorableMomentPuchitchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("9f5f39b509fe5754794a3ec9e1e0f483");
				}
				return memorableMomentPuchitchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNeliatchi01;
		/// <summary>
		/// Neliatchi01 starts nine town entries followed by three career shortcuts.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNeliatchi01
		{
			get
			{
				if(memorableMomentNeliatchi01 == null && Values != null)
				{
					memorableMomentNeliatchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("31520a26c56501949a3c66ebfe796db4");
				}
				return memorableMomentNeliatchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNeliatchi02;
		/// <summary>
		/// Same lazy lookup as Neliatchi01.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNeliatchi02
		{
			get
			{
				if(memorableMomentNeliatchi02 == null && Values != null)
				{
					memorableMomentNeliatchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("261a02188dcd811459b7ba2980c828d9");
				}
				return memorableMomentNeliatchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNeliatchi03;
		/// <summary>
		/// Returns null while Values is null, retrying on later reads.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNeliatchi03
		{
			get
			{
				if(memorableMomentNeliatchi03 == null && Values != null)
				{
					memorableMomentNeliatchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("a2082c64d7251ac42b339e146a7de3a5");
				}
				return memorableMomentNeliatchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNeliatchi04;
		/// <summary>
		/// Same structure as the Neliatchi entries around it.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNeliatchi04
		{
			get
			{
				if(memorableMomentNeliatchi04 == null && Values != null)
				{
					memorableMomentNeliatchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("1c5a8a4514e6d334e800f12dca9f9052");
				}
				return memorableMomentNeliatchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNeliatchi05;
		/// <summary>
		/// The first successful lookup is cached for the class lifetime.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNeliatchi05
		{
			get
			{
				if(memorableMomentNeliatchi05 == null && Values != null)
				{
					memorableMomentNeliatchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("14f65dd1f5fc6954ba5455d4d894ec26");
				}
				return memorableMomentNeliatchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNeliatchi06;
		/// <summary>
		/// A career item under this key would throw at the town cast.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNeliatchi06
		{
			get
			{
				if(memorableMomentNeliatchi06 == null && Values != null)
				{
					memorableMomentNeliatchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("895813ac848172e46b6581f64b267175");
				}
				return memorableMomentNeliatchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNeliatchi07;
		/// <summary>
		/// Same pattern as its Neliatchi neighbours.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNeliatchi07
		{
			get
			{
				if(memorableMomentNeliatchi07 == null && Values != null)
				{
					memorableMomentNeliatchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("5eee4aa644509eb49bad28f2b3734bb9");
				}
				return memorableMomentNeliatchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNeliatchi08;
		/// <summary>
		/// After resolution, no registry call is made for this property.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNeliatchi08
		{
			get
			{
				if(memorableMomentNeliatchi08 == null && Values != null)
				{
					memorableMomentNeliatchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("06a1112e53fe9d645a4bbd0bcb54bd05");
				}
				return memorableMomentNeliatchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentNeliatchi09;
		/// <summary>
		/// Neliatchi09 ends the Neliatchi town entries before its career shortcuts.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentNeliatchi09
		{
			get
			{
				if(memorableMomentNeliatchi09 == null && Values != null)
				{
					memorableMomentNeliatchi09 = (TamaTownMemorableMoment)Values.GetEnumItem("48f379d6e1262c54d931a7fbb62671fc");
				}
				return memorableMomentNeliatchi09;
			}
		}
		private static CareerMemorableMoment memorableMomentNeliatchiYogaInstructor;
		/// <summary>
		/// Career shortcut; its key must resolve to a CareerMemorableMoment.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentNeliatchiYogaInstructor
		{
			get
			{
				if(memorableMomentNeliatchiYogaInstructor == null && Values != null)
				{
					memorableMomentNeliatchiYogaInstructor = (CareerMemorableMoment)Values.GetEnumItem("cc8809ea387755a47b38d44cc8d5649a");
				}
				return memorableMomentNeliatchiYogaInstructor;
			}
		}
		private static CareerMemorableMoment memorableMomentNeliatchiFortuneTeller;
		/// <summary>
		/// Same career pattern as MemorableMomentNeliatchiYogaInstructor.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentNeliatchiFortuneTeller
		{
			get
			{
				if(memorableMomentNeliatchiFortuneTeller == null && Values != null)
				{
					memorableMomentNeliatchiFortuneTeller = (CareerMemorableMoment)Values.GetEnumItem("1b56a4af9fde1b54aa915415a4557505");
				}
				return memorableMomentNeliatchiFortuneTeller;
			}
		}
		private static CareerMemorableMoment memorableMomentNeliatchiCook;
		/// <summary>
		/// Neliatchi career shortcuts end here.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentNeliatchiCook
		{
			get
			{
				if(memorableMomentNeliatchiCook == null && Values != null)
				{
					memorableMomentNeliatchiCook = (CareerMemorableMoment)Values.GetEnumItem("761de390a7ac7354184db265732cb17e");
				}
				return memorableMomentNeliatchiCook;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKikitchi01;
		/// <summary>
		/// Kikitchi01 starts nine town entries followed by three career shortcuts.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKikitchi01
		{
			get
			{
				if(memorableMomentKikitchi01 == null && Values != null)
				{
					memorableMomentKikitchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("783834543b4bd4943a75ff8772ad7ccc");
				}
				return memorableMomentKikitchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKikitchi02;
		/// <summary>
		/// Same lazy lookup as Kikitchi01.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKikitchi02
		{
			get
			{
				if(memorableMomentKikitchi02 == null && Values != null)
				{
					memorableMomentKikitchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("05dd2dc27968e20458cde86e2bce5f5a");
				}
				return memorableMomentKikitchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKikitchi03;
		/// <summary>
		/// Each Kikitchi getter resolves independently of the others.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKikitchi03
		{
			get
			{
				if(memorableMomentKikitchi03 == null && Values != null)
				{
					memorableMomentKikitchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("aaf8424ecd9b8864eacebb2b5170a538");
				}
				return memorableMomentKikitchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKikitchi04;
		/// <summary>
		/// Returns null and caches nothing while the registry collection is missing.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKikitchi04
		{
			get
			{
				if(memorableMomentKikitchi04 == null && Values != null)
				{
					memorableMomentKikitchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("626a93b06634653499d5c302f5e88b54");
				}
				return memorableMomentKikitchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKikitchi05;
		/// <summary>
		/// Same structure as the other Kikitchi getters.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKikitchi05
		{
			get
			{
				if(memorableMomentKikitchi05 == null && Values != null)
				{
					memorableMomentKikitchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("99466235719b29b489adc963e100e95c");
				}
				return memorableMomentKikitchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKikitchi06;
		/// <summary>
		/// A cached reference is returned without checking Values again.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKikitchi06
		{
			get
			{
				if(memorableMomentKikitchi06 == null && Values != null)
				{
					memorableMomentKikitchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("4d0fa0f69759a1341a95b0e9a1ff910e");
				}
				return memorableMomentKikitchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKikitchi07;
		/// <summary>
		/// The town cast throws if the key resolves to another subtype.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKikitchi07
		{
			get
			{
				if(memorableMomentKikitchi07 == null && Values != null)
				{
					memorableMomentKikitchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("80a792ae53339a846b578b14c093ece7");
				}
				return memorableMomentKikitchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKikitchi08;
		/// <summary>
		/// Same pattern as its Kikitchi neighbours.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKikitchi08
		{
			get
			{
				if(memorableMomentKikitchi08 == null && Values != null)
				{
					memorableMomentKikitchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("e6ca716239f5b384592eace985c15632");
				}
				return memorableMomentKikitchi08;
			}
		}
		private static TamaTownMemorableMoment memorableMomentKikitchi09;
		/// <summary>
		/// Kikitchi09 ends the Kikitchi town entries.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentKikitchi09
		{
			get
			{
				if(memorableMomentKikitchi09 == null && Values != null)
				{
					memorableMomentKikitchi09 = (TamaTownMemorableMoment)Values.GetEnumItem("c820a0974c786c244abe181d6aa76003");
				}
				return memorableMomentKikitchi09;
			}
		}
		private static CareerMemorableMoment memorableMomentKikitchiPoliceman;
		/// <summary>
		/// Career shortcut typed CareerMemorableMoment.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentKikitchiPoliceman
		{
			get
			{
				if(memorableMomentKikitchiPoliceman == null && Values != null)
				{
					memorableMomentKikitchiPoliceman = (CareerMemorableMoment)Values.GetEnumItem("d204ff18c42b51444b91e87bcdfb9949");
				}
				return memorableMomentKikitchiPoliceman;
			}
		}
		private static CareerMemorableMoment memorableMomentKikitchiCarpenter;
		/// <summary>
		/// Same career pattern as MemorableMomentKikitchiPoliceman.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentKikitchiCarpenter
		{
			get
			{
				if(memorableMomentKikitchiCarpenter == null && Values != null)
				{
					memorableMomentKikitchiCarpenter = (CareerMemorableMoment)Values.GetEnumItem("a1c089e32c2762c4ab08d11428d13c46");
				}
				return memorableMomentKikitchiCarpenter;
			}
		}
		private static CareerMemorableMoment memorableMomentKikitchiLifeguard;
		/// <summary>
		/// Kikitchi career shortcuts end here.
		/// </summary>
		public static CareerMemorableMoment MemorableMomentKikitchiLifeguard
		{
			get
			{
				if(memorableMomentKikitchiLifeguard == null && Values != null)
				{
					memorableMomentKikitchiLifeguard = (CareerMemorableMoment)Values.GetEnumItem("f8f30d8036a84c14c8435e2330993fc2");
				}
				return memorableMomentKikitchiLifeguard;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEbatchi01;
		/// <summary>
		/// Ebatchi01 starts the last family in the file, eight town entries.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEbatchi01
		{
			get
			{
				if(memorableMomentEbatchi01 == null && Values != null)
				{
					memorableMomentEbatchi01 = (TamaTownMemorableMoment)Values.GetEnumItem("fc792d0c758b34143888dd29194b7b66");
				}
				return memorableMomentEbatchi01;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEbatchi02;
		/// <summary>
		/// Same lazy lookup as Ebatchi01.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEbatchi02
		{
			get
			{
				if(memorableMomentEbatchi02 == null && Values != null)
				{
					memorableMomentEbatchi02 = (TamaTownMemorableMoment)Values.GetEnumItem("b8a0aa43ac990fc45b19fa9c91fc6772");
				}
				return memorableMomentEbatchi02;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEbatchi03;
		/// <summary>
		/// A null lookup result leaves the cache empty for a later read.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEbatchi03
		{
			get
			{
				if(memorableMomentEbatchi03 == null && Values != null)
				{
					memorableMomentEbatchi03 = (TamaTownMemorableMoment)Values.GetEnumItem("253838a29b84a5646ab5f949901a3cb6");
				}
				return memorableMomentEbatchi03;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEbatchi04;
		/// <summary>
		/// Same structure as its Ebatchi neighbours.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEbatchi04
		{
			get
			{
				if(memorableMomentEbatchi04 == null && Values != null)
				{
					memorableMomentEbatchi04 = (TamaTownMemorableMoment)Values.GetEnumItem("ef6ca7d5bd85d824bbdfaa45877cece4");
				}
				return memorableMomentEbatchi04;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEbatchi05;
		/// <summary>
		/// The key alone selects the item; the name does not.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEbatchi05
		{
			get
			{
				if(memorableMomentEbatchi05 == null && Values != null)
				{
					memorableMomentEbatchi05 = (TamaTownMemorableMoment)Values.GetEnumItem("eec74189efdf5a941a73728a0b3eb019");
				}
				return memorableMomentEbatchi05;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEbatchi06;
		/// <summary>
		/// Once resolved, reads return the cached field.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEbatchi06
		{
			get
			{
				if(memorableMomentEbatchi06 == null && Values != null)
				{
					memorableMomentEbatchi06 = (TamaTownMemorableMoment)Values.GetEnumItem("6f3a9d9c55762a54682fe11a15d39c2e");
				}
				return memorableMomentEbatchi06;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEbatchi07;
		/// <summary>
		/// The town cast enforces the subtype on first read.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEbatchi07
		{
			get
			{
				if(memorableMomentEbatchi07 == null && Values != null)
				{
					memorableMomentEbatchi07 = (TamaTownMemorableMoment)Values.GetEnumItem("d459c08461ed8b044a9a7c6c113d2544");
				}
				return memorableMomentEbatchi07;
			}
		}
		private static TamaTownMemorableMoment memorableMomentEbatchi08;
		/// <summary>
		/// Ebatchi08 is the last static shortcut in the class.
		/// </summary>
		public static TamaTownMemorableMoment MemorableMomentEbatchi08
		{
			get
			{
				if(memorableMomentEbatchi08 == null && Values != null)
				{
					memorableMomentEbatchi08 = (TamaTownMemorableMoment)Values.GetEnumItem("78d7a79bb37f1b14ea250cde552907c8");
				}
				return memorableMomentEbatchi08;
			}
		}
#endregion
	}
}
