using Pelsara.Framework.Enums;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Camera.Interaction;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Locations.Camera
{
    /// <summary>
    /// This makes the enumeration creatable from the asset menu. The registry must hold the created
    /// asset under the key used by Values, or every static accessor below returns null.
    /// </summary>
    [CreateAssetMenu(menuName = "Database/CameraIDs")]
    public class CameraIDs : Enum<CameraID>
    {

    }

    /// <summary>
    /// This is a viewpoint entry in a CameraIDs enumeration. Its camera position comes from Get on
    /// the LocationID base, and its group is derived from that position's place in the scene
    /// hierarchy.
    /// </summary>
    public class CameraID : LocationID
    {
        private CameraPositionGroup cameraPositionGroup;

        /// <summary>
        /// This is not cached. Get runs on every access, so hot paths that only need the group
        /// should use CameraPositionGroup instead.
        /// </summary>
        public CameraPositionComponentBase CameraPosition => Get<CameraPositionComponentBase>();

        public CameraPositionGroup CameraPositionGroup
        {
            get
            {
                // The group is cached per CameraID after the first successful lookup. If the
                // camera position is later moved under a different group, this keeps returning the
                // old one.
                if (cameraPositionGroup == null)
                {
                    // GetComponentInParent checks the camera position's own GameObject first and
                    // then its ancestors. If CameraPosition is null this throws. If no group is
                    // found, null is returned and the search is repeated on every access, because
                    // only a found group stays cached.
                    cameraPositionGroup = CameraPosition.GetComponentInParent<CameraPositionGroup>();
                }

                return cameraPositionGroup;
            }
        }

        /// <summary>
        /// This static cache is shared by every accessor in CameraID. It persists for the life of
        /// the domain, so it is resolved once per play session unless the asset becomes null.
        /// </summary>
        private static CameraIDs values;
        public static CameraIDs Values
        {
            get
            {
                if (values == null)
                {
                    // The registry result is cast directly. A null result stays null and is
                    // retried on the next get. An enumeration of another type makes the cast
                    // throw. Because CameraIDs is a Unity asset, the null check uses Unity's
                    // overloaded equality, so a destroyed asset also counts as null and is fetched
                    // again.
                    values = (CameraIDs)EnumRegistry.GetEnum("862718ac8ac2a8f4e872c15b703da174");
                }
                return values;
            }
        }

        private static CameraID mainRoom;
        public static CameraID MainRoom
        {
            get
            {
                // Each viewpoint below follows the same rule. The item is looked up at most once
                // per successful result and then served from the static field. If the registry has
                // no enumeration, or the key matches no item, null is returned and nothing is
                // cached, so the lookup runs again on the next access. Callers must therefore
                // handle null.
                if (mainRoom == null && Values != null)
                {
                    mainRoom = Values.GetEnumItem("c73b5a6ad23c9e4428a60f5e848c31fc");
                }
                return mainRoom;
            }
        }

        private static CameraID dinnerRoom;
        public static CameraID DinnerRoom
        {
            get
            {
                if (dinnerRoom == null && Values != null)
                {
                    dinnerRoom = Values.GetEnumItem("3550fabb52e20364a8bf41dec312fe32");
                }
                return dinnerRoom;
            }
        }

        private static CameraID bathRoom;
        public static CameraID BathRoom
        {
            get
            {
                if (bathRoom == null && Values != null)
                {
                    bathRoom = Values.GetEnumItem("1f211dea763f6b940b055f90afb4255b");
                }

                return bathRoom;
            }
        }

        private static CameraID bedRoom;
        public static CameraID BedRoom
        {
            get
            {
                if (bedRoom == null && Values != null)
                {
                    bedRoom = Values.GetEnumItem("c00dd985248685342a2a07a1a431455a");
                }
                return bedRoom;
            }
        }

        private static CameraID foodShop;
        public static CameraID FoodShop
        {
            get
            {
                if (foodShop == null && Values != null)
                {
                    foodShop = Values.GetEnumItem("60a4e619cbaf387419b26acaf6bade83");
                }
                return foodShop;
            }
        }

        private static CameraID clothingShop;
        public static CameraID ClothingShop
        {
            get
            {
                if (clothingShop == null && Values != null)
                {
                    clothingShop = Values.GetEnumItem("748afd47e5783494888209be5f083a55");
                }
                return clothingShop;
            }
        }

        private static CameraID bathingArea;
        public static CameraID BathingArea
        {
            get
            {
                if (bathingArea == null && Values != null)
                {
                    bathingArea = Values.GetEnumItem("20487a4c26a90e24ab4f7a344489b330");
                }
                return bathingArea;
            }
        }

        private static CameraID toiletArea;
        public static CameraID ToiletArea
        {
            get
            {
                if (toiletArea == null && Values != null)
                {
                    toiletArea = Values.GetEnumItem("3a4ff50ed41de9145a7efb2c9cc24ac2");
                }
                return toiletArea;
            }
        }

        /// <summary>
        /// Left1, Right1 and Right2 are side viewpoints resolved from the main enumeration, like
        /// the rooms above.
        /// </summary>
        private static CameraID left1;
        public static CameraID Left1
        {
            get
            {
                if (left1 == null && Values != null)
                {
                    left1 = Values.GetEnumItem("1364412dfcf519743af0f3741cba423b");
                }
                return left1;
            }
        }

        private static CameraID right1;
        public static CameraID Right1
        {
            get
            {
                if (right1 == null && Values != null)
                {
                    right1 = Values.GetEnumItem("5e3a0470023fe634db814d53af58fdbe");
                }
                return right1;
            }
        }

        private static CameraID right2;
        public static CameraID Right2
        {
            get
            {
                if (right2 == null && Values != null)
                {
                    right2 = Values.GetEnumItem("1b960960b13000342b044fc127e9be54");
                }

                return right2;
            }
        }

        private static CameraID careersArea;
        public static CameraID CareersArea
        {
            get
            {
                if (careersArea == null && Values != null)
                {
                    careersArea = Values.GetEnumItem("0ebdc48897bf39a44a61fe3cd3b29c83");
                }
                return careersArea;
            }
        }
        
        /// <summary>
        /// LevelMap and LevelMapTop are separate items, and each has its own cache. Resolving one
        /// does not resolve the other.
        /// </summary>
        private static CameraID levelMap;
        public static CameraID LevelMap
        {
            get
            {
                if (levelMap == null && Values != null)
                {
                    levelMap = Values.GetEnumItem("56b018a3f94f6af4c8c7b6cee7b0370f");
                }
                return levelMap;
            }
        }

        private static CameraID levelMapTop;
        public static CameraID LevelMapTop
        {
            get
            {
                if (levelMapTop == null && Values != null)
                {
                    levelMapTop = Values.GetEnumItem("2491ea5c16eecd848a6acc8923c3f5b5");
                }
                return levelMapTop;
            }
        }

        private static CameraID tamatownWelcomeCeremory;
        public static CameraID TamatownWelcomeCeremory
        {
            get
            {
                if (tamatownWelcomeCeremory == null && Values != null)
                {
                    tamatownWelcomeCeremory = Values.GetEnumItem("2ffe9a7e27929fc4dbb034b8fc5777d0");
                }
                return tamatownWelcomeCeremory;
            }
        }

        /// <summary>
        /// Town exteriors live in a separate enumeration asset with their own registry key. These
        /// items are resolved only through TownCameraIDs.Values, not CameraID.Values, so a town
        /// viewpoint added to the main enumeration would not be found here.
        /// </summary>
        public static class TownCameraIDs
        {
            private static CameraIDs values;
            /// <summary>
            /// This is independent of CameraID.Values. It has its own cache and its own
            /// null-and-retry behaviour, so one enumeration can load while the other is missing.
            /// </summary>
            public static CameraIDs Values
            {
                get
                {
                    if (values == null)
                    {
                        values = (CameraIDs)EnumRegistry.GetEnum("34c1b3811a1d94e42b7f3cd3fe87033b");
                    }
                    return values;
                }
            }

            private static CameraID outsideHouse;
            public static CameraID OutsideHouse
            {
                get
                {
                    if (outsideHouse == null && Values != null)
                    {
                        outsideHouse = Values.GetEnumItem("e9cfaab081570774cbec986e2c0374fa");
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
                        outsideClothingShop = Values.GetEnumItem("32cb9b6042fc0c249bd12a66cb692e78");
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
                        outsideArcade = Values.GetEnumItem("3a3c08c04706dc54ea1564f1d4aeaf51");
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
                        outsideTownSquare = Values.GetEnumItem("f402252da8d4596418df2996cf8f50e3");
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
                        outsideGroceryStore = Values.GetEnumItem("941d322bd2f57f94aac49838b234cb68");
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
                        outsideTamaDepa = Values.GetEnumItem("1411536e6116494449180880c4d8229d");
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
                        outsidePark = Values.GetEnumItem("b236276d51b79ad48ab1d3193004682c");
                    }
                    return outsidePark;
                }
            }
            
            /// <summary>
            /// This is cached and retried in the same way as the other town entries. It uses
            /// TownCameraIDs.Values, not the main enumeration.
            /// </summary>
            private static CameraID footballField;
            public static CameraID FootballField
            {
                get
                {
                    if (footballField == null && Values != null)
                    {
                        footballField = Values.GetEnumItem("c8cd14881d0d05b41b0c9fbd710ec072");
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
                        christmasTree2018 = Values.GetEnumItem("a2b9267de6dfc1846b9cf8fbec500331");
                    }
                    return christmasTree2018;
                }
            }
        }

    }



}
