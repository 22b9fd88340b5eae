/*
 * Renders a snapshot of either a pooled prefab resource or a given GameObject into a RenderTexture
 * and exposes it as a loadable texture. Load chooses the source by whether the GameObject field is
 * set. For a GameObject flagged as a prefab, it shoots a temporary instance and destroys it
 * afterwards. Otherwise it fetches the pooled prefab through Get and shoots that. The texture held
 * from the previous Load is handed back to the renderer, and whatever the renderer returns is
 * kept. Unload releases that texture and clears the field, so IsLoaded is true only between a Load
 * and the next Unload.
 */
using System.Collections.Generic;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.ResourceAssets.Types;
using Pelsara.MTF.Snapshots.Camera;
using Pelsara.MTF.Visuals.Lighting;
using UnityEngine;

namespace Pelsara.MTF.Snapshots
{
    public class SnapshotTexture : ILoadableTexture, ILoadableWithDependencies
    {
        /// <summary>
        /// Set only by the GameObject constructor; being non-null selects the GameObject path in
        /// Load and the first format in ToString.
        /// </summary>
        private readonly GameObject gameObject;
        /// <summary>
        /// Set only by the prefab-resource constructor and null otherwise.
        /// </summary>
        private readonly ResourcePooledGameObject prefabResource;

        /// <summary>
        /// Null until the first Load. On each later Load it is passed back into the renderer, and
        /// the returned texture replaces it.
        /// </summary>
        private RenderTexture renderTexture;

        private readonly SnapshotCameraLocationID snapshotCameraLocationID;
        private readonly SnapshotSize size;
        /// <summary>
        /// Only when true does Load shoot a temporary instance instead of gameObject itself.
        /// </summary>
        private readonly bool gameObjectIsPrefab;
        private readonly ILoadable[] loadingDependencies;

        private readonly LightingConfiguration lightingConfiguration;


        //=== constructors ===================================================
        public SnapshotTexture(ResourcePooledGameObject prefabResource, SnapshotCameraLocationID snapshotCameraLocationID, LightingConfiguration lightingConfiguration, SnapshotSize size)
        {
            this.prefabResource = prefabResource;
            this.snapshotCameraLocationID = snapshotCameraLocationID;
            this.lightingConfiguration = lightingConfiguration;
            this.size = size;

            // The prefab resource is listed as the single loading dependency, because Load reads
            // it through Get.
            this.loadingDependencies = new ILoadable[] { prefabResource };
        }

        public SnapshotTexture(GameObject gameObject, SnapshotCameraLocationID snapshotCameraLocationID, LightingConfiguration lightingConfiguration, SnapshotSize size, bool isPrefab = false)
        {
            this.gameObjectIsPrefab = isPrefab;

            this.gameObject = gameObject;
            this.snapshotCameraLocationID = snapshotCameraLocationID;
            this.lightingConfiguration = lightingConfiguration;
            this.size = size;

            // An empty array rather than null, so LoadingDependencies yields zero items for a
            // GameObject source.
            this.loadingDependencies = new ILoadable[0];
        }

        //=== methods ========================================================

        //=== ILoadable =====
        void ILoadable.Load()
        {
            if (gameObject != null)
            {
                GameObject tempGameObject = gameObject;

                if (gameObjectIsPrefab)
                {
                    // The shot is taken of a fresh instance, so the prefab asset passed in is not
                    // the object placed in front of the snapshot camera.
                    tempGameObject = Object.Instantiate(gameObject);
                }

                renderTexture = SnapshotSystem.Renderer.ShootGameObject(tempGameObject, snapshotCameraLocationID, lightingConfiguration, size, renderTexture);

                if (gameObjectIsPrefab)
                {
                    // Unity's Object.Destroy is deferred, so the temporary instance stays in the
                    // scene until the end of the current frame.
                    Object.Destroy(tempGameObject);
                }
            }
            else
            {
                // The prefab path needs prefabResource to be loaded, because Get is called here
                // directly.
                renderTexture = SnapshotSystem.Renderer.ShootPrefab(prefabResource.Get(), snapshotCameraLocationID, lightingConfiguration, size, renderTexture);
            }
        }

        void ILoadable.Unload()
        {
            // This guard makes Unload a no-op when nothing is held, so calling it twice does not
            // release anything twice.
            if (renderTexture == null) { return; }

            RenderTextures.SafeRelease(renderTexture);
            // Clearing the field makes IsLoaded false, and the next Load then passes null to the
            // renderer.
            renderTexture = null;
        }

        bool ILoadable.IsLoaded
        {
            get { return renderTexture != null; }
        }

        //=== ILoadableTexture ===
        TextureOrSprite ILoadableTexture.Texture
        {
            get { return renderTexture; }
        }


        //=== ILoadableWithDependencies =====
        public void GetLoadingDependencies(IList<ILoadable> dependencies)
        {
            // Unlike the LoadingDependencies property, this adds the prefabResource field
            // whichever constructor built the object.
            dependencies.Add(prefabResource);
        }

        ILoadable[] ILoadableWithDependencies.LoadingDependencies
        {
            get { return loadingDependencies; }
        }

        //=== Object ===
        public override string ToString()
        {
            if (gameObject != null)
            {
                // The GameObject source is named by its scene name, while the prefab source relies
                // on the resource's own ToString.
                return "GUITexture from " + snapshotCameraLocationID.Name + " of " + gameObject.name;
            }
            else
            {
                return "GUITexture of " + snapshotCameraLocationID.Name + " of " + prefabResource;
            }
        }
    }
}
