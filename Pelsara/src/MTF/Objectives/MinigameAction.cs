/*
 * Defines a minigame action as a registry-backed enum item that carries the id of its minigame and
 * an icon, along with static shortcuts to the known actions. The static Values property fetches
 * the MinigameActions collection from EnumRegistry and caches it. Each named static property then
 * asks that collection for one item by its id and caches the result in its own static field.
 * Because every named property goes through Values, none of them can return an item until the
 * registry lookup has succeeded. Instance data is read-only at runtime: MinigameID returns the
 * serialized id, and GUITexture lazily wraps the icon sprite.
 */
using System;
using Pelsara.Framework.Enums;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Minigames;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
    /// <summary>
    /// An action in a minigame that objectives can target, tied to the minigame it belongs to.
    /// </summary>
    public class MinigameAction : EnumItem
    {
        /// <summary>
        /// Written only by serialization; this class reads it through the MinigameID property and
        /// never changes it at runtime.
        /// </summary>
        [SerializeField] private MinigameID minigameID = default;
        /// <summary>
        /// Source sprite for GUITexture. It is wrapped on the first read of GUITexture, so
        /// replacing the sprite afterwards does not change the texture object already handed out.
        /// </summary>
        [SerializeField] private Sprite icon = default;
        /// <summary>
        /// Kept out of serialization so the wrapper is never stored in the asset. It starts empty
        /// on each loaded instance and is filled by the GUITexture getter.
        /// </summary>
        [NonSerialized] private PreloadedTexture guiTexture;

        #region  STATICS

        /// <summary>
        /// Fetched once from the enum registry and kept for the rest of the session.
        /// </summary>
        private static MinigameActions values;
        /// <summary>
        /// All named accessors below depend on this property, so a failed registry lookup makes
        /// each of them return null rather than throw.
        /// </summary>
        public static MinigameActions Values
        {
            get
            {
                // If the registry returns null, every later read tries again.
                if (values == null)
                {
                    // The cast assumes the registry entry under this id is a MinigameActions
                    // asset.
                    values = (MinigameActions) EnumRegistry.GetEnum("88554ba8b69dc274fa7bd880ca3bd9c5");
                }
                // May still be null here; the named accessors check for that before calling
                // GetEnumItem on it.
                return values;
            }
        }

        /// <summary>
        /// Each item below follows one pattern: looked up by id the first time it is read, then
        /// cached in its static field.
        /// </summary>
        private static MinigameAction mTLineClear;
        /// <summary>
        /// Code that reads this before the registry and the item are both available receives null,
        /// so callers comparing an action against it should expect null at that point.
        /// </summary>
        public static MinigameAction MTLineClear
        {
            get
            {
                // The Values check keeps a missing registry from throwing; the property then
                // returns null and tries again on the next read.
                if (mTLineClear == null && Values != null)
                {
                    // A null from GetEnumItem is not cached, so the lookup repeats until it
                    // succeeds.
                    mTLineClear = (MinigameAction) Values.GetEnumItem("50096df00b75b27468d8130f5f6d6373");
                }
                // Returns the cached field, which is null both before the first successful lookup
                // and whenever Values is null.
                return mTLineClear;
            }
        }

        private static MinigameAction mTLevelsReached;
        /// <summary>
        /// Same caching rule as MTLineClear: the static field is shared by all code, so the first
        /// successful lookup fixes the instance returned for the rest of the session.
        /// </summary>
        public static MinigameAction MTLevelsReached
        {
            get
            {
                if (mTLevelsReached == null && Values != null)
                {
                    // The cast throws if the registry hands back an item of another type under
                    // this id. A null result passes the cast and is simply not cached.
                    mTLevelsReached = (MinigameAction) Values.GetEnumItem("c6c7f9d1cd5b55a4baf11a121b922934");
                }
                return mTLevelsReached;
            }
        }

        private static MinigameAction mTMatchYellowGems;
        /// <summary>
        /// This and the next four accessors differ only in name and id. Each is a separate registry
        /// entry, so reading one never yields another.
        /// </summary>
        public static MinigameAction MTMatchYellowGems
        {
            get
            {
                if (mTMatchYellowGems == null && Values != null)
                {
                    mTMatchYellowGems = (MinigameAction) Values.GetEnumItem("c5973e761d90d15429536992680237aa");
                }
                return mTMatchYellowGems;
            }
        }

        private static MinigameAction mTMatchBlueGems;
        public static MinigameAction MTMatchBlueGems
        {
            get
            {
                if (mTMatchBlueGems == null && Values != null)
                {
                    mTMatchBlueGems = (MinigameAction) Values.GetEnumItem("e13bcbaf53133bd489f6149aaf4d2cb4");
                }
                return mTMatchBlueGems;
            }
        }

        private static MinigameAction mTMatchGreenGems;
        public static MinigameAction MTMatchGreenGems
        {
            get
            {
                if (mTMatchGreenGems == null && Values != null)
                {
                    mTMatchGreenGems = (MinigameAction) Values.GetEnumItem("62d142d5891b4184ab49330ea23fda2c");
                }
                return mTMatchGreenGems;
            }
        }

        private static MinigameAction mTMatchPurpleGems;
        public static MinigameAction MTMatchPurpleGems
        {
            get
            {
                if (mTMatchPurpleGems == null && Values != null)
                {
                    mTMatchPurpleGems = (MinigameAction) Values.GetEnumItem("31676b8b9c9768b47be8e4ba391340b8");
                }
                return mTMatchPurpleGems;
            }
        }

        private static MinigameAction mTMatchOrangeGems;
        public static MinigameAction MTMatchOrangeGems
        {
            get
            {
                if (mTMatchOrangeGems == null && Values != null)
                {
                    mTMatchOrangeGems = (MinigameAction) Values.GetEnumItem("c6be0c193a093494c83af941c152ea01");
                }
                return mTMatchOrangeGems;
            }
        }

        private static MinigameAction pTTapTilesColumnOne;
        /// <summary>
        /// The four column accessors are looked up independently. If the collection lacks one id,
        /// that accessor stays null while the others still resolve.
        /// </summary>
        public static MinigameAction PTTapTilesColumnOne
        {
            get
            {
                if (pTTapTilesColumnOne == null && Values != null)
                {
                    pTTapTilesColumnOne = (MinigameAction) Values.GetEnumItem("ffd98c247e0379b4d9c45296974ba23b");
                }
                return pTTapTilesColumnOne;
            }
        }

        private static MinigameAction pTTapTilesColumnTwo;
        public static MinigameAction PTTapTilesColumnTwo
        {
            get
            {
                if (pTTapTilesColumnTwo == null && Values != null)
                {
                    pTTapTilesColumnTwo = (MinigameAction) Values.GetEnumItem("76c796960e1da474eb556aa296a09782");
                }
                return pTTapTilesColumnTwo;
            }
        }

        private static MinigameAction pTTapTilesColumnThree;
        public static MinigameAction PTTapTilesColumnThree
        {
            get
            {
                if (pTTapTilesColumnThree == null && Values != null)
                {
                    pTTapTilesColumnThree = (MinigameAction) Values.GetEnumItem("85513ca0aed23314da4c0fcd39aa6f35");
                }
                return pTTapTilesColumnThree;
            }
        }

        private static MinigameAction pTTapTilesColumnFour;
        public static MinigameAction PTTapTilesColumnFour
        {
            get
            {
                if (pTTapTilesColumnFour == null && Values != null)
                {
                    pTTapTilesColumnFour = (MinigameAction) Values.GetEnumItem("71e1c8957ac877f4a8b73b901fc67403");
                }
                return pTTapTilesColumnFour;
            }
        }

        private static MinigameAction pTEarnScore;
        public static MinigameAction PTEarnScore
        {
            get
            {
                if (pTEarnScore == null && Values != null)
                {
                    pTEarnScore = (MinigameAction) Values.GetEnumItem("b26b520c62b67e748be4999175513ab9");
                }
                return pTEarnScore;
            }
        }

        private static MinigameAction pTEarnCoins;
        /// <summary>
        /// Separate from EarnCoins and STEarnCoins: each is fetched by its own id, so they are
        /// distinct items even though their names overlap.
        /// </summary>
        public static MinigameAction PTEarnCoins
        {
            get
            {
                if (pTEarnCoins == null && Values != null)
                {
                    pTEarnCoins = (MinigameAction) Values.GetEnumItem("7e5bd6baa085e7842a437e32c4ab9a3c");
                }
                return pTEarnCoins;
            }
        }

        private static MinigameAction pJCollectStars;
        public static MinigameAction PJCollectStars
        {
            get
            {
                if (pJCollectStars == null && Values != null)
                {
                    pJCollectStars = (MinigameAction) Values.GetEnumItem("ccc83ac0253cc514e939495a2fcf5c97");
                }
                return pJCollectStars;
            }
        }

        private static MinigameAction pJBlackHoleSunJumps;
        public static MinigameAction PJBlackHoleSunJumps
        {
            get
            {
                if (pJBlackHoleSunJumps == null && Values != null)
                {
                    pJBlackHoleSunJumps = (MinigameAction) Values.GetEnumItem("048c1d8679f2d2e438453cb480e17a94");
                }
                return pJBlackHoleSunJumps;
            }
        }

        private static MinigameAction pJDoJumps;
        public static MinigameAction PJDoJumps
        {
            get
            {
                if (pJDoJumps == null && Values != null)
                {
                    pJDoJumps = (MinigameAction) Values.GetEnumItem("2eaa5ee7809d6ae4dbf409cf2db77354");
                }
                return pJDoJumps;
            }
        }

        /// <summary>
        /// Once found, the same cached object is returned to every caller, so reference comparisons
        /// against it give the same answer across reads.
        /// </summary>
        private static MinigameAction aRPlay;
        public static MinigameAction ARPlay
        {
            get
            {
                if (aRPlay == null && Values != null)
                {
                    aRPlay = (MinigameAction) Values.GetEnumItem("ec18f32f2a814974bbf12236e7d219a5");
                }
                return aRPlay;
            }
        }

        /// <summary>
        /// The only action without a two-letter prefix in its name.
        /// </summary>
        private static MinigameAction earnCoins;
        public static MinigameAction EarnCoins
        {
            get
            {
                if (earnCoins == null && Values != null)
                {
                    earnCoins = (MinigameAction) Values.GetEnumItem("cb1533972291e3446ab9f3afb9c97dfc");
                }
                return earnCoins;
            }
        }

        private static MinigameAction bBEarnScore;
        /// <summary>
        /// Separate from PTEarnScore and DPEarnScore: each score accessor reads its own id and
        /// caches into its own field.
        /// </summary>
        public static MinigameAction BBEarnScore
        {
            get
            {
                if (bBEarnScore == null && Values != null)
                {
                    bBEarnScore = (MinigameAction) Values.GetEnumItem("374b4b5a98b8e3440b58d7cb1bf07a30");
                }
                return bBEarnScore;
            }
        }

        private static MinigameAction bBPerfectShots;
        public static MinigameAction BBPerfectShots
        {
            get
            {
                if (bBPerfectShots == null && Values != null)
                {
                    bBPerfectShots = (MinigameAction) Values.GetEnumItem("94712e855182bcb4e8bc239608b76109");
                }
                return bBPerfectShots;
            }
        }

        private static MinigameAction bBFloatingCoins;
        public static MinigameAction BBFloatingCoins
        {
            get
            {
                if (bBFloatingCoins == null && Values != null)
                {
                    bBFloatingCoins = (MinigameAction) Values.GetEnumItem("823681196e9bc124792ee7f070d4885e");
                }
                return bBFloatingCoins;
            }
        }

        private static MinigameAction dPTapPairs;
        public static MinigameAction DPTapPairs
        {
            get
            {
                if (dPTapPairs == null && Values != null)
                {
                    dPTapPairs = (MinigameAction) Values.GetEnumItem("764842bd6d29fe9408fab512eaff3adb");
                }
                return dPTapPairs;
            }
        }

        private static MinigameAction dPEarnScore;
        public static MinigameAction DPEarnScore
        {
            get
            {
                if (dPEarnScore == null && Values != null)
                {
                    dPEarnScore = (MinigameAction) Values.GetEnumItem("77d998bdf441d3c458d252e8e66d968b");
                }
                return dPEarnScore;
            }
        }

        private static MinigameAction dPTapFood;
        public static MinigameAction DPTapFood
        {
            get
            {
                if (dPTapFood == null && Values != null)
                {
                    dPTapFood = (MinigameAction) Values.GetEnumItem("e5a6c851944a3da45b25bf16680e5961");
                }
                return dPTapFood;
            }
        }

        private static MinigameAction dPTapSports;
        public static MinigameAction DPTapSports
        {
            get
            {
                if (dPTapSports == null && Values != null)
                {
                    dPTapSports = (MinigameAction) Values.GetEnumItem("19ec1446f2b905c4a804ede008f5b448");
                }
                return dPTapSports;
            }
        }

        private static MinigameAction dPTapDrinks;
        public static MinigameAction DPTapDrinks
        {
            get
            {
                if (dPTapDrinks == null && Values != null)
                {
                    dPTapDrinks = (MinigameAction) Values.GetEnumItem("af1ff6ab14483ea47b20f8e4855ae03a");
                }
                return dPTapDrinks;
            }
        }

        private static MinigameAction sTStack;
        /// <summary>
        /// The accessors from here to the end of the region use the same null checks. A collection
        /// without these ids leaves them null without raising an error.
        /// </summary>
        public static MinigameAction STStack
        {
            get
            {
                if (sTStack == null && Values != null)
                {
                    sTStack = (MinigameAction) Values.GetEnumItem("40741c83f19545c47a986201a27bad2c");
                }
                return sTStack;
            }
        }

        private static MinigameAction sTPerfect;
        public static MinigameAction STPerfect
        {
            get
            {
                if (sTPerfect == null && Values != null)
                {
                    sTPerfect = (MinigameAction) Values.GetEnumItem("f4f38474cfbc6cc45b52f26f29c6b3e2");
                }
                return sTPerfect;
            }
        }

        private static MinigameAction sTEarnCoins;
        public static MinigameAction STEarnCoins
        {
            get
            {
                if (sTEarnCoins == null && Values != null)
                {
                    sTEarnCoins = (MinigameAction) Values.GetEnumItem("637e0ee2ed5e99747bef627d728438de");
                }
                return sTEarnCoins;
            }
        }

        #endregion  STATICS

        /// <summary>
        /// The minigame this action belongs to, set in the asset.
        /// </summary>
        public MinigameID MinigameID
        {
            // Returns the serialized field as it is, with no lookup or fallback, so an asset that
            // never set it reports the field's default value.
            get
            {
                return minigameID;
            }
        }

        /// <summary>
        /// Builds one PreloadedTexture from icon on the first read and returns that same object
        /// afterwards. The ?? with assignment stores the new wrapper in guiTexture, so later reads
        /// skip the construction. Because the field is not serialized, each loaded instance builds
        /// its own wrapper.
        /// </summary>
        public ILoadableTexture GUITexture { get { return guiTexture ?? (guiTexture = new PreloadedTexture(icon)); } }
    }
}
