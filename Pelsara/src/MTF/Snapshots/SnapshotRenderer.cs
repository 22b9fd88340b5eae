/*
 * Renders an object from a snapshot camera location into a render texture, either once or as a
 * live stream. ShootPrefab and ShootGameObject go through Shoot, which places the object under the
 * location's pivot, freezes its animators, applies its SnapshotSettings, renders one frame under
 * temporary lighting and then undoes its layer, animator and parenting changes. StreamPrefab
 * attaches a pooled instance to this renderer's camera, which draws every frame into a supplied
 * texture; StreamPrefabFullscreen shows it through the fullscreen camera as the camera
 * controller's override. Each kind of stream ends through its own explicit CloseStream.
 */
using System.Collections.Generic;
using DG.Tweening;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Services;
using Pelsara.Framework.SubPrefab;
using Pelsara.MTF.AssetBundles;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.General;
using Pelsara.MTF.Snapshots.Camera;
using Pelsara.MTF.Visuals.Lighting;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.MTF.Snapshots
{
    /// <summary>
    /// Each interface gets a separate explicit CloseStream: one for pooled instances streaming into
    /// a texture, one for the shared fullscreen stream.
    /// </summary>
    public class SnapshotRenderer : MonoBehaviour, IOnDespawn, ISingletonSnapshotRenderer, IRendererInstance
    {
        [SerializeField]
        private AspectCamera snapshotCamera;

        [SerializeField] 
        private AspectCamera fullscreenCamera;

        /// <summary>
        /// Location used by the fullscreen stream, kept so closing that stream can take the
        /// instance back off its pivot.
        /// </summary>
        private SnapshotCameraPositionComponent livePrefabCameraPositionComponent;

        /// <summary>
        /// Pooled instance of the prefab currently streamed; null once a stream is closed or the
        /// renderer despawns.
        /// </summary>
        private GameObject livePrefabInstance;
        
        private bool isStreaming;
        
        /// <summary>
        /// Vertical spacing between streaming renderers, so their cameras and instances sit apart.
        /// </summary>
        private const float YOFFSET_BETWEEN_RENDERS = 30f;
        
        /// <summary>
        /// Original layer of every object touched by StoreLayers; filled by StoreLayers and emptied
        /// by RestoreLayers.
        /// </summary>
        private readonly Dictionary<GameObject, int> gameObjectsToLayers = new Dictionary<GameObject, int>();
        
        private readonly List<Transform> childrenTransforms = new List<Transform>();
        
        /// <summary>
        /// Animators under the shot object and their previous enabled flags, kept at matching
        /// indices for the length of one shot.
        /// </summary>
        private readonly List<Animator> cachedAnimators = new List<Animator>();
        private readonly List<bool> cachedAnimatorsEnabled = new List<bool>();

        /// <summary>
        /// Shared by all renderers, in the order they started local streams; their positions are
        /// assigned from this order.
        /// </summary>
        private static readonly List<SnapshotRenderer> localStreamingRenderers =
            new List<SnapshotRenderer>();

        /// <summary>
        /// Shared reusable buffer, cleared before and after each use so no listener carries over
        /// between shots.
        /// </summary>
        private static readonly List<IOnBeforeSnapshot> onBeforeSnapshotListeners = new List<IOnBeforeSnapshot>();

        public bool IsStreaming => isStreaming;

        private void Awake()
        {
            var camera = snapshotCamera.GetComponent<UnityEngine.Camera>();
            // Kept disabled so it draws only when Render is called or a local stream switches it
            // on.
            camera.enabled = false;
            camera.targetTexture = null;
        }

        public RenderTexture ShootPrefab(GameObject targetPrefab,
            SnapshotCameraLocationID targetCameraLocationId, LightingConfiguration lightingConfiguration, SnapshotSize size, RenderTexture targetTexture = null)
        {
            if (targetPrefab == null)
            {
                Debug.LogError("Tried to snapshot a null-prefab");
                return null;
            }
            
            // The pooled copy is shot and then returned to the pool, so the caller keeps only the
            // texture.
            var targetGameObject = SimplePool.Spawn(targetPrefab);
            targetGameObject.SetActive(true);

            var result = Shoot(targetGameObject, targetCameraLocationId, lightingConfiguration, targetTexture, size);
            
            SimplePool.Despawn(targetGameObject);
            
            return result;
        }
        
        public RenderTexture ShootGameObject(GameObject targetGameObject,
            SnapshotCameraLocationID targetCameraLocationId, LightingConfiguration lightingConfiguration, SnapshotSize size, RenderTexture targetTexture = null)
        {           
            // Where the object lived is saved so Shoot's reparenting, its transform reset and the
            // deactivation on removal from the pivot can be undone.
            var transform = targetGameObject.transform;
            var originalParent = transform.parent;
            var originalPosition = transform.localPosition;
            var originalRotation = transform.localRotation;
            var originalScale = transform.localScale;
            var originalObjectState = targetGameObject.activeSelf;

            targetGameObject.SetActive(true);
            
            var result = Shoot(targetGameObject, targetCameraLocationId, lightingConfiguration, targetTexture, size);

            // Reparented with worldPositionStays false so the saved local values below restore the
            // same placement.
            transform.SetParent(originalParent, false);
            transform.localPosition = originalPosition;
            transform.localRotation = originalRotation;
            transform.localScale = originalScale;
            
            // Also needed because removal from the pivot during Shoot leaves the object inactive.
            targetGameObject.SetActive(originalObjectState);

            return result;
        }

        private RenderTexture Shoot(GameObject targetGameObject,
            SnapshotCameraLocationID targetCameraLocationId, LightingConfiguration lightingConfiguration, RenderTexture targetTexture, SnapshotSize size)
        {
            var camera = targetCameraLocationId.Get<SnapshotCameraPositionComponent>();

            // Scene instances first call Instantiate on every SubPrefab child, inactive ones
            // included.
            if (!targetGameObject.IsPrefab())
            {
                var recurrentPrefabs = targetGameObject.GetComponentsInChildren<Pelsara.Framework.SubPrefab.SubPrefab>(true);
                foreach (var recurrentPrefab in recurrentPrefabs)
                {
                    recurrentPrefab.Instantiate();
                }
            }   
            // Layers are saved before SetupTargetLayer changes them; RestoreLayers near the end
            // puts them back.
            StoreLayers(targetGameObject);
            
            // Setup objects
            SetupCamera(camera);
            SetupTargetLayer(targetGameObject, camera.Composition);
            // Parents the object under the location's pivot, hiding whatever the pivot showed
            // before, then zeroes its local transform.
            camera.AddObject(targetGameObject);            
            targetGameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            targetGameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            targetGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            // Animators are switched off so they cannot change the pose set below; their previous
            // flags are put back after rendering.
            targetGameObject.GetComponentsInChildren(cachedAnimators);
            cachedAnimatorsEnabled.Clear();
            cachedAnimatorsEnabled.Capacity = cachedAnimators.Count;
            
            for (var i = 0; i < cachedAnimators.Count; i++)
            {
                var animator = cachedAnimators[i];
                cachedAnimatorsEnabled.Add(animator.enabled);
                animator.enabled = false;
            }
            
            // Apply pose & position settings (position, scale) if configured on the fetched prefab
            var snapshotSettings = targetGameObject.GetComponent<SnapshotSettings>();
            // Runs after the reset, so any per-location overrides replace the zeroed transform.
            if (snapshotSettings != null)
            {
                snapshotSettings.ApplySettings(targetCameraLocationId);
            }

            // Notify object that may be observing this snapshot behaviour
            onBeforeSnapshotListeners.Clear();
            // Listeners are gathered from the whole hierarchy and called once the object is
            // placed, posed and on its snapshot layer.
            targetGameObject.GetComponentsInChildren(onBeforeSnapshotListeners);
            for (var i = 0; i < onBeforeSnapshotListeners.Count; i++)
            {
                var item = onBeforeSnapshotListeners[i];
                item.OnBeforeSnapshot();
            }
            onBeforeSnapshotListeners.Clear();
            
            // Setup TargetTexture
            if (targetTexture == null)
            {
                // A new texture is made only when the caller passed none; that texture then
                // belongs to the caller.
                targetTexture = CreateRenderTexture(targetGameObject, size);
            }

            // Render objects
            snapshotCamera.Camera.enabled = false;
            snapshotCamera.Camera.targetTexture = targetTexture;
            snapshotCamera.UpdateAspectRatioFoV();
            
            // The snapshot lighting lasts only for this one Render call.
            LightingController.Instance.ApplyLighting(lightingConfiguration);
            snapshotCamera.Camera.Render();
            LightingController.Instance.RestoreLighting();
            
            // Animators get their flags back by index, in the same order they were cached.
            snapshotCamera.Camera.targetTexture = null;
            for (var i = 0; i < cachedAnimators.Count; i++)
            {
                cachedAnimators[i].enabled = cachedAnimatorsEnabled[i];
            }
            cachedAnimatorsEnabled.Clear();
            cachedAnimators.Clear();
            
            // Restore objects
            RestoreLayers();
            
            // Removal deactivates the object and reactivates whatever the pivot showed before.
            camera.RemoveObject(targetGameObject);
            
            return targetTexture;
        }

        /// <summary>
        /// A SnapshotTextureSettings component on the object decides the texture when present;
        /// otherwise a default texture for the size is created.
        /// </summary>
        private static RenderTexture CreateRenderTexture(GameObject gameObject, SnapshotSize size)
        {
            RenderTexture result;
            var settings = gameObject.GetComponent<SnapshotTextureSettings>();
            if (settings == null)
            {
                result = SnapshotTextureSettings.CreateDefaultTexture(size);
            }
            else
            {
                result = settings.CreateTexture(size);
            }
            
            return result;
        }

        private void RestoreLayers()
        {
            foreach (var keyValuePair in gameObjectsToLayers)
            {
                keyValuePair.Key.layer = keyValuePair.Value;
            }

            gameObjectsToLayers.Clear();
        }

        /// <summary>
        /// Inactive children are included. Dictionary.Add throws on an object already stored, so
        /// each StoreLayers needs a RestoreLayers before the next one.
        /// </summary>
        private void StoreLayers(GameObject gameObjectInstance)
        {
            gameObjectInstance.GetComponentsInChildren(true, childrenTransforms);
            
            foreach (var childTransform in childrenTransforms)
            {
                gameObjectsToLayers.Add(childTransform.gameObject, childTransform.gameObject.layer);
            }
            
            childrenTransforms.Clear();
        }

        /// <summary>
        /// Copies world position, rotation and field of view from the location to the given camera;
        /// Horizontal fixation maps to a lerp of 0, every other mode to 1.
        /// </summary>
        private void SetupCamera(AspectCamera targetCamera, SnapshotCameraPositionComponent cameraCompositionComponent)
        {
            targetCamera.transform.position = cameraCompositionComponent.Position;
            targetCamera.transform.eulerAngles = cameraCompositionComponent.Rotation.eulerAngles;
            targetCamera.FixateFieldOfViewLerp = cameraCompositionComponent.FixateFieldOfViewMode == FixateFieldOfViewMode.Horizontal ? 0 : 1;
            targetCamera.FieldOfView = cameraCompositionComponent.FieldOfView;

            // ObjectOnly draws only the snapshot layer mask, FullScene the default mask; an
            // unknown composition only logs and leaves the mask as it was.
            switch (cameraCompositionComponent.Composition)
            {
                case SnapshotCompositionType.ObjectOnly:
                    snapshotCamera.Camera.cullingMask = Layers.SNAPSHOT_MASK;           
                    break;
                
                case SnapshotCompositionType.FullScene:
                    snapshotCamera.Camera.cullingMask = Layers.DEFAULT_MASK;
                    break;
                
                default:
                    Debug.LogError("Unknown targetComposition: " + cameraCompositionComponent.Composition);
                    break;
            }
        }
        
        private void SetupCamera(SnapshotCameraPositionComponent cameraCompositionComponent)
        {
            SetupCamera(snapshotCamera, cameraCompositionComponent);
        }

        /// <summary>
        /// Moves the whole hierarchy onto the layer its composition draws; any other composition
        /// leaves layers untouched.
        /// </summary>
        private static void SetupTargetLayer(GameObject targetObject, SnapshotCompositionType targetComposition)
        {
            switch (targetComposition)
            {
                case SnapshotCompositionType.ObjectOnly:
                    targetObject.SetLayerRecursive(Layers.SNAPSHOT);
                    break;
                
                case SnapshotCompositionType.FullScene:
                    targetObject.SetLayerRecursive(Layers.DEFAULT);
                    break;
            }
        }

        /// <summary>
        /// Expects livePrefabInstance to be set already; puts it under the location's pivot and
        /// hands rendering to the fullscreen camera through the camera controller.
        /// </summary>
        private void StreamFullscreen(SnapshotCameraLocationID targetCameraLocationId)
        {
            livePrefabCameraPositionComponent = targetCameraLocationId.Get<SnapshotCameraPositionComponent>();

            SetupCamera(fullscreenCamera, livePrefabCameraPositionComponent);

            livePrefabCameraPositionComponent.AddObject(livePrefabInstance);

            isStreaming = true;

            Services.CameraController.SetOverrideCamera(fullscreenCamera);
        }
        
        public void StreamPrefabFullscreen(GameObject targetPrefab,
            SnapshotCameraLocationID targetCameraLocationId)
        {
            // Snapshot prefab
            livePrefabInstance = SimplePool.Spawn(targetPrefab);

            // Placed beside the location object with a reset local transform, so the settings
            // overrides below are relative to that parent.
            livePrefabInstance.transform.SetParent(targetCameraLocationId.GameObject.transform.parent, false);
            livePrefabInstance.transform.ResetLocal();
            
            // Apply pose & position settings (position, scale) if configured on the fetched prefab
            var snapshotSettings = livePrefabInstance.GetComponent<SnapshotSettings>();
            if (snapshotSettings != null)
            {
                snapshotSettings.ApplySettings(targetCameraLocationId);
            }

            StreamFullscreen(targetCameraLocationId);
        }

        /// <summary>
        /// SetupCamera places the camera at the location in world space; the instance is then
        /// attached to the camera keeping its world pose, and moving the camera back to its
        /// parent's origin takes the instance along, so framing is unchanged but the pair sits at
        /// this renderer's offset.
        /// </summary>
        private void Stream(SnapshotCameraLocationID targetCameraLocationId, RenderTexture renderTexture)
        {
            var location = targetCameraLocationId.Get<SnapshotCameraPositionComponent>();

            SetupCamera(snapshotCamera, location);
            StoreLayers(livePrefabInstance);
            SetupTargetLayer(livePrefabInstance, location.Composition);

            livePrefabInstance.transform.SetParent(snapshotCamera.transform, true);
            snapshotCamera.transform.localPosition = Vector3.zero;
            snapshotCamera.transform.localRotation = Quaternion.identity;

            snapshotCamera.Camera.targetTexture = renderTexture;
            snapshotCamera.UpdateAspectRatioFoV();
            // Enabled so it draws into the texture every frame until the stream is closed.
            snapshotCamera.Camera.enabled = true;
            
            isStreaming = true;
        }
        
        public void StreamPrefab(GameObject targetPrefab,
            SnapshotCameraLocationID targetCameraLocationId, SnapshotSize size, RenderTexture renderTexture)
        {
            // Snapshot prefab
            livePrefabInstance = SimplePool.Spawn(targetPrefab);
            
            RegisterLocalStreamingRenderer();
            
            livePrefabInstance.transform.SetParent(targetCameraLocationId.GameObject.transform.parent, false);
            livePrefabInstance.transform.ResetLocal();
            
            // Apply pose & position settings (position, scale) if configured on the fetched prefab
            var snapshotSettings = livePrefabInstance.GetComponent<SnapshotSettings>();
            if (snapshotSettings != null)
            {
                snapshotSettings.ApplySettings(targetCameraLocationId);
            }

            Stream(targetCameraLocationId, renderTexture);
        }

        /// <summary>
        /// Repositions every registered renderer, not only this one: with three registered they sit
        /// at local y 30, 60 and 90 in list order.
        /// </summary>
        private void RegisterLocalStreamingRenderer()
        {
            localStreamingRenderers.Add(this);
            
            var startingLocalPosition =  Vector3.zero;
            startingLocalPosition.y += YOFFSET_BETWEEN_RENDERS;
            
            for (var i = 0; i < localStreamingRenderers.Count; i++)
            {               
                localStreamingRenderers[i].transform.localPosition = startingLocalPosition;
                startingLocalPosition.y += YOFFSET_BETWEEN_RENDERS;
            }
        }

        /// <summary>
        /// The remaining renderers keep their positions until the next registration spaces them
        /// again.
        /// </summary>
        private void RemoveLocalStreamingRenderer()
        {
            localStreamingRenderers.Remove(this);
        }

        /// <summary>
        /// Shared part of both close paths: clears the streaming flag and returns any instance to
        /// the pool.
        /// </summary>
        private void CloseStream()
        {
            isStreaming = false;
            
            if(livePrefabInstance != null)
            {
                SimplePool.Despawn(livePrefabInstance);
                livePrefabInstance = null;
            }
        }
        
        /// <summary>
        /// Texture stream path: also restores layers changed by Stream, leaves the spacing list and
        /// stops the camera's per-frame rendering.
        /// </summary>
        void IRendererInstance.CloseStream()
        {
            CloseStream();
            RestoreLayers();
            
            RemoveLocalStreamingRenderer();
            
            snapshotCamera.Camera.enabled = false;
        }
        
        /// <summary>
        /// Fullscreen path: takes the instance off the pivot first, which deactivates it and
        /// reshows the previous object, then despawns it and drops the camera override if the
        /// fullscreen camera component is enabled.
        /// </summary>
        void ISingletonSnapshotRenderer.CloseStream()
        {
            if (livePrefabCameraPositionComponent != null)
            {
                livePrefabCameraPositionComponent.RemoveObject(livePrefabInstance);
                livePrefabCameraPositionComponent = null;
            }

            CloseStream();
            
            if (fullscreenCamera.enabled)
            {
                Services.CameraController.DisableCameraOverride();
            }
        }
        
        /// <summary>
        /// Pool cleanup: puts back any stored layers and returns a live streamed instance to the
        /// pool.
        /// </summary>
        public void OnDespawn()
        {
            RestoreLayers();
            if(livePrefabInstance != null)
            {
                SimplePool.Despawn(livePrefabInstance);
                livePrefabInstance = null;
            }
        }
    }
}
