/*
 * Owns the renderer template and hands out pooled copies of it. Awake hides the template and waits
 * until every snapshot camera location ID is available before calling RegisterInstance. Renderer
 * gives one shared default renderer in play mode and the template itself outside it; Acquire and
 * Release manage extra renderers for callers.
 */
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.MTF.Snapshots
{
    using General;
    using Camera;

    public sealed class SnapshotSystem : SingletonBehaviour<SnapshotSystem>
    {
        [SerializeField] private SnapshotRenderer template;
        
        private SnapshotRenderer defaultRenderer;
        
        public static ISingletonSnapshotRenderer Renderer => Instance.GetRenderer();

        protected override void Awake()
        {
            template.gameObject.SetActive(false);
            WaitForAllCameraLocations();
        }

        private void WaitForAllCameraLocations()
        {
            // One flag per location; each callback marks its slot, and only the last to arrive
            // finds all flags set and registers. With no location IDs, no callback runs and
            // registration never happens.
            var readyValues = new bool[SnapshotCameraLocationID.Values.Count];
                
            for (var index = 0; index < SnapshotCameraLocationID.Values.Count; index++)
            {
                var enumItem = SnapshotCameraLocationID.Values[index];

                var index1 = index;
                enumItem.WaitForAvailable(() =>
                {
                    readyValues[index1] = true;

                    foreach (var ready in readyValues)
                    {
                        if (!ready)
                        {
                            return;
                        }
                    }

                    RegisterInstance();
                });
            }
        }

        public ISingletonSnapshotRenderer GetEditorRenderer()
        {
            if (Application.isPlaying)
            {
                return GetRenderer();
            }

            return template;
        }

        private SnapshotRenderer GetRenderer()
        {
            if (!Application.isPlaying)
            {
                return template;
            }

            if (defaultRenderer == null)
            {
                defaultRenderer = (SnapshotRenderer) Acquire();
            }

            return defaultRenderer;
        }

        public static IRendererInstance Acquire()
        {
            var renderer = SimplePool.Spawn(Instance.template, Instance.transform);
            return renderer;
        }

        /// <summary>
        /// Closes an open stream through the texture stream path before despawning; the cast means
        /// only SnapshotRenderer instances can be released.
        /// </summary>
        public static void Release(IRendererInstance renderer)
        {
            if (renderer.IsStreaming)
            {
                renderer.CloseStream();
            }
            
            SimplePool.Despawn((SnapshotRenderer)renderer);            
        }
    }
}
