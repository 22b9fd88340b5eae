/*
 * Defines a costume item asset that pairs each character ID it fits with a prefab, and decides
 * whether the costume is disabled, locked or alerting. The serialized targetDatas array drives the
 * GUI snapshot, the fit and prefab lookups, and the unlock check. Per-costume prices come from a
 * sheet record, which is re-read whenever sheets have been downloaded. The lock state is worked
 * out from the unlock state of each target, player purchases, an optional store item and the photo
 * album page that unlocks the costume. Static accessors resolve named costumes lazily from an enum
 * registry by key and cache them, and editor validation logs duplicate targets and mismatched
 * store items.
 */
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Player;
using Pelsara.MTF.Snapshots;
using Pelsara.MTF.Store;
using Pelsara.MTF.Tools;
using Pelsara.MTF.Unlocking;
using Pelsara.MTF.Visuals.Lighting;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Pelsara.MTF.Sheets;

namespace Pelsara.MTF.Items.Costumes
{
	/// <summary>
	/// A costume item that can be unlocked and whose unlock requirement can be skipped for a price.
	/// Most members read serialized inspector data or lazily cached lookups rather than holding
	/// their own state.
	/// </summary>
	public class CostumeItem : Item, IUnlockable, ISkippableUnlockable
	{
		/// <summary>
		/// Built on the first read of GUITexture and kept for the lifetime of the instance. It is
		/// not serialized, so it is rebuilt after each reload.
		/// </summary>
		[NonSerialized] SnapshotTexture guiTexture;

		/// <summary>
		/// The raw flag only decides IsDisabled when there is no store item or the store item is
		/// active. It also gates localization key validation and HasAlert directly, bypassing the
		/// store item rule.
		/// </summary>
		[SerializeField, Tooltip("Bathing suits are costumes but cannot be selected in the store"), FormerlySerializedAs("excludeFromShop")] bool isDisabled;
		/// <summary>
		/// One entry per character ID this costume fits, each with its own prefab. Entry 0 also
		/// supplies the prefab for the GUI snapshot, so GUITexture requires at least one entry.
		/// </summary>
		[SerializeField, FormerlySerializedAs("fitsTamagotchis")] TargetData[] targetDatas;
		/// <summary>
		/// Per-window flags consulted by GetOverrideForWindow for the bedroom and toilet windows.
		/// </summary>
		[SerializeField] WindowOverrides windowOverrides;
		/// <summary>
		/// When set, IsLocked reports locked unless the player has a purchase unlock. OnValidate
		/// expects this object to implement ICostumeFromStoreItem and to point back at this
		/// costume.
		/// </summary>
		[SerializeField, Tooltip("Optional, if set then costume can only be obtained from this store item")] StoreItem fromStoreItem;

		/// <summary>
		/// Cached sheet row. CostumeRecord refreshes it on every read while downloaded sheets are
		/// present.
		/// </summary>
		[NonSerialized] CostumeRecord costumeRecord;
		/// <summary>
		/// Cached projection of targetDatas onto their IDs. It is rebuilt on every read outside
		/// play mode.
		/// </summary>
		[NonSerialized] TamagotchiID[] targetTamagotchis;
		/// <summary>
		/// Cached album page lookup. A null result is not remembered, so costumes without an
		/// unlocking page repeat the sheet search on every read.
		/// </summary>
		[NonSerialized] PhotoAlbumPageRecord unlockedByPhotoAlbumPage;

		/// <summary>
		/// Registry collection of all costume items, resolved once by Values and retried while it
		/// is still null.
		/// </summary>
		static CostumeItems values;
		/// <summary>
		/// Backing caches for the static named accessors below. Each stays null until its accessor
		/// succeeds in resolving it from Values.
		/// </summary>
		static CostumeItem bathingSuit;
		static CostumeItem chamametchiBunny;
		static CostumeItem chamametchiExplorer;
		static CostumeItem chamametchiFighter;
		static CostumeItem eriitchiEnglishMan;
		static CostumeItem eriitchiPineapple;
		static CostumeItem eriitchiViking;
		static CostumeItem futabatchiHat;
		static CostumeItem gozarutchiHula;
		static CostumeItem gozarutchiChef;
		static CostumeItem gozarutchiKnight;
		static CostumeItem haretchiCheerleader;
		static CostumeItem haretchiSportsfan;
		static CostumeItem haretchiTiger;
		static CostumeItem hinatchiBee;
		static CostumeItem hinatchiDiadem;
		static CostumeItem hinatchiDappersuit;
		static CostumeItem hoshitchiMagician;
		static CostumeItem hoshitchiRainbow;
		static CostumeItem hoshitchiStPatrick;
		static CostumeItem kuchipatchiAstronaut;
		static CostumeItem kuchipatchiGentleman;
		static CostumeItem kuchipatchiHippy;
		static CostumeItem kuromametchiDJ;
		static CostumeItem kuromametchiSporty;
		static CostumeItem kuromametchiPunk;
		static CostumeItem lovelitchiSkater;
		static CostumeItem lovelitchiReporter;
		static CostumeItem lovelitchiPrincess;
		static CostumeItem mametchiPirate;
		static CostumeItem mametchiDetective;
		static CostumeItem mametchiSuperhero;
		static CostumeItem meganetchiHat;
		static CostumeItem meganetchiPinkGlasses;
		static CostumeItem meganetchiBunny;
		static CostumeItem memetchiGardener;
		static CostumeItem memetchiFashionista;
		static CostumeItem memetchiSinger;
		static CostumeItem mimifuwatchiHat;
		static CostumeItem mokokotchiSunGlassses;
		static CostumeItem mokokotchiPeruvian;
		static CostumeItem mokokotchiFrench;
		static CostumeItem nikatchiParty;
		static CostumeItem nikatchiCowboy;
		static CostumeItem nikatchiFairy;
		static CostumeItem none;
		static CostumeItem omututchiHat;
		static CostumeItem sebiretchiPilot;
		static CostumeItem sebiretchiWitch;
		static CostumeItem sebiretchiSailor;
		static CostumeItem sebiretchiTiger;
		static CostumeItem soyofuwatchiSchooluniform;
		static CostumeItem soyofuwatchiHinsengumi;
		static CostumeItem soyofuwatchiGeisha;
		static CostumeItem mizutamatchiWizard;
		static CostumeItem mizutamatchiClown;
		static CostumeItem mizutamatchiPlumber;
		static CostumeItem puchitchiSunflower;
		static CostumeItem puchitchiKaratekid;
		static CostumeItem puchitchiDiver;
		static CostumeItem neliatchiYogaInstructor;
		static CostumeItem neliatchiFortuneTeller;
		static CostumeItem neliatchiCook;
		static CostumeItem kikitchiLifeguard;
		static CostumeItem kikitchiCarpenter;
		static CostumeItem kikitchiPoliceman;
		static CostumeItem ebatchiVampire;
		static CostumeItem ebatchiLuckyCat;
		static CostumeItem ebatchiPharao;

		/// <summary>
		/// The snapshot uses the first target's prefab with the default camera location, the
		/// default snapshot lighting and medium size. It is created once and reused on later reads.
		/// </summary>
		public override ILoadableTexture GUITexture
		{
			get
			{
				if (guiTexture == null)
				{
					guiTexture = new SnapshotTexture(targetDatas[0].Prefab, Snapshots.Camera.SnapshotCameraLocationID.Default, LightingConfiguration.DefaultSnapshot, SnapshotSize.Medium, true);
				}

				return guiTexture;
			}
		}

		public override bool IsDisabled
		{
			// Inactive store item: the costume is hidden unless already owned. For example, an
			// inactive, owned store item makes the costume enabled even if isDisabled is true.
			// With an active or absent store item, only isDisabled counts.
			get
			{
				if (fromStoreItem != null && fromStoreItem.IsActive == false)
					return fromStoreItem.IsOwned == false;

				return isDisabled;
			}
		}

		/// <summary>
		/// Null both when no store item is assigned and when the assigned one does not implement
		/// ICostumeFromStoreItem.
		/// </summary>
		public ICostumeFromStoreItem CostumeFromItemStore
		{
			get { return fromStoreItem as ICostumeFromStoreItem; }
		}

		CostumeRecord CostumeRecord
		{
			// While HasDownloadedSheets is true the cache is bypassed, so values from downloaded
			// sheets replace the built-in ones. Otherwise the first lookup is kept.
			get
			{
				if (costumeRecord == null || SheetDownloader.HasDownloadedSheets)
					costumeRecord = Sheets.CostumesSheet.Instance[this];

				return costumeRecord;
			}
		}

		public IList<TamagotchiID> TargetTamagotchis
		{
			get
			{
				// Outside play mode the array is rebuilt on each read so inspector edits to
				// targetDatas show up at once. In play mode it is built once and the same array is
				// returned afterwards.
				if (targetTamagotchis == null || !UnityEngine.Application.isPlaying)
				{
					targetTamagotchis = new TamagotchiID[targetDatas.Length];
					for (int i = 0; i < targetDatas.Length; i++)
						targetTamagotchis[i] = targetDatas[i].Tamagotchi;
				}

				return targetTamagotchis;
			}
		}

		public PhotoAlbumPageRecord UnlockedByPhotoAlbumPage
		{
			// Searches the photo album sheet for a page that unlocks this costume. Only a found
			// page is cached.
			get
			{
				if (unlockedByPhotoAlbumPage == null)
					unlockedByPhotoAlbumPage = PhotoAlbumPagesSheet.Instance.FindAlbumPageUnlockingCostume(this);

				return unlockedByPhotoAlbumPage;
			}
		}

		/// <summary>
		/// Routes the base Item's record lookups, such as cost, to this costume's sheet row.
		/// </summary>
		protected override IItemRecord ItemRecord
		{
			get { return CostumeRecord; }
		}

		public override bool IsLocked
		{
			// The checks run in a fixed order and the first match decides. Development unlock-all
			// wins, then locked if no target is unlocked, then unlocked if purchased, then locked
			// if tied to a store item, and otherwise locked only while an unlocking album page is
			// incomplete. For example, with an unlocked target, no purchase, no store item and no
			// album page, the result is false.
			get
			{
				if (DevelopmentSettings.UnlockAllItems)
					return false;

				// An empty target list leaves this false, so a costume with no targets always
				// reads as locked unless unlock-all is on.
				bool isAnyTamagotchiUnlocked = false;
				for (int i = 0; i < TargetTamagotchis.Count; i++)
				{
					if (TargetTamagotchis[i].IsLocked == false)
					{
						isAnyTamagotchiUnlocked = true;
						break;
					}
				}

				if (!isAnyTamagotchiUnlocked)
					return true;

				if (PlayerData.Instance.IsPurchaseUnlocked(this))
					return false;

				if (fromStoreItem != null)
					return true;

				// The property call fills the unlockedByPhotoAlbumPage field first, so the
				// right-hand side reads the page that was just found.
				return UnlockedByPhotoAlbumPage != null && unlockedByPhotoAlbumPage.IsComplete == false;
			}
		}

		/// <summary>
		/// The skip price is always in diamonds, with the amount taken from the sheet row's
		/// SkipRequirementCost.
		/// </summary>
		public Price SkipRequirementCost
		{
			get { return Price.Currency(CurrencyID.Diamonds, CostumeRecord.SkipRequirementCost); }
		}

		/// <summary>
		/// Linear scan using ID equality. An empty targetDatas array always yields false.
		/// </summary>
		public bool FitsTamagotchi(TamagotchiID tamagotchiID)
		{
			for (int i = 0; i < targetDatas.Length; i++)
			{
				if (tamagotchiID == targetDatas[i].Tamagotchi)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the first matching entry's prefab, so with duplicate IDs the later entries are
		/// never used. Returns null when the ID is not a target.
		/// </summary>
		public GameObject GetPrefab(TamagotchiID tamagotchiID)
		{
			for (int i = 0; i < targetDatas.Length; i++)
			{
				if (tamagotchiID == targetDatas[i].Tamagotchi)
					return targetDatas[i].Prefab;
			}

			return null;
		}

		/// <summary>
		/// Inserts the item's DisplayName into the localized outfit name pattern.
		/// </summary>
		public string OutfitDisplayName
		{
			get { return LocalizationKeys.CostumeItemOutfitName.FormatLocalized(DisplayName); }
		}

		/// <summary>
		/// Only the bedroom and toilet windows have override flags. Every other window ID returns
		/// false.
		/// </summary>
		public bool GetOverrideForWindow(WindowID windowID)
		{
			if (windowID == WindowID.RoomWindowIDs.BedRoom)
				return windowOverrides.OverrideCostumeInBedroom;
			else if (windowID == WindowID.Toilet)
				return windowOverrides.OverrideCostumeOnToilet;

			return false;
		}

		/// <summary>
		/// Editor validation hook. The base checks always run, while the costume-specific checks
		/// need targetDatas to exist.
		/// </summary>
		public override void OnValidate()
		{
			base.OnValidate();

			if (targetDatas == null)
				return;

			LogDoubles();
			VerifyAssignedStoreItem();
		}

		/// <summary>
		/// Compares each entry with every later entry, so each duplicated pair logs one error. For
		/// example, three entries with the same ID log three errors: 0–1, 0–2 and 1–2.
		/// </summary>
		void LogDoubles()
		{
			for (int i = 0; i < targetDatas.Length; i++)
			{
				TargetData targetData0 = targetDatas[i];
				if (targetData0 == null)
					continue;

				// Entries without an ID are skipped as the left side of a pair. A null ID on the
				// right side never equals a non-null left ID.
				if (targetData0.Tamagotchi == null)
					continue;

				for (int j = i + 1; j < targetDatas.Length; j++)
				{
					TargetData targetData1 = targetDatas[j];
					if (targetData1 == null)
						continue;

					if (targetData0.Tamagotchi == targetData1.Tamagotchi)
						UnityEngine.Debug.LogErrorFormat(this, "{0} registered twice for the same costume", targetData0.Tamagotchi.Name);
				}
			}
		}

		/// <summary>
		/// Checks that the optional store item both implements ICostumeFromStoreItem and references
		/// this costume back. It logs an error on the first problem found.
		/// </summary>
		void VerifyAssignedStoreItem()
		{
			if (fromStoreItem == null)
				return;

			ICostumeFromStoreItem iCostumeStore = fromStoreItem as ICostumeFromStoreItem;
			if (iCostumeStore == null)
			{
				UnityEngine.Debug.LogErrorFormat(this, "Assigned member 'fromStoreItem' on CostumeItem '{0}' does not implement interface '{1}'", Name, typeof(ICostumeFromStoreItem).Name);
				return;
			}

			// A reference comparison: the store item must point at this exact costume asset, not
			// merely one with the same name.
			if (iCostumeStore.CostumeItem != this)
				UnityEngine.Debug.LogErrorFormat(this, "Assigned member 'fromStoreItem' on CostumeItem '{0}' does not point to this costume", Name);
		}

		/// <summary>
		/// Disabled costumes are not shown in the store, so their missing localization keys are not
		/// reported.
		/// </summary>
		protected override void ValidateLocalizationKey()
		{
			if (!isDisabled)
				base.ValidateLocalizationKey();
		}

		public override bool HasAlert
		{
			// An alert is possible only for costumes unlocked by an album page that cost nothing
			// and are not flagged disabled, and then the base alert logic decides. Any cost other
			// than 0 suppresses the alert.
			get
			{
				if (UnlockedByPhotoAlbumPage == null)
					return false;

				if (CostumeRecord.Cost != 0)
					return false;

				return !isDisabled && base.HasAlert;
			}
		}

		public static CostumeItems Values
		{
			// Looks up the costume collection by its registry key on first use. A null result is
			// retried on the next read, and a non-CostumeItems result makes the explicit cast
			// throw.
			get
			{
				if (values == null)
					values = (CostumeItems)EnumRegistry.GetEnum("1ceeb10a036305f43ba644590fd6811f");

				return values;
			}
		}

		public static CostumeItem BathingSuit
		{
			// Every named accessor follows this pattern: it returns null while Values is null,
			// resolves its item by key once, and caches it. A null item is looked up again on each
			// read, and a wrong type makes the cast throw.
			get
			{
				if (bathingSuit == null && Values != null) bathingSuit = (CostumeItem)Values.GetEnumItem("27744a9f70e150143a49cef9863c4af5");
				return bathingSuit;
			}
		}

		public static CostumeItem ChamametchiBunny
		{
			get
			{
				if (chamametchiBunny == null && Values != null) chamametchiBunny = (CostumeItem)Values.GetEnumItem("b5b2f922f326f2b4e9fcb26062f233e0");
				return chamametchiBunny;
			}
		}

		public static CostumeItem ChamametchiExplorer
		{
			get
			{
				if (chamametchiExplorer == null && Values != null) chamametchiExplorer = (CostumeItem)Values.GetEnumItem("bf6acb0aac31df145b194f2377431cff");
				return chamametchiExplorer;
			}
		}

		public static CostumeItem ChamametchiFighter
		{
			get
			{
				if (chamametchiFighter == null && Values != null) chamametchiFighter = (CostumeItem)Values.GetEnumItem("9d34fb28d26377d459ac4db32c863be2");
				return chamametchiFighter;
			}
		}

		public static CostumeItem EriitchiEnglishMan
		{
			get
			{
				if (eriitchiEnglishMan == null && Values != null) eriitchiEnglishMan = (CostumeItem)Values.GetEnumItem("557a98d0c0924b24582aac40b1309586");
				return eriitchiEnglishMan;
			}
		}

		public static CostumeItem EriitchiPineapple
		{
			get
			{
				if (eriitchiPineapple == null && Values != null) eriitchiPineapple = (CostumeItem)Values.GetEnumItem("ed3e3b28594a7af40b5d8b70db1955d8");
				return eriitchiPineapple;
			}
		}

		public static CostumeItem EriitchiViking
		{
			get
			{
				if (eriitchiViking == null && Values != null) eriitchiViking = (CostumeItem)Values.GetEnumItem("854b4e7cff47d9347ab7439a1d5600a5");
				return eriitchiViking;
			}
		}

		public static CostumeItem FutabatchiHat
		{
			get
			{
				if (futabatchiHat == null && Values != null) futabatchiHat = (CostumeItem)Values.GetEnumItem("c78d7cf9ea8db774598614349db7dca7");
				return futabatchiHat;
			}
		}

		public static CostumeItem GozarutchiHula
		{
			get
			{
				if (gozarutchiHula == null && Values != null) gozarutchiHula = (CostumeItem)Values.GetEnumItem("2b84424eccdd34d48b4abf2436e9c308");
				return gozarutchiHula;
			}
		}

		public static CostumeItem GozarutchiChef
		{
			get
			{
				if (gozarutchiChef == null && Values != null) gozarutchiChef = (CostumeItem)Values.GetEnumItem("f70dc2427aba998478f290364478c2d9");
				return gozarutchiChef;
			}
		}

		public static CostumeItem GozarutchiKnight
		{
			get
			{
				if (gozarutchiKnight == null && Values != null) gozarutchiKnight = (CostumeItem)Values.GetEnumItem("79000bb00013efe4ea22cd063e3f2c1f");
				return gozarutchiKnight;
			}
		}

		public static CostumeItem HaretchiCheerleader
		{
			get
			{
				if (haretchiCheerleader == null && Values != null) haretchiCheerleader = (CostumeItem)Values.GetEnumItem("b109a4c893b03284fbf4dc919f039436");
				return haretchiCheerleader;
			}
		}

		public static CostumeItem HaretchiSportsfan
		{
			get
			{
				if (haretchiSportsfan == null && Values != null) haretchiSportsfan = (CostumeItem)Values.GetEnumItem("c6dfdda233c68ef4c84e58ab8fad2bc3");
				return haretchiSportsfan;
			}
		}

		public static CostumeItem HaretchiTiger
		{
			get
			{
				if (haretchiTiger == null && Values != null) haretchiTiger = (CostumeItem)Values.GetEnumItem("341df6a2aaf463d48904eac321eae5dd");
				return haretchiTiger;
			}
		}

		public static CostumeItem HinatchiBee
		{
			get
			{
				if (hinatchiBee == null && Values != null) hinatchiBee = (CostumeItem)Values.GetEnumItem("1568070f2e70d4d4b9c2ed5b03f64175");
				return hinatchiBee;
			}
		}

		public static CostumeItem HinatchiDiadem
		{
			get
			{
				if (hinatchiDiadem == null && Values != null) hinatchiDiadem = (CostumeItem)Values.GetEnumItem("2cf7556c69e716b4f80b3c07375bb794");
				return hinatchiDiadem;
			}
		}

		public static CostumeItem HinatchiDappersuit
		{
			get
			{
				if (hinatchiDappersuit == null && Values != null) hinatchiDappersuit = (CostumeItem)Values.GetEnumItem("43bb19287e4224440bc2f2ffc4449b2c");
				return hinatchiDappersuit;
			}
		}

		public static CostumeItem HoshitchiMagician
		{
			get
			{
				if (hoshitchiMagician == null && Values != null) hoshitchiMagician = (CostumeItem)Values.GetEnumItem("7132d6678202b754eb6be85c2dcd52e3");
				return hoshitchiMagician;
			}
		}

		public static CostumeItem HoshitchiRainbow
		{
			get
			{
				if (hoshitchiRainbow == null && Values != null) hoshitchiRainbow = (CostumeItem)Values.GetEnumItem("ae187aff17338a744b166d8ebbe333d5");
				return hoshitchiRainbow;
			}
		}

		public static CostumeItem HoshitchiStPatrick
		{
			get
			{
				if (hoshitchiStPatrick == null && Values != null) hoshitchiStPatrick = (CostumeItem)Values.GetEnumItem("fc52f081bc9f7fe41aec60efc79e367c");
				return hoshitchiStPatrick;
			}
		}

		public static CostumeItem KuchipatchiAstronaut
		{
			get
			{
				if (kuchipatchiAstronaut == null && Values != null) kuchipatchiAstronaut = (CostumeItem)Values.GetEnumItem("ea38c11d4e17ba943a3d0bc8dd4c8afe");
				return kuchipatchiAstronaut;
			}
		}

		public static CostumeItem KuchipatchiGentleman
		{
			get
			{
				if (kuchipatchiGentleman == null && Values != null) kuchipatchiGentleman = (CostumeItem)Values.GetEnumItem("51121e2254edc8649a346688cba7945d");
				return kuchipatchiGentleman;
			}
		}

		public static CostumeItem KuchipatchiHippy
		{
			get
			{
				if (kuchipatchiHippy == null && Values != null) kuchipatchiHippy = (CostumeItem)Values.GetEnumItem("46abcedffd982a846866e1e7004a3d18");
				return kuchipatchiHippy;
			}
		}

		public static CostumeItem KuromametchiDJ
		{
			get
			{
				if (kuromametchiDJ == null && Values != null) kuromametchiDJ = (CostumeItem)Values.GetEnumItem("f77b03924be8a554893deb260e9e51fd");
				return kuromametchiDJ;
			}
		}

		public static CostumeItem KuromametchiSporty
		{
			get
			{
				if (kuromametchiSporty == null && Values != null) kuromametchiSporty = (CostumeItem)Values.GetEnumItem("9cef8d728f408584a986073537cfa886");
				return kuromametchiSporty;
			}
		}

		public static CostumeItem KuromametchiPunk
		{
			get
			{
				if (kuromametchiPunk == null && Values != null) kuromametchiPunk = (CostumeItem)Values.GetEnumItem("da0ae0e2ff3f107478e3ced5ade0010a");
				return kuromametchiPunk;
			}
		}

		public static CostumeItem LovelitchiSkater
		{
			get
			{
				if (lovelitchiSkater == null && Values != null) lovelitchiSkater = (CostumeItem)Values.GetEnumItem("810a0948aa011ce49881129c284b9030");
				return lovelitchiSkater;
			}
		}

		public static CostumeItem LovelitchiReporter
		{
			get
			{
				if (lovelitchiReporter == null && Values != null) lovelitchiReporter = (CostumeItem)Values.GetEnumItem("acbf35888ecc3524483bcdc52ddac7df");
				return lovelitchiReporter;
			}
		}

		public static CostumeItem LovelitchiPrincess
		{
			get
			{
				if (lovelitchiPrincess == null && Values != null) lovelitchiPrincess = (CostumeItem)Values.GetEnumItem("3f24b8ad2841bba4785ab55fc303a675");
				return lovelitchiPrincess;
			}
		}

		public static CostumeItem MametchiPirate
		{
			get
			{
				if (mametchiPirate == null && Values != null) mametchiPirate = (CostumeItem)Values.GetEnumItem("c73669e290479144db8fae7dd186933f");
				return mametchiPirate;
			}
		}

		public static CostumeItem MametchiDetective
		{
			get
			{
				if (mametchiDetective == null && Values != null) mametchiDetective = (CostumeItem)Values.GetEnumItem("7c52e99624217c54d9c9abac24c18e3e");
				return mametchiDetective;
			}
		}

		public static CostumeItem MametchiSuperhero
		{
			get
			{
				if (mametchiSuperhero == null && Values != null) mametchiSuperhero = (CostumeItem)Values.GetEnumItem("f54fa5453d28ca84789d48559e0132eb");
				return mametchiSuperhero;
			}
		}

		public static CostumeItem MeganetchiHat
		{
			get
			{
				if (meganetchiHat == null && Values != null) meganetchiHat = (CostumeItem)Values.GetEnumItem("25bfc0ea9adf1db4fa03e971059ad81f");
				return meganetchiHat;
			}
		}

		public static CostumeItem MeganetchiPinkGlasses
		{
			get
			{
				if (meganetchiPinkGlasses == null && Values != null) meganetchiPinkGlasses = (CostumeItem)Values.GetEnumItem("c3df42476d92f124d9db360009ad340a");
				return meganetchiPinkGlasses;
			}
		}

		public static CostumeItem MeganetchiBunny
		{
			get
			{
				if (meganetchiBunny == null && Values != null) meganetchiBunny = (CostumeItem)Values.GetEnumItem("f4e521bb78a1b4e44b4a4f35db9330bc");
				return meganetchiBunny;
			}
		}

		public static CostumeItem MemetchiGardener
		{
			get
			{
				if (memetchiGardener == null && Values != null) memetchiGardener = (CostumeItem)Values.GetEnumItem("d41b5b4e650a9c54da2da754846eaaef");
				return memetchiGardener;
			}
		}

		public static CostumeItem MemetchiFashionista
		{
			get
			{
				if (memetchiFashionista == null && Values != null) memetchiFashionista = (CostumeItem)Values.GetEnumItem("38ae3ff3630a4c344ae7d30c5f7108f3");
				return memetchiFashionista;
			}
		}

		public static CostumeItem MemetchiSinger
		{
			get
			{
				if (memetchiSinger == null && Values != null) memetchiSinger = (CostumeItem)Values.GetEnumItem("455a23ce59043c746ab1079b37ec912e");
				return memetchiSinger;
			}
		}

		public static CostumeItem MimifuwatchiHat
		{
			get
			{
				if (mimifuwatchiHat == null && Values != null) mimifuwatchiHat = (CostumeItem)Values.GetEnumItem("a8f3e460e64db4642a4b9b6227fa00bf");
				return mimifuwatchiHat;
			}
		}

		public static CostumeItem MokokotchiSunGlassses
		{
			get
			{
				if (mokokotchiSunGlassses == null && Values != null) mokokotchiSunGlassses = (CostumeItem)Values.GetEnumItem("ae067799bc8050241bd3aea8eb2d0750");
				return mokokotchiSunGlassses;
			}
		}

		public static CostumeItem MokokotchiPeruvian
		{
			get
			{
				if (mokokotchiPeruvian == null && Values != null) mokokotchiPeruvian = (CostumeItem)Values.GetEnumItem("962eaceaf1bf25b4ea875b5e7cd6f41e");
				return mokokotchiPeruvian;
			}
		}

		public static CostumeItem MokokotchiFrench
		{
			get
			{
				if (mokokotchiFrench == null && Values != null) mokokotchiFrench = (CostumeItem)Values.GetEnumItem("e38909451157d6d46bac853221b7cca7");
				return mokokotchiFrench;
			}
		}

		public static CostumeItem NikatchiParty
		{
			get
			{
				if (nikatchiParty == null && Values != null) nikatchiParty = (CostumeItem)Values.GetEnumItem("5404868a783869a42bacabebb6ef8be4");
				return nikatchiParty;
			}
		}

		public static CostumeItem NikatchiCowboy
		{
			get
			{
				if (nikatchiCowboy == null && Values != null) nikatchiCowboy = (CostumeItem)Values.GetEnumItem("1374d27d578d9d6438c15edf88ed607e");
				return nikatchiCowboy;
			}
		}

		public static CostumeItem NikatchiFairy
		{
			get
			{
				if (nikatchiFairy == null && Values != null) nikatchiFairy = (CostumeItem)Values.GetEnumItem("50438f605e25c1047a35762d3703eb67");
				return nikatchiFairy;
			}
		}

		/// <summary>
		/// Resolved from the registry like the other named costumes, so it is a real CostumeItem
		/// instance rather than a null reference.
		/// </summary>
		public static CostumeItem None
		{
			get
			{
				if (none == null && Values != null) none = (CostumeItem)Values.GetEnumItem("4ab77df570e8ebd4db80f5b88b531509");
				return none;
			}
		}

		public static CostumeItem OmututchiHat
		{
			get
			{
				if (omututchiHat == null && Values != null) omututchiHat = (CostumeItem)Values.GetEnumItem("c187e179e6f70de4c8f3f42c5be9f4a7");
				return omututchiHat;
			}
		}

		public static CostumeItem SebiretchiPilot
		{
			get
			{
				if (sebiretchiPilot == null && Values != null) sebiretchiPilot = (CostumeItem)Values.GetEnumItem("cd068dca033bdcf4396992811f2efccf");
				return sebiretchiPilot;
			}
		}

		public static CostumeItem SebiretchiWitch
		{
			get
			{
				if (sebiretchiWitch == null && Values != null) sebiretchiWitch = (CostumeItem)Values.GetEnumItem("4d8e67c0454f831469e920833fc92c29");
				return sebiretchiWitch;
			}
		}

		public static CostumeItem SebiretchiSailor
		{
			get
			{
				if (sebiretchiSailor == null && Values != null) sebiretchiSailor = (CostumeItem)Values.GetEnumItem("b2b11b5df64651844ab93ed14f4fae6d");
				return sebiretchiSailor;
			}
		}

		public static CostumeItem SebiretchiTiger
		{
			get
			{
				if (sebiretchiTiger == null && Values != null) sebiretchiTiger = (CostumeItem)Values.GetEnumItem("5acb153bfeda23d42aa1306fab02c622");
				return sebiretchiTiger;
			}
		}

		public static CostumeItem SoyofuwatchiSchooluniform
		{
			get
			{
				if (soyofuwatchiSchooluniform == null && Values != null) soyofuwatchiSchooluniform = (CostumeItem)Values.GetEnumItem("c0a4b3d88f1336b438bd6ac95fa0da62");
				return soyofuwatchiSchooluniform;
			}
		}

		public static CostumeItem SoyofuwatchiHinsengumi
		{
			get
			{
				if (soyofuwatchiHinsengumi == null && Values != null) soyofuwatchiHinsengumi = (CostumeItem)Values.GetEnumItem("d752199f05535704ca6f5fba6322e9da");
				return soyofuwatchiHinsengumi;
			}
		}

		public static CostumeItem SoyofuwatchiGeisha
		{
			get
			{
				if (soyofuwatchiGeisha == null && Values != null) soyofuwatchiGeisha = (CostumeItem)Values.GetEnumItem("672616a590b3a1241840754877be0cf8");
				return soyofuwatchiGeisha;
			}
		}

		public static CostumeItem MizutamatchiWizard
		{
			get
			{
				if (mizutamatchiWizard == null && Values != null) mizutamatchiWizard = (CostumeItem)Values.GetEnumItem("86fede0ff12eb3d41a8c3b0f872f440e");
				return mizutamatchiWizard;
			}
		}

		public static CostumeItem MizutamatchiClown
		{
			get
			{
				if (mizutamatchiClown == null && Values != null) mizutamatchiClown = (CostumeItem)Values.GetEnumItem("d9df8e76fc44fb649ad122894482f856");
				return mizutamatchiClown;
			}
		}

		public static CostumeItem MizutamatchiPlumber
		{
			get
			{
				if (mizutamatchiPlumber == null && Values != null) mizutamatchiPlumber = (CostumeItem)Values.GetEnumItem("fed41b77f21b1a34cae0f5b34608ed47");
				return mizutamatchiPlumber;
			}
		}

		public static CostumeItem PuchitchiSunflower
		{
			get
			{
				if (puchitchiSunflower == null && Values != null) puchitchiSunflower = (CostumeItem)Values.GetEnumItem("3df650fe68d2b544a8d221ce39cf5688");
				return puchitchiSunflower;
			}
		}

		public static CostumeItem PuchitchiKaratekid
		{
			get
			{
				if (puchitchiKaratekid == null && Values != null) puchitchiKaratekid = (CostumeItem)Values.GetEnumItem("fe79da7ef359d754cae34e2e09db0c60");
				return puchitchiKaratekid;
			}
		}

		public static CostumeItem PuchitchiDiver
		{
			get
			{
				if (puchitchiDiver == null && Values != null) puchitchiDiver = (CostumeItem)Values.GetEnumItem("74302e745056a9149a932e78154a1c6e");
				return puchitchiDiver;
			}
		}

		public static CostumeItem NeliatchiYogaInstructor
		{
			get
			{
				if (neliatchiYogaInstructor == null && Values != null) neliatchiYogaInstructor = (CostumeItem)Values.GetEnumItem("775138433cedd0640aa217005de9ffa7");
				return neliatchiYogaInstructor;
			}
		}

		public static CostumeItem NeliatchiFortuneTeller
		{
			get
			{
				if (neliatchiFortuneTeller == null && Values != null) neliatchiFortuneTeller = (CostumeItem)Values.GetEnumItem("d91a0ec212832aa409901bf5f92dc42e");
				return neliatchiFortuneTeller;
			}
		}

		public static CostumeItem NeliatchiCook
		{
			get
			{
				if (neliatchiCook == null && Values != null) neliatchiCook = (CostumeItem)Values.GetEnumItem("707215c7ee6d32244bdbd0381eb27a6e");
				return neliatchiCook;
			}
		}

		public static CostumeItem KikitchiLifeguard
		{
			get
			{
				if (kikitchiLifeguard == null && Values != null) kikitchiLifeguard = (CostumeItem)Values.GetEnumItem("e09dca6275f609043b3284436dfc150e");
				return kikitchiLifeguard;
			}
		}

		public static CostumeItem KikitchiCarpenter
		{
			get
			{
				if (kikitchiCarpenter == null && Values != null) kikitchiCarpenter = (CostumeItem)Values.GetEnumItem("f430805fc14a75848a38a6775608a3fa");
				return kikitchiCarpenter;
			}
		}

		public static CostumeItem KikitchiPoliceman
		{
			get
			{
				if (kikitchiPoliceman == null && Values != null) kikitchiPoliceman = (CostumeItem)Values.GetEnumItem("7934fd8a397737340bb10617b28dc568");
				return kikitchiPoliceman;
			}
		}

		public static CostumeItem EbatchiVampire
		{
			get
			{
				if (ebatchiVampire == null && Values != null) ebatchiVampire = (CostumeItem)Values.GetEnumItem("de362d66c77e7b449a8d78dbe7d98959");
				return ebatchiVampire;
			}
		}

		public static CostumeItem EbatchiLuckyCat
		{
			get
			{
				if (ebatchiLuckyCat == null && Values != null) ebatchiLuckyCat = (CostumeItem)Values.GetEnumItem("769c3d8a18ecbb8468192effc82935e9");
				return ebatchiLuckyCat;
			}
		}

		/// <summary>
		/// The last of the named accessors, following the same lazy lookup and caching pattern as
		/// the rest.
		/// </summary>
		public static CostumeItem EbatchiPharao
		{
			get
			{
				if (ebatchiPharao == null && Values != null) ebatchiPharao = (CostumeItem)Values.GetEnumItem("9b2d19f7c413fbd4492c8edb1a9d4356");
				return ebatchiPharao;
			}
		}

		/// <summary>
		/// A serialized pair of target ID and prefab, editable in the inspector. Code only reads it
		/// through the getters.
		/// </summary>
		[Serializable]
		class TargetData
		{
			[SerializeField] TamagotchiID tamagotchi;
			[SerializeField] GameObject prefab;

			public TamagotchiID Tamagotchi
			{
				get { return tamagotchi; }
			}

			public GameObject Prefab
			{
				get { return prefab; }
			}
		}

		/// <summary>
		/// Serialized per-costume flags for windows that can override the costume. Code only reads
		/// them through GetOverrideForWindow.
		/// </summary>
		[Serializable]
		class WindowOverrides
		{
			[SerializeField] bool overrideCostumeInBedroom;
			[SerializeField] bool overrideCostumeOnToilet;

			public bool OverrideCostumeInBedroom
			{
				get { return overrideCostumeInBedroom; }
			}

			public bool OverrideCostumeOnToilet
			{
				get { return overrideCostumeOnToilet; }
			}
		}
	}
}
