/*
 * Keeps the active character walking along a spline toward the point that appears at the
 * horizontal middle of the camera view. Awake samples 20 spline points as distances and world
 * positions, and GetPositionOnSplineWithViewportXAt picks the sample nearest a wanted viewport x
 * and refines it along the spline. Each frame, once services, the drag camera and the visual are
 * ready, Update does three things. On the first such frame it warps to the middle. After that it
 * warps back near the edge if the character drifts far off screen, walks toward the middle point
 * when far enough, and calls UpdateWalking.
 */
using System.Collections.Generic;
using Pelsara.Framework.Services;
using Pelsara.MTF.Camera.Interaction;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.Splines;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Tamatown
{
    using Pelsara.MTF.Items.Costumes;

    public class ActiveTamagotchiPath : MonoBehaviour
    {
        [SerializeField] private Spline spline;
        [SerializeField] ActiveTamagotchiPosition activeTamagotchiPosition;
        [SerializeField] WalkingController walkingController;
        [SerializeField] Pelsara.MTF.Camera.Interaction.CameraPositionGroup cameraPositionGroup;
        [SerializeField, Tooltip("Warp tamagotchi when viewport position X is out of screen more than this value")] private float maxViewportPositionOverflowBeforeWarp = 0.1f;
            
        /// <summary>
        /// Both lists share an index. t runs from 0 to 0.95 in steps of 0.05, so the spline end
        /// itself is not sampled.
        /// </summary>
        private List<Vector3> fixedSplinePositions = new List<Vector3>();
        private List<float> fixedSplineDistances = new List<float>();

        private const int fixedPointsAmount = 20;

        private void Awake()
        {
            for (int i = 0; i < fixedPointsAmount; ++i)
            {
                float t = i / (float)fixedPointsAmount;
                fixedSplineDistances.Add(spline.GetDistance(t));
                fixedSplinePositions.Add(spline.transform.TransformPoint(spline.GetFPoint(t).position));
            }

            Events.Game.Tamagotchi.OnActiveTamaCostumeChanged += OnActiveTamaCostumeChanged;
        }

        private void OnDestroy()
        {
            Events.Game.Tamagotchi.OnActiveTamaCostumeChanged -= OnActiveTamaCostumeChanged;
        }

        private void OnActiveTamaCostumeChanged(CostumeItem from, CostumeItem to)
        {
            walkingController.ResetBehaviour();
        }
        
        /// <summary>
        /// Cleared whenever a precondition fails, so the next ready frame re-centres with a warp
        /// instead of walking.
        /// </summary>
        private bool wasActive;
        private bool walkingAllowed = true;

        private void Update()
        {
            if (!Services.References.CameraController.IsReady
                || !Services.References.WindowService.IsReady
                || !activeTamagotchiPosition.gameObject.activeInHierarchy
                || !DragCameraController.IsActive
                || activeTamagotchiPosition.Visual == null
                || !activeTamagotchiPosition.Visual.gameObject.activeInHierarchy)
            {
                wasActive = false;
                return;
            }

           

            if (!wasActive)
            {
                wasActive = true;
                SetTamagotchiInCenterOfScreen();
                // The warp frame returns before UpdateWalking.
                return;
            }
            else
            {
                float minDistance = 0.7f;

                // The threshold is compared with a squared distance, so 0.7 means about 0.84 units
                // and 0.01 means 0.1 units.
                if (cameraPositionGroup.IsOnDefinedCameraPosition())
                {
                    minDistance = 0.01f; //when we are walking to a defined position we want to get as close as possible
                }

                EnsureTamagotchiIsInScreen();

                var positionOnSpline = GetPositionOnSplineWithViewportXAt(0.5f);
                var dir = positionOnSpline - activeTamagotchiPosition.transform.position;
                // Height is ignored, so a spline point above or below the feet does not start a
                // walk.
                dir.y = 0.0f;

                if (walkingAllowed && dir.sqrMagnitude > minDistance)
                {
                    walkingController.WalkTo(positionOnSpline);
                }
            }


            walkingController.UpdateWalking();

        }

        public void SetTamagotchiInCenterOfScreen()
        {
            var positionOnSpline = GetPositionOnSplineWithViewportXAt(0.5f);
            walkingController.Warp(positionOnSpline, true);
        }

        private void EnsureTamagotchiIsInScreen()
        {
            var camera = Services.CameraController.AspectCamera.Camera;

            var tamagotchiPosition = camera.WorldToViewportPoint(activeTamagotchiPosition.transform.position);

            // With the default 0.1, the tolerated viewport x range is -0.2 to 1.2. Beyond it, the
            // character warps to viewport x -0.1 or 1.1 on the side it left, just off screen, and
            // then walks in.
            if (tamagotchiPosition.x >= -maxViewportPositionOverflowBeforeWarp - 0.1f && tamagotchiPosition.x <= maxViewportPositionOverflowBeforeWarp + 1f + 0.1f)
            {
                return;
            }
            var positionOnSpline = Vector3.zero;
            if (tamagotchiPosition.x < 0)
            {
                positionOnSpline = GetPositionOnSplineWithViewportXAt(-maxViewportPositionOverflowBeforeWarp);
            }
            else
            {
                positionOnSpline = GetPositionOnSplineWithViewportXAt(maxViewportPositionOverflowBeforeWarp + 1);
            }
            
            // The event is dispatched before the warp happens.
            Events.Game.Tamagotchi.OnWarpedInTown.Dispatch();

            walkingController.Warp(positionOnSpline);
        }

        private Vector3 GetPositionOnSplineWithViewportXAt(float viewportX)
        {
            Vector3 viewportPositionTmp;
            float distance;
            Vector3 worldPosition;

            UnityEngine.Camera camera = Services.CameraController.AspectCamera.Camera;

            var splineLength = this.spline.GetDistance(1);

            int bestIdx = -1;
            float minDiffX = 99999;
            for (int i = 0; i < fixedPointsAmount; i++)
            {
                viewportPositionTmp = camera.WorldToViewportPoint(fixedSplinePositions[i]);

                // Samples behind the camera, or nearer than 0.1 along its view axis, are skipped.
                // If that leaves none, index 0 is used after the error is logged.
                if (viewportPositionTmp.z < 0.1f)
                    continue;

                float diffX = Mathf.Abs(viewportPositionTmp.x - viewportX);

                if (diffX < minDiffX)
                {
                    minDiffX = diffX;
                    bestIdx = i;
                }
            }

            if (bestIdx == -1)
            {
                Debug.LogError("Best index not found. Camera in strange position? Cannot see spline");
                bestIdx = 0;
            }

            distance = fixedSplineDistances[bestIdx];
            worldPosition = fixedSplinePositions[bestIdx];

            int j = 0;
            float threshold = 0.01f;

            // Refinement shifts the spline distance by the viewport error, one viewport unit per
            // unit of distance, for at most 20 steps or until the error is within 0.01. For
            // example, a point 0.05 right of the target moves 0.05 back along the spline, which
            // assumes viewport x grows with distance.
            float diff = camera.WorldToViewportPoint(worldPosition).x - viewportX;

            while (Mathf.Abs(diff) > threshold)
            {
                distance += -diff * 1f;
                worldPosition = spline.transform.TransformPoint(spline.GetDPoint(distance).position);
                j++;
                if (j == fixedPointsAmount)
                {
                    break;
                }

                viewportPositionTmp = camera.WorldToViewportPoint(worldPosition);
                diff = viewportPositionTmp.x - viewportX;
                // Stops at either end when the target lies beyond it; otherwise the distance is
                // clamped into the spline's length.
                if (distance <= 0 && diff > 0)
                    break;
                if (distance >= splineLength && diff < 0)
                    break;
                distance = Mathf.Clamp(distance, 0, splineLength);
            }

            return worldPosition;
        }

        public void SetAllowWalking(bool allowed)
        {
            // Disallowing also stops the current walk at once. Update still warps the character
            // and still runs UpdateWalking.
            if(!allowed)
                walkingController.Stop();

            walkingAllowed = allowed;
        }
    }
}
