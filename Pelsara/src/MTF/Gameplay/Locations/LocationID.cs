/*
 * Names scene places as items of registry-backed catalogues and resolves each item, at run time,
 * to the Component that a shared locator service has registered for it. Each instance keeps its
 * last lookup in a non-serialized cache. In play mode that cache is reused until Unity reports it
 * null; outside play mode every read repeats the lookup. Callers that may run before the place
 * exists can wait with a callback or with a coroutine, and both first wait for the locator service
 * itself. The static members and nested static classes fetch catalogues from EnumRegistry by fixed
 * key, then single items from them, caching each on first success; a catalogue must resolve before
 * any of its items can, and a null result is retried on the next access.
 */
using System;
using System.Collections;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.MTF.Effects;
using Pelsara.MTF.Gameplay.Locations.Camera;
using Pelsara.MTF.Memories;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Locations
{
    /// <summary>
    /// An EnumItem whose identity is the catalogue entry itself. It holds no scene reference of its
    /// own, so the component behind it is found through the locator and can be found again after a
    /// previously found component has been destroyed.
    /// </summary>
    public class LocationID : EnumItem
    {
        /// <summary>
        /// One locator reference shared by every LocationID. All instance lookups and waits go
        /// through its Reference, and IsReady tells whether that reference can be used yet.
        /// </summary>
        static ServiceReference<LocatorService> locatorService;

        /// <summary>
        /// Catalogue behind the outer Values property. It is filled on first successful access and
        /// kept for the life of the static class, since nothing here clears it.
        /// </summary>
        static LocationIDs values;

        /// <summary>
        /// Result of the last lookup for this item. NonSerialized keeps it out of saved data, so a
        /// loaded item starts empty and looks itself up again. It is compared with == null, which
        /// for Unity objects is also true once the component has been destroyed, so a destroyed
        /// component triggers a new lookup instead of being returned.
        /// </summary>
        [NonSerialized] Component cachedComponent;

        /// <summary>
        /// Protected accessor that most instance members build on. In play mode,
        /// IsLocationAvailable and the coroutine wait query the locator themselves instead of going
        /// through here.
        /// </summary>
        protected Component Component
        {
            get
            {
                // A fresh lookup runs when nothing usable is cached, or whenever the editor is not
                // in play mode. Outside play mode the cache is never trusted, so scene edits show
                // on the next read, at the cost of one locator call per read. Example: in play
                // mode the first read finds component C and stores it; the next hundred reads
                // return C with no locator call, until C is destroyed.
                if (cachedComponent == null || !Application.isPlaying)
                    CacheComponent();
                return cachedComponent;
            }
        }

        /// <summary>
        /// Overwrites the cache with whatever the locator returns now, null included. A place that
        /// has gone away therefore clears the cache rather than leaving an old entry behind.
        /// </summary>
        void CacheComponent()
        {
            // Passes false as the second argument. IsLocationAvailable in play mode is the one
            // lookup here that passes true.
            cachedComponent = locatorService.Reference.GetComponentLocation(this, false);
        }

        /// <summary>
        /// Typed access to the resolved component through a C# reference cast. If nothing is
        /// registered the result is null. If the registered component is of a type other than T,
        /// the cast throws InvalidCastException rather than returning null.
        /// </summary>
        public T Get<T>() where T : Component
        {
            return (T) Component;
        }

        /// <summary>
        /// GameObject of the resolved component. It dereferences the lookup result directly, so the
        /// place must already be registered, for instance as checked by IsLocationAvailable or
        /// awaited with a WaitForAvailable overload. Transform is the member that tolerates an
        /// absent place.
        /// </summary>
        public GameObject GameObject
        {
            get { return Component.gameObject; }
        }

        /// <summary>
        /// Returns the transform of the registered Component, whatever its type, and null when
        /// the place is absent.
        /// </summary>
        public Transform Transform
        {
            // Reads Component into a local once. Outside play mode, where each read of Component
            // repeats the lookup, the null test and the use then see the same object, and the
            // locator is asked only once.
            get { var component = Component; return component != null ? component.transform : null; }
        }

        /// <summary>
        /// Arranges for action to run once the locator reports this place, and returns at once
        /// without blocking. The locator has to be ready before it can be asked to wait, so there
        /// are two paths. If it is ready, the request is handed over directly. If not, a callback
        /// is registered for the Ready state and hands the request over then. When action runs is
        /// up to WaitForLocation, and this method leaves cachedComponent untouched.
        /// </summary>
        public void WaitForAvailable(Action action)
        {
            if (locatorService.IsReady) locatorService.Reference.WaitForLocation(this, action);
            else
                locatorService.WaitForInstance(instance =>
                {
                    // The callback's instance argument is unused; the request goes through the
                    // shared reference, as on the ready path.
                    locatorService.Reference.WaitForLocation(this, action);
                }, ServiceInstanceState.Ready);
        }

        /// <summary>
        /// Coroutine form of the wait. Each yield return null hands control back to whatever
        /// iterates it, which under Unity's coroutine scheduler means one frame. It first waits for
        /// the service, then polls the locator until a component comes back, and finally fills the
        /// cache so later reads of Component in play mode skip the lookup. There is no time limit,
        /// so if the place never appears the loops keep yielding for as long as they are iterated.
        /// </summary>
        public IEnumerator WaitForAvailable()
        {
            while (!locatorService.IsReady) yield return null;

            while (locatorService.Reference.GetComponentLocation(this, false) == null) yield return null;

            // Runs the lookup once more instead of keeping the value the loop saw, so the cache
            // holds what the locator returns at this moment.
            CacheComponent();
        }

        /// <summary>
        /// Tells whether the place resolves right now. In play mode it also fills the cache as a
        /// side effect, so a true answer makes the next Component or Get read free of lookups.
        /// </summary>
        public bool IsLocationAvailable
        {
            get
            {
                // Outside play mode the answer comes from Component, which always performs a fresh
                // lookup with false and stores the result.
                if (!Application.isPlaying)
                    return Component != null;

                // In play mode the locator is asked only while nothing usable is cached, and with
                // true as second argument. Example: the first call finds nothing, stores null and
                // returns false. A later call asks again; once a component is found it is kept,
                // and further calls return true with no lookup until it is destroyed.
                if (cachedComponent == null)
                    cachedComponent = locatorService.Reference.GetComponentLocation(this, true);

                return cachedComponent != null;
            }
        }

        /// <summary>
        /// Main catalogue of LocationID items, fetched from EnumRegistry under its own fixed key.
        /// The two item accessors near the top and the last one at the bottom of the class read
        /// from it.
        /// </summary>
        public static LocationIDs Values
        {
            get
            {
                // Relies on the catalogue type's conversion to bool, as every Values accessor in
                // this file does. While it tests false, each read asks the registry again, so a
                // catalogue that is registered late is still picked up.
                if (!values)
                    values = (LocationIDs)EnumRegistry.GetEnum("959f7cc482e53e5479c3f4eeeed5693d");
                return values;
            }
        }

        /// <summary>
        /// Cache for the accessor below. It stays null until a lookup succeeds and is never reset
        /// afterwards.
        /// </summary>
        static LocationID tamagotchiPositionTamaTown;

        public static LocationID TamagotchiPositionTamaTown
        {
            get
            {
                // Pattern used by every item accessor in this file. Reading Values first means the
                // catalogue is fetched before the item. If the catalogue or the item is missing,
                // the field stays null and the next read tries again. After one success the
                // registry is not consulted again for this item. The explicit cast throws if the
                // catalogue hands back an object that is not a LocationID.
                if (tamagotchiPositionTamaTown == null && Values != null)
                    tamagotchiPositionTamaTown = (LocationID) Values.GetEnumItem("5cfc99d770b7da947b49f4ee8c78ef8b");
                return tamagotchiPositionTamaTown;
            }
        }


        /// <summary>
        /// Cache for the accessor below, an item of the same main catalogue.
        /// </summary>
        static LocationID aRMainTamaInHideAndSeek;

        public static LocationID ARMainTamaInHideAndSeek
        {
            get
            {
                // The two item caches of the main catalogue are independent, so one resolving says
                // nothing about whether the other has.
                if (aRMainTamaInHideAndSeek == null && Values != null)
                    aRMainTamaInHideAndSeek = (LocationID) Values.GetEnumItem("c7c4d8ec7c09d1c48aa12c93cc25f95b");
                return aRMainTamaInHideAndSeek;
            }
        }


        /// <summary>
        /// Camera viewpoints. They have their own catalogue, under its own registry key, separate
        /// from the LocationID catalogue. The Values field and property here hide the outer ones of
        /// the same name inside this class. Town viewpoints stand in CameraID.TownCameraIDs.
        /// </summary>
        public static class CameraIDs
        {
            /// <summary>
            /// Catalogue of CameraID items. The type is written with its full namespace because
            /// this nested class shares its simple name.
            /// </summary>
            static Pelsara.MTF.Gameplay.Locations.Camera.CameraIDs values;

            /// <summary>
            /// Each viewpoint has its own static cache field beside its accessor, and only that
            /// accessor assigns it.
            /// </summary>
            static Pelsara.MTF.Gameplay.Locations.Camera.CameraID mainRoom;

            /// <summary>
            /// Every accessor in this class resolves through this property. If the camera catalogue
            /// is unregistered, all of them return null, even when the main LocationID catalogue is
            /// present.
            /// </summary>
            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraIDs Values { get { if (!values) values= (Pelsara.MTF.Gameplay.Locations.Camera.CameraIDs) EnumRegistry.GetEnum("862718ac8ac2a8f4e872c15b703da174"); return values; } }

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID MainRoom
            {
                get
                {
                    // The cast uses the short name CameraID, which the using directive for the
                    // Camera namespace resolves to the same type the property declares as its
                    // return type.
                    if (mainRoom == null && Values != null)
                        mainRoom = (CameraID) Values.GetEnumItem("c73b5a6ad23c9e4428a60f5e848c31fc");
                    return mainRoom;
                }
            }

            static Pelsara.MTF.Gameplay.Locations.Camera.CameraID dinnerRoom;

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID DinnerRoom
            {
                get
                {
                    // Trace: on the first read the field is null, Values is fetched, GetEnumItem
                    // returns an item and it is stored. On the second read the field is non-null
                    // and returned with no registry call.
                    if (dinnerRoom == null && Values != null)
                        dinnerRoom = (CameraID) Values.GetEnumItem("3550fabb52e20364a8bf41dec312fe32");
                    return dinnerRoom;
                }
            }

            static Pelsara.MTF.Gameplay.Locations.Camera.CameraID bathRoom;

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID BathRoom
            {
                get
                {
                    // A key that the catalogue does not contain leaves this accessor returning
                    // null on every read. Each of those reads repeats the GetEnumItem call.
                    if (bathRoom == null && Values != null)
                        bathRoom = (CameraID) Values.GetEnumItem("1f211dea763f6b940b055f90afb4255b");
                    return bathRoom;
                }
            }

            static Pelsara.MTF.Gameplay.Locations.Camera.CameraID bedRoom;

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID BedRoom
            {
                get
                {
                    if (bedRoom == null && Values != null)
                        bedRoom = (CameraID) Values.GetEnumItem("c00dd985248685342a2a07a1a431455a");
                    return bedRoom;
                }
            }

            static Pelsara.MTF.Gameplay.Locations.Camera.CameraID foodShop;

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID FoodShop
            {
                get
                {
                    if (foodShop == null && Values != null)
                        foodShop = (CameraID) Values.GetEnumItem("60a4e619cbaf387419b26acaf6bade83");
                    return foodShop;
                }
            }

            static Pelsara.MTF.Gameplay.Locations.Camera.CameraID clothingShop;

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID ClothingShop
            {
                get
                {
                    if (clothingShop == null && Values != null)
                        clothingShop = (CameraID) Values.GetEnumItem("748afd47e5783494888209be5f083a55");
                    return clothingShop;
                }
            }

            static Pelsara.MTF.Gameplay.Locations.Camera.CameraID bathingArea;

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID BathingArea
            {
                get
                {
                    if (bathingArea == null && Values != null)
                        bathingArea = (CameraID) Values.GetEnumItem("20487a4c26a90e24ab4f7a344489b330");
                    return bathingArea;
                }
            }

            static Pelsara.MTF.Gameplay.Locations.Camera.CameraID toiletArea;

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID ToiletArea
            {
                get
                {
                    if (toiletArea == null && Values != null)
                        toiletArea = (CameraID) Values.GetEnumItem("3a4ff50ed41de9145a7efb2c9cc24ac2");
                    return toiletArea;
                }
            }

            static Pelsara.MTF.Gameplay.Locations.Camera.CameraID left1;

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID Left1
            {
                get
                {
                    // Left1, Right1 and Right2 are separate items under separate keys. Nothing in
                    // this code relates them by position or order.
                    if (left1 == null && Values != null)
                        left1 = (CameraID) Values.GetEnumItem("1364412dfcf519743af0f3741cba423b");
                    return left1;
                }
            }

            static Pelsara.MTF.Gameplay.Locations.Camera.CameraID right1;

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID Right1
            {
                get
                {
                    if (right1 == null && Values != null)
                        right1 = (CameraID) Values.GetEnumItem("5e3a0470023fe634db814d53af58fdbe");
                    return right1;
                }
            }

            static Pelsara.MTF.Gameplay.Locations.Camera.CameraID right2;

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID Right2
            {
                get
                {
                    if (right2 == null && Values != null)
                        right2 = (CameraID) Values.GetEnumItem("1b960960b13000342b044fc127e9be54");
                    return right2;
                }
            }

            static Pelsara.MTF.Gameplay.Locations.Camera.CameraID careersArea;

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID CareersArea
            {
                get
                {
                    if (careersArea == null && Values != null)
                        careersArea = (CameraID) Values.GetEnumItem("0ebdc48897bf39a44a61fe3cd3b29c83");
                    return careersArea;
                }
            }

            static Pelsara.MTF.Gameplay.Locations.Camera.CameraID levelMap;

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID LevelMap
            {
                get
                {
                    // LevelMap and LevelMapTop below are unrelated lookups. Resolving one does not
                    // fetch or cache the other.
                    if (levelMap == null && Values != null)
                        levelMap = (CameraID) Values.GetEnumItem("56b018a3f94f6af4c8c7b6cee7b0370f");
                    return levelMap;
                }
            }

            static Pelsara.MTF.Gameplay.Locations.Camera.CameraID levelMapTop;

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID LevelMapTop
            {
                get
                {
                    if (levelMapTop == null && Values != null)
                        levelMapTop = (CameraID) Values.GetEnumItem("2491ea5c16eecd848a6acc8923c3f5b5");
                    return levelMapTop;
                }
            }

             static Pelsara.MTF.Gameplay.Locations.Camera.CameraID tamatownWelcomeCeremory;

            public static Pelsara.MTF.Gameplay.Locations.Camera.CameraID TamatownWelcomeCeremory
            {
                get
                {
                    // Last camera accessor; it follows the same lazy pattern, against the same
                    // camera catalogue.
                    if (tamatownWelcomeCeremory == null && Values != null)
                        tamatownWelcomeCeremory = (CameraID) Values.GetEnumItem("2ffe9a7e27929fc4dbb034b8fc5777d0");
                    return tamatownWelcomeCeremory;
                }
            }
        }

        /// <summary>
        /// Accessors for LocationID items kept in their own catalogue. Values here returns the same
        /// LocationIDs type as the outer one, but fetched under another registry key, so these
        /// items are reached through this class and not through the outer Values.
        /// </summary>
        public static class Tamatown
        {
            static LocationIDs values;

            static LocationID scrollCameras;

            /// <summary>
            /// Separate fetch and separate cache from the outer Values; resolving one catalogue
            /// does not resolve the other.
            /// </summary>
            public static LocationIDs Values { get { if (!values) values= (LocationIDs) EnumRegistry.GetEnum("6eb3b3f33817b4c499bed9777c8e0bee"); return values; } }

            public static LocationID ScrollCameras
            {
                get
                {
                    // The result is an ordinary LocationID, so Component, Get, WaitForAvailable
                    // and the other instance members work on it as on any item of the main
                    // catalogue.
                    if (scrollCameras == null && Values != null)
                        scrollCameras = (LocationID) Values.GetEnumItem("970145a331f109848bb977f6e4963d1d");
                    return scrollCameras;
                }
            }

            static LocationID clothingShopTamagotchiVisual;

            public static LocationID ClothingShopTamagotchiVisual
            {
                get
                {
                    if (clothingShopTamagotchiVisual == null && Values != null)
                        clothingShopTamagotchiVisual = (LocationID) Values.GetEnumItem("1384f3c2b6c7953469587f7eee89f5ec");
                    return clothingShopTamagotchiVisual;
                }
            }

            static LocationID house;

            public static LocationID House
            {
                get
                {
                    // Item of this class's catalogue. It is unrelated to the nested House class
                    // further down, which is a separate static class with its own catalogue.
                    if (house == null && Values != null)
                        house = (LocationID) Values.GetEnumItem("0b8ccedf403f56e4cbd5d07636060249");
                    return house;
                }
            }

            static LocationID clothingShop;

            public static LocationID ClothingShop
            {
                get
                {
                    if (clothingShop == null && Values != null)
                        clothingShop = (LocationID) Values.GetEnumItem("547a4acd995497244ba3f83f5b7e5b10");
                    return clothingShop;
                }
            }

            static LocationID arcade;

            public static LocationID Arcade
            {
                get
                {
                    if (arcade == null && Values != null)
                        arcade = (LocationID) Values.GetEnumItem("3e9f9ecbc03ca8e489a226fb18d743e8");
                    return arcade;
                }
            }

            static LocationID school;

            public static LocationID School
            {
                get
                {
                    if (school == null && Values != null)
                        school = (LocationID) Values.GetEnumItem("fdb15f63d60b5fa4e8bcdb3e3d84879d");
                    return school;
                }
            }

            static LocationID groceryShop;

            public static LocationID GroceryShop
            {
                get
                {
                    if (groceryShop == null && Values != null)
                        groceryShop = (LocationID) Values.GetEnumItem("7a75648f3edaef045996a1b4081a3345");
                    return groceryShop;
                }
            }

            static LocationID bank;

            public static LocationID Bank
            {
                get
                {
                    if (bank == null && Values != null)
                        bank = (LocationID) Values.GetEnumItem("ffa77a81a018d7c409765793adafe5f9");
                    return bank;
                }
            }
        }

        /// <summary>
        /// Accessors for items of the catalogue type in the Memories namespace. The class shares
        /// its simple name with that catalogue type, so the types are written out in full, while
        /// the item casts use the short MemorableMomentLocationID that the using directive
        /// resolves.
        /// </summary>
        public static class MemorableMomentLocationIDs
        {
            static Pelsara.MTF.Memories.MemorableMomentLocationIDs values;

            static Pelsara.MTF.Memories.MemorableMomentLocationID basketballCourt01;

            /// <summary>
            /// Fetched under its own key. Every item accessor in this class returns null while this
            /// catalogue is unregistered.
            /// </summary>
            public static Pelsara.MTF.Memories.MemorableMomentLocationIDs Values { get { if (!values) values= (Pelsara.MTF.Memories.MemorableMomentLocationIDs) EnumRegistry.GetEnum("798f62547fde1d44582c982c4a056ddc"); return values; } }

            public static Pelsara.MTF.Memories.MemorableMomentLocationID BasketballCourt01
            {
                get
                {
                    // Numbered siblings such as BasketballCourt01, Car01 and Car02 are separate
                    // registry items with separate caches. The number is part of the name only and
                    // is not used as an index into the catalogue.
                    if (basketballCourt01 == null && Values != null)
                        basketballCourt01 = (MemorableMomentLocationID) Values.GetEnumItem("e71d03e4d58997a42b7d6bdc41dd47fe");
                    return basketballCourt01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID car01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Car01
            {
                get
                {
                    // The cast throws InvalidCastException if the catalogue returns an item of
                    // another type, so a catalogue that mixes item types breaks here rather than
                    // returning null.
                    if (car01 == null && Values != null)
                        car01 = (MemorableMomentLocationID) Values.GetEnumItem("1a828ff277ce3944ca5912c945c6b9af");
                    return car01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID car02;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Car02
            {
                get
                {
                    if (car02 == null && Values != null)
                        car02 = (MemorableMomentLocationID) Values.GetEnumItem("c18c4750310fc26478091dfbc5c849e9");
                    return car02;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID careerMoment01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID CareerMoment01
            {
                get
                {
                    // CareerMoment01 to CareerMoment03 are fetched one by one. Reading one does
                    // not warm the caches of the others.
                    if (careerMoment01 == null && Values != null)
                        careerMoment01 = (MemorableMomentLocationID) Values.GetEnumItem("7db44d1e4c415f647a7792e88040cde6");
                    return careerMoment01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID careerMoment02;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID CareerMoment02
            {
                get
                {
                    if (careerMoment02 == null && Values != null)
                        careerMoment02 = (MemorableMomentLocationID) Values.GetEnumItem("84c370eca1218fa4c95eb744688614b0");
                    return careerMoment02;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID careerMoment03;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID CareerMoment03
            {
                get
                {
                    if (careerMoment03 == null && Values != null)
                        careerMoment03 = (MemorableMomentLocationID) Values.GetEnumItem("faf4ee80086532646952a59866c184aa");
                    return careerMoment03;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID cinema01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Cinema01
            {
                get
                {
                    if (cinema01 == null && Values != null)
                        cinema01 = (MemorableMomentLocationID) Values.GetEnumItem("5fbca635ef56a624698c54a072272126");
                    return cinema01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID cinema02;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Cinema02
            {
                get
                {
                    if (cinema02 == null && Values != null)
                        cinema02 = (MemorableMomentLocationID) Values.GetEnumItem("ab3ec5a351bab0a4990a2e3b88c154c3");
                    return cinema02;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID dock01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Dock01
            {
                get
                {
                    if (dock01 == null && Values != null)
                        dock01 = (MemorableMomentLocationID) Values.GetEnumItem("ee48463d64feff647b6209bcdc9a3732");
                    return dock01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID drone01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Drone01
            {
                get
                {
                    if (drone01 == null && Values != null)
                        drone01 = (MemorableMomentLocationID) Values.GetEnumItem("f660be986c329e4458afada6149d7bbe");
                    return drone01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID easel01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Easel01
            {
                get
                {
                    if (easel01 == null && Values != null)
                        easel01 = (MemorableMomentLocationID) Values.GetEnumItem("4b7bdf126409db64ea9182807ef283ff");
                    return easel01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID easel02;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Easel02
            {
                get
                {
                    if (easel02 == null && Values != null)
                        easel02 = (MemorableMomentLocationID) Values.GetEnumItem("b636e22dc4e53d0418f404625ce0940a");
                    return easel02;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID ufo01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Ufo01
            {
                get
                {
                    if (ufo01 == null && Values != null)
                        ufo01 = (MemorableMomentLocationID) Values.GetEnumItem("f4b4811f2eb2ce943a6d642715556c00");
                    return ufo01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID footballField01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID FootballField01
            {
                get
                {
                    if (footballField01 == null && Values != null)
                        footballField01 = (MemorableMomentLocationID) Values.GetEnumItem("3326f7a989d334d4cbda0a6d1434ef77");
                    return footballField01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID footballField02;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID FootballField02
            {
                get
                {
                    if (footballField02 == null && Values != null)
                        footballField02 = (MemorableMomentLocationID) Values.GetEnumItem("c323f9b542496124db0522c697adcdf5");
                    return footballField02;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID fountain01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Fountain01
            {
                get
                {
                    // Same lazy lookup. A missing key only makes this property null; it does not
                    // affect the other accessors in this class.
                    if (fountain01 == null && Values != null)
                        fountain01 = (MemorableMomentLocationID) Values.GetEnumItem("5dbff52c3ea4e7b43bc2a75557bd90d6");
                    return fountain01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID homeGarden01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID HomeGarden01
            {
                get
                {
                    if (homeGarden01 == null && Values != null)
                        homeGarden01 = (MemorableMomentLocationID) Values.GetEnumItem("f66c36ad3f0ef1f4a8f05bc107d517a0");
                    return homeGarden01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID hottub01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Hottub01
            {
                get
                {
                    if (hottub01 == null && Values != null)
                        hottub01 = (MemorableMomentLocationID) Values.GetEnumItem("cdedb124f58a9ea4a9e954aca6792d75");
                    return hottub01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID parkTopPlayground02;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID ParkTopPlayground02
            {
                get
                {
                    if (parkTopPlayground02 == null && Values != null)
                        parkTopPlayground02 = (MemorableMomentLocationID) Values.GetEnumItem("5a12e57c4ba7f654e84e0fae8b75e4d9");
                    return parkTopPlayground02;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID picnic01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Picnic01
            {
                get
                {
                    if (picnic01 == null && Values != null)
                        picnic01 = (MemorableMomentLocationID) Values.GetEnumItem("65d3555ee271e114894516f095db3b44");
                    return picnic01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID picnic02;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Picnic02
            {
                get
                {
                    if (picnic02 == null && Values != null)
                        picnic02 = (MemorableMomentLocationID) Values.GetEnumItem("5221d69fa9d33864190bdf46c86d50c9");
                    return picnic02;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID boat01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Boat01
            {
                get
                {
                    if (boat01 == null && Values != null)
                        boat01 = (MemorableMomentLocationID) Values.GetEnumItem("5cac4af10fe87d148aadab4f2d616fca");
                    return boat01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID kiosk01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Kiosk01
            {
                get
                {
                    if (kiosk01 == null && Values != null)
                        kiosk01 = (MemorableMomentLocationID) Values.GetEnumItem("aea9d85fc7fe9ab4ab14f3108d5db322");
                    return kiosk01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID swing01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Swing01
            {
                get
                {
                    if (swing01 == null && Values != null)
                        swing01 = (MemorableMomentLocationID) Values.GetEnumItem("0027b6dee28bc7f4aac804f8f36b0c0e");
                    return swing01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID swing02;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Swing02
            {
                get
                {
                    if (swing02 == null && Values != null)
                        swing02 = (MemorableMomentLocationID) Values.GetEnumItem("8e1dd21610ca9d040b6098e808e266e7");
                    return swing02;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID trainingground01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Trainingground01
            {
                get
                {
                    if (trainingground01 == null && Values != null)
                        trainingground01 = (MemorableMomentLocationID) Values.GetEnumItem("aefd81d8cd116bb4fa931cc2c7716c34");
                    return trainingground01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID trampoline01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Trampoline01
            {
                get
                {
                    if (trampoline01 == null && Values != null)
                        trampoline01 = (MemorableMomentLocationID) Values.GetEnumItem("6fe8120f4c995a449849742fb03e7f82");
                    return trampoline01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID trampoline02;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Trampoline02
            {
                get
                {
                    if (trampoline02 == null && Values != null)
                        trampoline02 = (MemorableMomentLocationID) Values.GetEnumItem("7b1f4c6475b1a544bba3c22d293fb08b");
                    return trampoline02;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID waterToy01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID WaterToy01
            {
                get
                {
                    if (waterToy01 == null && Values != null)
                        waterToy01 = (MemorableMomentLocationID) Values.GetEnumItem("8a677b57f24e55648b76a4a95e652af4");
                    return waterToy01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID hottub02;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Hottub02
            {
                get
                {
                    // Items are looked up by key, not by name, so renaming this property leaves
                    // the lookup unchanged. Changing the key string points it at a different
                    // entry.
                    if (hottub02 == null && Values != null)
                        hottub02 = (MemorableMomentLocationID) Values.GetEnumItem("815d505105656b94ab2398288a6b5f9c");
                    return hottub02;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID boat02;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Boat02
            {
                get
                {
                    if (boat02 == null && Values != null)
                        boat02 = (MemorableMomentLocationID) Values.GetEnumItem("969f020e6a4b8fc48aad755e2723636c");
                    return boat02;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID caroussel01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Caroussel01
            {
                get
                {
                    if (caroussel01 == null && Values != null)
                        caroussel01 = (MemorableMomentLocationID) Values.GetEnumItem("66382374c1917ae4b8ab5e9c0a216bb1");
                    return caroussel01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID tent01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Tent01
            {
                get
                {
                    if (tent01 == null && Values != null)
                        tent01 = (MemorableMomentLocationID) Values.GetEnumItem("4667e3c6b4edf884bb7c93de7ae8c8b5");
                    return tent01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID pool01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Pool01
            {
                get
                {
                    if (pool01 == null && Values != null)
                        pool01 = (MemorableMomentLocationID) Values.GetEnumItem("3f613fc7eb20ee248b25edc928e1c8ce");
                    return pool01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID barrelOrgan01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID BarrelOrgan01
            {
                get
                {
                    if (barrelOrgan01 == null && Values != null)
                        barrelOrgan01 = (MemorableMomentLocationID) Values.GetEnumItem("4d683f74508ef1d4f9aa5eb5bfeac5ca");
                    return barrelOrgan01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID sunChair01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID SunChair01
            {
                get
                {
                    if (sunChair01 == null && Values != null)
                        sunChair01 = (MemorableMomentLocationID) Values.GetEnumItem("103aabdf6511ccc42bfe63947ca7b8cb");
                    return sunChair01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID minigolf01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Minigolf01
            {
                get
                {
                    if (minigolf01 == null && Values != null)
                        minigolf01 = (MemorableMomentLocationID) Values.GetEnumItem("461ae1b6d7807704aa5439d9fda8242f");
                    return minigolf01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID tent02;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Tent02
            {
                get
                {
                    if (tent02 == null && Values != null)
                        tent02 = (MemorableMomentLocationID) Values.GetEnumItem("938f8dadf8270fc4e9b5d0e8596a479a");
                    return tent02;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID appletree01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Appletree01
            {
                get
                {
                    if (appletree01 == null && Values != null)
                        appletree01 = (MemorableMomentLocationID) Values.GetEnumItem("bd1f7b3317491964fbbe6467a310be34");
                    return appletree01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID appletree02;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Appletree02
            {
                get
                {
                    if (appletree02 == null && Values != null)
                        appletree02 = (MemorableMomentLocationID) Values.GetEnumItem("90ae20d3ff196e94dbc03c6e7764d825");
                    return appletree02;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID baseball01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Baseball01
            {
                get
                {
                    if (baseball01 == null && Values != null)
                        baseball01 = (MemorableMomentLocationID) Values.GetEnumItem("af69aaf20659af3488df600b51a6439b");
                    return baseball01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID teacupride01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Teacupride01
            {
                get
                {
                    if (teacupride01 == null && Values != null)
                        teacupride01 = (MemorableMomentLocationID) Values.GetEnumItem("07e9d59ee690217408c39aa96235d30d");
                    return teacupride01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID submarine01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Submarine01
            {
                get
                {
                    if (submarine01 == null && Values != null)
                        submarine01 = (MemorableMomentLocationID) Values.GetEnumItem("b45e5a3e516bad941bb1b413363fb437");
                    return submarine01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID chemistrySet01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID ChemistrySet01
            {
                get
                {
                    if (chemistrySet01 == null && Values != null)
                        chemistrySet01 = (MemorableMomentLocationID) Values.GetEnumItem("20e6c45ce70f37042b6c26349f6bbbeb");
                    return chemistrySet01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID rocket01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Rocket01
            {
                get
                {
                    if (rocket01 == null && Values != null)
                        rocket01 = (MemorableMomentLocationID) Values.GetEnumItem("b3561d4f88990574ab052d7eb5c97433");
                    return rocket01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID sandbox01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Sandbox01
            {
                get
                {
                    if (sandbox01 == null && Values != null)
                        sandbox01 = (MemorableMomentLocationID) Values.GetEnumItem("349e69cdde021544281c3ab1c1d371ee");
                    return sandbox01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID campfire01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Campfire01
            {
                get
                {
                    if (campfire01 == null && Values != null)
                        campfire01 = (MemorableMomentLocationID) Values.GetEnumItem("d076a897cd8e0724484f271611c246e1");
                    return campfire01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID sidewalkChalk01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID SidewalkChalk01
            {
                get
                {
                    if (sidewalkChalk01 == null && Values != null)
                        sidewalkChalk01 = (MemorableMomentLocationID) Values.GetEnumItem("04c1d567153db1b48b475cfd3179710e");
                    return sidewalkChalk01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID waterPistols01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID WaterPistols01
            {
                get
                {
                    if (waterPistols01 == null && Values != null)
                        waterPistols01 = (MemorableMomentLocationID) Values.GetEnumItem("4398b27b8510460419cb31acea264d95");
                    return waterPistols01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID barbecue01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Barbecue01
            {
                get
                {
                    if (barbecue01 == null && Values != null)
                        barbecue01 = (MemorableMomentLocationID) Values.GetEnumItem("f07a588ca6533374083f77d095e23865");
                    return barbecue01;
                }
            }
            static Pelsara.MTF.Memories.MemorableMomentLocationID surfboard01;

            public static Pelsara.MTF.Memories.MemorableMomentLocationID Surfboard01
            {
                get
                {
                    // Last accessor of the class, following the same lazy pattern against the same
                    // catalogue.
                    if (surfboard01 == null && Values != null)
                        surfboard01 = (MemorableMomentLocationID) Values.GetEnumItem("7bea2be1d53717141a75684ebd557af8");
                    return surfboard01;
                }
            }
        }

        /// <summary>
        /// Exposes only the Effects catalogue itself. It declares no item accessors, so callers
        /// obtain items from the returned catalogue on their own.
        /// </summary>
        public static class EffectLocationIDs
        {
            static Pelsara.MTF.Effects.EffectLocationIDs values;

            /// <summary>
            /// Same lazy fetch under this catalogue's own key; the type is fully qualified because
            /// the nested class shares its simple name.
            /// </summary>
            public static Pelsara.MTF.Effects.EffectLocationIDs Values { get { if (!values) values= (Pelsara.MTF.Effects.EffectLocationIDs) EnumRegistry.GetEnum("82edcb20d24b69145b0a781b837faab5"); return values; } }
        }

        /// <summary>
        /// A third LocationIDs catalogue, under a key distinct from both the main one and the one
        /// in Tamatown. Its items are reached only through this class.
        /// </summary>
        public static class House
        {
            static LocationIDs values;

            static LocationID eggOpeningMametchi;

            /// <summary>
            /// Separate cache from the other two LocationIDs catalogues; it is fetched only when
            /// its single item is first read.
            /// </summary>
            public static LocationIDs Values { get { if (!values) values= (LocationIDs) EnumRegistry.GetEnum("38a7655f3928c4e47abe0bce66d033ec"); return values; } }

            public static LocationID EggOpeningMametchi
            {
                get
                {
                    // Returns null until both this catalogue and the item resolve. The first
                    // success is kept for every later read.
                    if (eggOpeningMametchi == null && Values != null)
                        eggOpeningMametchi = (LocationID) Values.GetEnumItem("7f7b1f9f8ddeada448af9b7743d3c3d1");
                    return eggOpeningMametchi;
                }
            }
        }

        /// <summary>
        /// Item of the main LocationID catalogue, like the two accessors near the top of the class.
        /// It reads through the outer Values, not through any nested class.
        /// </summary>
        public static LocationID EasterEggGozarutchi
        {
            get
            {
                if (easterEggGozarutchi == null && Values != null)
                    easterEggGozarutchi = (LocationID) Values.GetEnumItem("c1d2374cece65c343a951a49f3e651ad");
                return easterEggGozarutchi;
            }
        }

        /// <summary>
        /// Backing cache for the property above. It is declared after its use; a static field
        /// without an initializer starts as null whatever its place in the text, so the order has
        /// no effect.
        /// </summary>
        static LocationID easterEggGozarutchi;
    }
}
