#define MTF
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Services;
using Pelsara.Framework.Attributes;
using Pelsara.Localizations;
using Pelsara.MTF.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;
using Pelsara.MTF.Player;
using Pelsara.MTF.Unlocking;
using Pelsara.MTF.General;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Snapshots;
using Pelsara.MTF.Visuals.Lighting;
using Pelsara.MTF.Snapshots.Camera;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Memories;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.Items.Town;

namespace Pelsara.MTF.Gameplay
{
	[DependsOn(typeof(PlayerData))]
	public class TamagotchiID : UnlockableEnumItem, IComparable<TamagotchiID>
	{
		/// <summary>The tamagotchi that the player gets upon instantiating PlayerData</summary>
		public static TamagotchiID InitialTamagotchi { get { return TamagotchiID.Mametchi; } }
		/// <summary>The tamagotchi that the game starts off with after giving the player the InitialTamagotchi</summary>
		public static TamagotchiID StarterTamagotchi { get { return TamagotchiID.Egg; } }
		public Price HintPrice { get { return hintPrice; } }

		[SerializeField]
		private int bathingFoamCount = 50;
		public int BathingFoamCount { get { return bathingFoamCount; } }
		public bool IsSecret { get { return isSecret; } }
		public override bool IsDisabled { get { return this.IsLocked && isDisabled; } }
		public bool CanShowHint { get { return !isSecret && EvolutionPhaseID != EvolutionPhaseID.Baby; } }

		[SerializeField, LocalizationKey]
		private string displayNameKey;
		[SerializeField, LocalizationKey]
		private string biographyDescriptionKey;
		[SerializeField, LocalizationKey]
		private string evolutionHintKey;
		[SerializeField]
		private Price hintPrice;
		[SerializeField]
		private bool isSecret;
		[SerializeField, HideIf("isSecret", false)]
		private TownItem onlyGainEvolutionPointsWhenItemPlaced;
		[SerializeField]
		private bool isDisabled;

		[NonSerialized]
		private TamagotchiRecord record;
		[NonSerialized]
		private SnapshotTexture fullbodyTexture;

		[SerializeField]
		private UnityEngine.Texture avatarOldSchool;
		private PreloadedTexture avatarOldSchoolTexture;

		[SerializeField]
		private UnityEngine.Texture secretAvatarOldSchool;
		private PreloadedTexture secretAvatarOldSchoolTexture;

		[SerializeField]
		private UnityEngine.Texture avatar3D;
		private ILoadableTexture avatar3DTexture;

		[SerializeField]
		private UnityEngine.Sprite avatar;
		private PreloadedTexture avatarTexture;

		[SerializeField]
		private Sprite roundButtonIcon;

		private static TamagotchiIDs values;
		public static TamagotchiIDs Values
		{
			get
			{
				if(values == null) values = (TamagotchiIDs)EnumRegistry.GetEnum("064a478a85ea2dc44b29eef852f3ac87");
				return values;
			}
		}

		private TamagotchiRecord Record
		{
			get
			{
				//If a record is null or the record was downloaded, re-fetch it.
				if(record == null || SheetDownloader.HasDownloadedSheets) record = TamagotchiSheet.Instance[this];
				return record; 
			}
		}

		public ILoadableTexture FullbodyTexture
		{ 
			get
			{ 
				if (fullbodyTexture == null)
				{
					fullbodyTexture = new SnapshotTexture(CostumeItem.None.GetPrefab(this), SnapshotCameraLocationID.Default, LightingConfiguration.DefaultSnapshot, SnapshotSize.Medium, true);
				}
				return fullbodyTexture;
			}
		}

		public ILoadableTexture AvatarOldSchoolTexture
		{
			get
			{
				if (isSecret && secretAvatarOldSchool != null && this.IsLocked)
				{
					if (secretAvatarOldSchoolTexture == null)
					{
						secretAvatarOldSchoolTexture = new PreloadedTexture(secretAvatarOldSchool);
					}
					return secretAvatarOldSchoolTexture;
				}
				if (avatarOldSchoolTexture == null)
				{
					avatarOldSchoolTexture = new PreloadedTexture(avatarOldSchool);
				}
				return avatarOldSchoolTexture;
			}
		}

		public ILoadableTexture Avatar3DTexture
		{
			get
			{
				if (avatar3DTexture == null)
				{
					avatar3DTexture = new PreloadedTexture(avatar3D);
				}
				return avatar3DTexture;
			}
		}

		public ILoadableTexture AvatarTexture
		{
			get
			{
				if (avatarTexture == null)
				{
					avatarTexture = new PreloadedTexture(avatar);
				}
				return avatarTexture;
			}
		}

		public UnityEngine.Sprite RoundButtonIcon { get { return roundButtonIcon; } }		

		public override ILoadableTexture GUITexture
		{
			get
			{
				return Avatar3DTexture;
			}
		}

#if MTF
		public override bool IsLocked
		{
			get
			{
				return !Services.References.PlayerData.IsReady || Singleton<PlayerData>.Instance.IsLocked(this);
			}
		}

		public bool IsHoldingGift
		{
			get { return this == Services.GiftsService.GiftingTamagotchiID; }
		}

		public bool IsInMemorableMoment
		{
			get
			{
				return TamaTownMemorableMoment != null;
			}
		}

		public TamaTownMemorableMoment TamaTownMemorableMoment
		{
			get { return Services.TamatownMemorableMomentService.GetCurrentMomentForTamagotchi(this); }
		}

		public string BiographyDescription { get { return Localization.Localize(biographyDescriptionKey); } }
		public string EvolutionHint { get { return Localization.Localize(evolutionHintKey); } }
		public override string DisplayName { get { return Localization.Localize(displayNameKey); } }
		public EvolutionPhaseID EvolutionPhaseID { get { return Record.EvolutionPhaseID; } }

		public bool CanGetEvolutionPoints
		{
			get
			{
				if (isDisabled)
				{
					return false;
				}
				if (!isSecret)
				{
					return true;
				}
				return onlyGainEvolutionPointsWhenItemPlaced == null || onlyGainEvolutionPointsWhenItemPlaced.IsPlaced;
			}
		}

		public FoodItem GetRandomLikedFoodFromCategory(FoodCategory foodCategory)
		{
			likedFoodItemsInCategory.Clear();

			int levelIndex = PlayerData.Instance.LevelIndex;
			int foodRequestLevelMinusRange = GeneralSheet.Eating.RequestFoodXLevelsAbove;

			for (int i = 0; i < Record.Likes.Length; i++)
			{
				var likedFoodItem = Record.Likes[i];
				if (likedFoodItem != null && likedFoodItem.FoodCategory == foodCategory)
				{
					if (likedFoodItem.UnlocksAtLevel - foodRequestLevelMinusRange <= levelIndex)
						likedFoodItemsInCategory.Add(likedFoodItem);
				}
			}

			if (likedFoodItemsInCategory.Count == 0) return FoodItem.GetRandomFoodFromCategory(foodCategory);
			return likedFoodItemsInCategory.Random();
		}

        FoodItem GetLikedFoodFromCategory(FoodCategory foodCategory)
		{
			for (int i = 0; i < Record.Likes.Length; i++)
			{
				var likedFoodItem = Record.Likes[i];
				if (likedFoodItem != null && likedFoodItem.FoodCategory == foodCategory) return likedFoodItem;
			}
			return null;
		}

		public bool LikesFoodCategory(FoodCategory foodCategory)
		{
			return GetLikedFoodFromCategory(foodCategory) != null;
		}

		public int GetEvolutionPointsFromCategory(FoodCategory foodCategory)
		{
			if (foodCategory == FoodCategory.Fruit) return Record.FruitEP;
			if (foodCategory == FoodCategory.Vegetables) return Record.VegetablesEP;
			if (foodCategory == FoodCategory.Meat) return Record.MeatEP;
			if (foodCategory == FoodCategory.Sweets) return Record.SweetsEP;
			if (foodCategory == FoodCategory.Seafood) return Record.SeafoodEP;
			if (foodCategory == FoodCategory.Snacks) return Record.SnacksEP;

			Debug.LogError("Unknown food category: " + foodCategory, this);
			return 0;
		}

		private static readonly List<FoodItem> likedFoodItemsInCategory = new List<FoodItem>();

		public override void OnValidate()
		{
			base.OnValidate();

			// Biography description
			biographyDescriptionKey = "Biography." + Name;
			ValidationUtility.ValidateLocalizationKey(biographyDescriptionKey, this, true);

			// Display Name
			displayNameKey = "Tamagotchi." + Name;
			ValidationUtility.ValidateLocalizationKey(displayNameKey, this, true);
		}

		public override bool HasAlert
		{
			get
			{
				return EvolutionPhaseID != EvolutionPhaseID.Egg && base.HasAlert;
			}
		}

		#region Static Instances
		private static TamagotchiID futabatchi;
		public static TamagotchiID Futabatchi
		{
			get
			{
				if (futabatchi == null && Values != null) futabatchi = (TamagotchiID)Values.GetEnumItem("9b45fe969a2993b498f1a46630877cbd");
				return futabatchi;
			}
		}

		private static TamagotchiID omututchi;
		public static TamagotchiID Omututchi
		{
			get
			{
				if (omututchi == null && Values != null) omututchi = (TamagotchiID)Values.GetEnumItem("3d10ab57112eb1d419eea7f3e0da4b44");
				return omututchi;
			}
		}

		private static TamagotchiID mimifuwatchi;
		public static TamagotchiID Mimifuwatchi
		{
			get
			{
				if (mimifuwatchi == null && Values != null) mimifuwatchi = (TamagotchiID)Values.GetEnumItem("779883d9b6a07f247ab043bff3de59e9");
				return mimifuwatchi;
			}
		}

		private static TamagotchiID hoshitchi;
		public static TamagotchiID Hoshitchi
		{
			get
			{
				if (hoshitchi == null && Values != null) hoshitchi = (TamagotchiID)Values.GetEnumItem("d9af79f69def859408ba1288376332e8");
				return hoshitchi;
			}
		}

		private static TamagotchiID meganetchi;
		public static TamagotchiID Meganetchi
		{
			get
			{
				if (meganetchi == null && Values != null) meganetchi = (TamagotchiID)Values.GetEnumItem("33d03ebb209fe1c4e9bf8daf25ab95ec");
				return meganetchi;
			}
		}

		private static TamagotchiID mizutamatchi;
		public static TamagotchiID Mizutamatchi
		{
			get
			{
				if (mizutamatchi == null && Values != null) mizutamatchi = (TamagotchiID)Values.GetEnumItem("5cf3ef4b1e0e0b14aa50fee5c2a6b136");
				return mizutamatchi;
			}
		}

		private static TamagotchiID puchitchi;
		public static TamagotchiID Puchitchi
		{
			get
			{
				if (puchitchi == null && Values != null) puchitchi = (TamagotchiID)Values.GetEnumItem("8ddfec0293574034bb39d45176f5fe2f");
				return puchitchi;
			}
		}

		private static TamagotchiID nikatchi;
		public static TamagotchiID Nikatchi
		{
			get
			{
				if (nikatchi == null && Values != null) nikatchi = (TamagotchiID)Values.GetEnumItem("9229acdbf25777245b27c1187951a4ca");
				return nikatchi;
			}
		}

		private static TamagotchiID hinatchi;
		public static TamagotchiID Hinatchi
		{
			get
			{
				if (hinatchi == null && Values != null) hinatchi = (TamagotchiID)Values.GetEnumItem("2ed8d041a178baf468f26d7df71fff26");
				return hinatchi;
			}
		}

		private static TamagotchiID soyofuwatchi;
		public static TamagotchiID Soyofuwatchi
		{
			get
			{
				if (soyofuwatchi == null && Values != null) soyofuwatchi = (TamagotchiID)Values.GetEnumItem("38becdd3cd9045c488d605d526c9f9e5");
				return soyofuwatchi;
			}
		}

		private static TamagotchiID mokokotchi;
		public static TamagotchiID Mokokotchi
		{
			get
			{
				if (mokokotchi == null && Values != null) mokokotchi = (TamagotchiID)Values.GetEnumItem("4d1af177e38befa429a5a289185dfc81");
				return mokokotchi;
			}
		}

		private static TamagotchiID eriitchi;
		public static TamagotchiID Eriitchi
		{
			get
			{
				if (eriitchi == null && Values != null) eriitchi = (TamagotchiID)Values.GetEnumItem("f0089087bb7f2f642bbcaa195d0c6eac");
				return eriitchi;
			}
		}

		private static TamagotchiID haretchi;
		public static TamagotchiID Haretchi
		{
			get
			{
				if (haretchi == null && Values != null) haretchi = (TamagotchiID)Values.GetEnumItem("6b69658242de64e499f5a8b63784a3e4");
				return haretchi;
			}
		}

		private static TamagotchiID mametchi;
		public static TamagotchiID Mametchi
		{
			get
			{
				if (mametchi == null && Values != null) mametchi = (TamagotchiID)Values.GetEnumItem("fb7f9d33ef026e043ab9b356706d8e3e");
				return mametchi;
			}
		}

		private static TamagotchiID kuchipatchi;
		public static TamagotchiID Kuchipatchi
		{
			get
			{
				if (kuchipatchi == null && Values != null) kuchipatchi = (TamagotchiID)Values.GetEnumItem("e7709005b56692f498051a1ad7a4546c");
				return kuchipatchi;
			}
		}

		private static TamagotchiID kuromametchi;
		public static TamagotchiID Kuromametchi
		{
			get
			{
				if (kuromametchi == null && Values != null) kuromametchi = (TamagotchiID)Values.GetEnumItem("662d2d74bba3c594ea2af27c2e360e01");
				return kuromametchi;
			}
		}

		private static TamagotchiID gozarutchi;
		public static TamagotchiID Gozarutchi
		{
			get
			{
				if (gozarutchi == null && Values != null) gozarutchi = (TamagotchiID)Values.GetEnumItem("a88067d1473f70b409ece676ef05f6e1");
				return gozarutchi;
			}
		}

		private static TamagotchiID lovelitchi;
		public static TamagotchiID Lovelitchi
		{
			get
			{
				if (lovelitchi == null && Values != null) lovelitchi = (TamagotchiID)Values.GetEnumItem("d69a914c65e620a418b2d8f699a1099e");
				return lovelitchi;
			}
		}

		private static TamagotchiID memetchi;
		public static TamagotchiID Memetchi
		{
			get
			{
				if (memetchi == null && Values != null) memetchi = (TamagotchiID)Values.GetEnumItem("255e96cb072033e4690caecae9f2804c");
				return memetchi;
			}
		}

		private static TamagotchiID chamametchi;
		public static TamagotchiID Chamametchi
		{
			get
			{
				if (chamametchi == null && Values != null) chamametchi = (TamagotchiID)Values.GetEnumItem("727b14343730b264aa432328f29f6492");
				return chamametchi;
			}
		}

		private static TamagotchiID sebiretchi;
		public static TamagotchiID Sebiretchi
		{
			get
			{
				if (sebiretchi == null && Values != null) sebiretchi = (TamagotchiID)Values.GetEnumItem("8a38df1081e16624ead02318b410d76d");
				return sebiretchi;
			}
		}

		private static TamagotchiID neliatchi;
		public static TamagotchiID Neliatchi
		{
			get
			{
				if (neliatchi == null && Values != null) neliatchi = (TamagotchiID)Values.GetEnumItem("699b2fa77fba284499ecf3ee54cfca16");
				return neliatchi;
			}
		}

		private static TamagotchiID kikitchi;
		public static TamagotchiID Kikitchi
		{
			get
			{
				if (kikitchi == null && Values != null) kikitchi = (TamagotchiID)Values.GetEnumItem("f2bd713b7c8e6f846aa482987d81439e");
				return kikitchi;
			}
		}

		private static TamagotchiID egg;
		public static TamagotchiID Egg
		{
			get
			{
				if (egg == null && Values != null) egg = (TamagotchiID)Values.GetEnumItem("c2478a83d51dd4c43a503a367e2fa638");
				return egg;
			}
		}

		private static TamagotchiID ebatchi;
		public static TamagotchiID Ebatchi
		{
			get
			{
				if (ebatchi == null && Values != null) ebatchi = (TamagotchiID)Values.GetEnumItem("9ac55e7e173326245bf2c15b4e4281b5");
				return ebatchi;
			}
		}

		#endregion

		public bool IsActiveTamagotchi
		{
			get
			{
				return this == ActiveTamagotchi.Instance.TamagotchiID;
			}
		}

		int IComparable<TamagotchiID>.CompareTo(TamagotchiID other)
		{
			return this.CompareTo(other);
		}
#endif
	}
}
