/*
 * Holds per-location transform overrides for an object, plus an optional animation pose, and
 * applies the entry matching a camera location when the object is shot or streamed. A location
 * without an entry gets an identity local transform. AddSettings grows the list without
 * duplicates, and OnValidate looks for the character sub-prefab the pose needs.
 */
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Enums;
using Pelsara.MTF.AssetBundles;
using Pelsara.MTF.Snapshots.Camera;
using UnityEngine;

namespace Pelsara.MTF.Snapshots
{
    public class SnapshotSettings : MonoBehaviour
    {        
        [SerializeField]
        private CameraLocationPositionSettings[] definedSettings;

        [SerializeField] 
        private bool applyAnimationPose;
        
        [SerializeField, HideIf("applyAnimationPose", false)] 
        private AnimationClip animationClip;
        
        [SerializeField, HideIf("applyAnimationPose", false)] 
        private float animationClipTime;
        
        [SerializeField, HideIf("applyAnimationPose", false)] 
        private CharacterAssetBundleSubPrefab characterAssetBundleSubPrefab;

        /// <summary>
        /// Never returns an empty array: when unset or empty, the field is replaced by one entry
        /// for the Default location with unit scale.
        /// </summary>
        public CameraLocationPositionSettings[] DefinedSettings
        {
            get
            {
                if (definedSettings == null || definedSettings.Length == 0)
                {
                    definedSettings = new CameraLocationPositionSettings[1];
                    definedSettings[0] = new CameraLocationPositionSettings();
                    definedSettings[0].cameraID = SnapshotCameraLocationID.Default;
                    definedSettings[0].localScale = Vector3.one;
                }

                return definedSettings;
            }
        }

        /// <summary>
        /// Reads the serialized array directly, not through DefinedSettings; the first entry whose
        /// camera ID equals the target, compared as EnumItem, wins.
        /// </summary>
        public void ApplySettings(SnapshotCameraLocationID targetCameraLocationId)
        {
            var settingsItem = definedSettings.FirstOrDefault(positionSettings =>
                positionSettings.cameraID == (EnumItem) targetCameraLocationId);
            
            // If there is no specific settings defined for the target camera location, we use default transform settings
            if (settingsItem == null)
            {
                transform.localPosition = new Vector3(0f, 0f, 0f);
                transform.localScale = new Vector3(1f, 1f, 1f);
                transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                return;
            }
            
            // Apply transform value overrides
            transform.localPosition = settingsItem.localPosition;
            transform.localScale = settingsItem.localScale;
            transform.localEulerAngles = settingsItem.localEulerAngles;
            
            // The pose is sampled only after a matching entry; with no sub-prefab assigned, the
            // method stops after setting the transform.
            if (applyAnimationPose)
            {
                if (characterAssetBundleSubPrefab == null)
                {
                    return;
                }
                
                // Samples the clip at the set time on the animator's object, giving a fixed pose
                // without playing anything.
                animationClip.SampleAnimation(characterAssetBundleSubPrefab.Animator.gameObject, animationClipTime);   
            }
        }

        /// <summary>
        /// Appends an entry that holds only the camera ID; an ID already present leaves the array
        /// unchanged. The array is rebuilt, so references to the old array do not see the new
        /// entry.
        /// </summary>
        public void AddSettings(SnapshotCameraLocationID cameraLocationId)
        {
            if (definedSettings == null)
            {
                definedSettings = new CameraLocationPositionSettings[0];
            }             
            
            var settingsItem = definedSettings.FirstOrDefault(settings => settings.cameraID == (EnumItem)cameraLocationId);
            
            // Do nothing if an item with these ID is already defined
            if (settingsItem != null)
            {
                return;
            }
            
            var newSetting =  new CameraLocationPositionSettings { cameraID = cameraLocationId };

            var newSettings = new List<CameraLocationPositionSettings>(definedSettings) { newSetting };

            definedSettings = newSettings.ToArray();
        }

        /// <summary>
        /// Runs in the editor when values change: with the pose enabled, it looks for the
        /// sub-prefab on this same object and logs an error naming the object if none is there.
        /// </summary>
        private void OnValidate()
        {
            if (applyAnimationPose && characterAssetBundleSubPrefab == null)
            {
                characterAssetBundleSubPrefab = GetComponent<CharacterAssetBundleSubPrefab>();
                
                if (characterAssetBundleSubPrefab == null)
                {
                    Debug.LogErrorFormat(gameObject, "CharacterAssetBundleSubPrefab could not be found on {0}", gameObject.name);
                }
            }
        }
    }
}
