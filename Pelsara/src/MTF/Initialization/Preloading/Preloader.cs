/*
 * Keeps food item GUI textures loaded from start-up onward. Once its dependencies are ready, it
 * starts loading each food item's texture, records it and reports ready to the Initializer. It
 * answers the loader's unload check with false for every recorded texture, so those textures are
 * kept.
 */
using System.Collections.Generic;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.General;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Snapshots;
using Pelsara.MTF.Visuals.Lighting;
using UnityEngine;

namespace Pelsara.MTF.Initialization.Preloading
{
    [NeedsInitializing]
    [DependsOn(typeof(SnapshotSystem))]
    [DependsOn(typeof(LightingController))]
    public class Preloader : MonoBehaviour
    {
        private readonly HashSet<ILoadable> preloadedLoadables = new HashSet<ILoadable>();

        private void Awake()
        {
            // Subscribed before the wait, so each texture is protected from unloading as soon as
            // it is recorded.
            Loader.OnCanUnloadCheckEvent += OnCanUnloadCheck;

            this.WaitForDependencies(Initialize);
        }

        private void Initialize()
        {
            PreloadFoodItems();

            Initializer.ReportSystemReady(this);
        }

        private void PreloadFoodItems()
        {
            for (int i = 0; i < FoodItem.Values.Count; i++)
            {
                var foodItem = FoodItem.Values[i];

                var textureLoadable = foodItem.GUITexture;
                preloadedLoadables.Add(textureLoadable);

                Loader.Load(textureLoadable);
            }
        }

        private bool OnCanUnloadCheck(ILoadable loadable)
        {
            return preloadedLoadables.Contains(loadable) == false;
        }
    }
}
