/*
 * Defines a Unity enumeration asset of camera viewpoints, and static accessors that resolve
 * individual town viewpoints by key from a second enumeration asset. Each CameraID finds its
 * camera position through the inherited Get and lazily looks up the group that position sits
 * under. The town accessors load their enumeration through the registry first and then fetch items
 * from it. Every lookup is cached only once it yields a non-null result, so a failed lookup is
 * tried again on the next read.
 */
using Pelsara.Framework.Enums;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Camera.Interaction;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Locations.Camera
{
    /// <summary>
    /// The attribute adds an entry to the Unity editor's create-asset menu so this enumeration can
    /// be made as an asset; the class adds no members beyond its base.
    /// </summary>
    [CreateAssetMenu(menuName = "Database/CameraIDs")]
    public class CameraIDs : Enum<CameraID>
    {

    }

    public class CameraID : LocationID
    {
        /// <summary>
        /// Cache for CameraPositionGroup; it stays null until a parent search succeeds.
        /// </summary>
        private CameraPositionGroup cameraPositionGroup;

        /// <summary>
        /// Not cached: every read calls Get again, unlike CameraPositionGroup below.
        /// </summary>
        public CameraPositionComponentBase CameraPosition => Get<CameraPositionComponentBase>();

        public CameraPositionGroup CameraPositionGroup
        {
            get
            {
                // A null search result is not treated as found, so a position with no group above
                // it is searched again on every read.
                if (cameraPositionGroup == null)
                {
                    // GetComponentInParent checks the position's own GameObject before its
                    // ancestors, so a group on the same object counts; CameraPosition must be
                    // non-null here or the call fails on a null reference.
                    cameraPositionGroup = CameraPosition.GetComponentInParent<CameraPositionGroup>();
                }

                return cameraPositionGroup;
            }
        }

        /// <summary>
        /// Town exteriors live in a separate enumeration asset with their own registry key. These
        /// items are resolved only through TownCameraIDs.Values, not LocationID.CameraIDs.Values, so
        /// a town viewpoint added to the main enumeration would not be found here.
        /// </summary>
        public static class TownCameraIDs
        {
            /// <summary>
            /// Shared by every item getter below, each of which reads it through Values rather than
            /// directly, so the enumeration is loaded before any item lookup.
            /// </summary>
            private static Camera.CameraIDs values;
            /// <summary>
            /// This is independent of LocationID.CameraIDs.Values. It has its own cache and its
            /// own null-and-retry behaviour, so one enumeration can load while the other is missing.
            /// </summary>
            public static Camera.CameraIDs Values
            {
                get
                {
                    if (values == null)
                    {
                        // The key is an opaque registry identifier; the direct cast means an asset
                        // of another type under this key throws InvalidCastException instead of
                        // giving null.
                        values = (Camera.CameraIDs)EnumRegistry.GetEnum("34c1b3811a1d94e42b7f3cd3fe87033b");
                    }
                    return values;
                }
            }

            private static CameraID outsideHouse;
            public static CameraID OutsideHouse
            {
                get
                {
                    // Checking Values first keeps GetEnumItem from running on a missing
                    // enumeration; the getter then returns null and retries on a later read. Every
                    // viewpoint below follows this pattern.
                    if (outsideHouse == null && Values != null)
                    {
                        // Each viewpoint has its own cache field, so one item missing from the
                        // asset does not stop the others from resolving.
                        outsideHouse = (CameraID)Values.GetEnumItem("e9cfaab081570774cbec986e2c0374fa");
                    }
                    return outsideHouse;
                }
            }

            private static CameraID outsideClothingShop;
            public static CameraID OutsideClothingShop
            {
                get
                {
                    if (outsideClothingShop == null && Values != null)
                    {
                        outsideClothingShop = (CameraID)Values.GetEnumItem("32cb9b6042fc0c249bd12a66cb692e78");
                    }
                    return outsideClothingShop;
                }
            }

            private static CameraID outsideArcade;
            public static CameraID OutsideArcade
            {
                get
                {
                    if (outsideArcade == null && Values != null)
                    {
                        outsideArcade = (CameraID)Values.GetEnumItem("3a3c08c04706dc54ea1564f1d4aeaf51");
                    }
                    return outsideArcade;
                }
            }

            private static CameraID outsideTownSquare;
            public static CameraID OutsideTownSquare
            {
                get
                {
                    if (outsideTownSquare == null && Values != null)
                    {
                        outsideTownSquare = (CameraID)Values.GetEnumItem("f402252da8d4596418df2996cf8f50e3");
                    }
                    return outsideTownSquare;
                }
            }

            private static CameraID outsideGroceryStore;
            public static CameraID OutsideGroceryStore
            {
                get
                {
                    if (outsideGroceryStore == null && Values != null)
                    {
                        outsideGroceryStore = (CameraID)Values.GetEnumItem("941d322bd2f57f94aac49838b234cb68");
                    }
                    return outsideGroceryStore;
                }
            }

            private static CameraID outsideTamaDepa;
            public static CameraID OutsideTamaDepa
            {
                get
                {
                    if (outsideTamaDepa == null && Values != null)
                    {
                        outsideTamaDepa = (CameraID)Values.GetEnumItem("1411536e6116494449180880c4d8229d");
                    }
                    return outsideTamaDepa;
                }
            }

            private static CameraID outsidePark;
            public static CameraID OutsidePark
            {
                get
                {
                    if (outsidePark == null && Values != null)
                    {
                        outsidePark = (CameraID)Values.GetEnumItem("b236276d51b79ad48ab1d3193004682c");
                    }
                    return outsidePark;
                }
            }
            
            private static CameraID footballField;
            public static CameraID FootballField
            {
                get
                {
                    // Although its name lacks the Outside prefix, it is resolved from the same
                    // town enumeration in the same way.
                    if (footballField == null && Values != null)
                    {
                        footballField = (CameraID)Values.GetEnumItem("c8cd14881d0d05b41b0c9fbd710ec072");
                    }
                    
                    return footballField;
                }
            }

            private static CameraID christmasTree2018;
            public static CameraID ChristmasTree2018
            {
                get
                {
                    if (christmasTree2018 == null && Values != null)
                    {
                        christmasTree2018 = (CameraID)Values.GetEnumItem("a2b9267de6dfc1846b9cf8fbec500331");
                    }
                    return christmasTree2018;
                }
            }

            private static CameraID christmasTree2018Window;
            public static CameraID ChristmasTree2018Window
            {
                get
                {
                    // Cached and keyed separately from ChristmasTree2018, so the two are distinct
                    // items despite the shared name stem.
                    if (christmasTree2018Window == null && Values != null)
                    {
                        christmasTree2018Window = (CameraID)Values.GetEnumItem("71ae8096e3f61a94ea4032d7a56b78bd");
                    }
                    return christmasTree2018Window;
                }
            }
        }

    }



}
