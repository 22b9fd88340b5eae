/*
 * One moving layer of a stacking minigame. It is placed on the previous layer, offset along the
 * axis that layer did not use, and moves back and forth across it with an endless linear DOTween
 * yoyo. When it is stopped, PlacementStatus grades how much it overlaps the layer below.
 * CutPlatform then shrinks it to the overlap, recenters it, and spawns a flying cutoff piece and a
 * particle burst. Overlap, offset and side are computed once from positions and cached, so later
 * calls reuse the values from the first measurement, even after CutPlatform has moved the
 * platform.
 */
using DG.Tweening;
using Pelsara.LaneRacers.Graphics;
using UnityEngine;
using Pelsara.Pooling;

namespace Pelsara.MTF.Minigames.Stack
{
    public class StackPlatform : MonoBehaviour
    {
        /// <summary>
        /// Grade of a drop: Miss means no overlap, Perfect means the offset was within the caller's
        /// margin, and Hit is anything in between.
        /// </summary>
        public enum Placement
        {
            Miss = 0,
            Hit,
            Perfect
        }
        public GameObject DefaultCutoff => defaultCutoff;
        public GameObject ParticleCut => particleCut;
        public StackPlatform PreviousPlatform { get; private set; }
        public Vector3 Direction { get; private set; }
        /// <summary>
        /// A platform whose Direction was never set (zero) counts as a Z mover, so the platform
        /// initialized on top of it moves along X.
        /// </summary>
        public bool IsTraversingX => Direction.x != 0f;
        /// <summary>
        /// Taken from world-space renderer bounds, so it already includes the transform's scale;
        /// unlike the distance values it is not cached and follows each rescale.
        /// </summary>
        public Vector3 PlatformSize => platformRenderer.bounds.size;

        [SerializeField]
        private GameObject defaultCutoff;

        [SerializeField]
        private GameObject particleCut;

        private Tween movementTween;
        private bool isInitialized;
        private Renderer platformRenderer;

        private MaterialProperties materialProperties;
        
        /// <summary>
        /// Lazily filled by the Calculate methods and never cleared, so they keep describing the
        /// position at the first measurement.
        /// </summary>
        private float? cutoffDistance;
        private float? platformSign;
        private float? platformDistance;

        private void Awake ()
        {
            platformRenderer = GetComponentInChildren<Renderer>();
            materialProperties = GetComponentInChildren<MaterialProperties>();
        }

        public void Resume ()
        {
            if (movementTween != null)
                movementTween.Play();
        }

        public void Pause ()
        {
            if (movementTween != null)
                movementTween.Pause();
        }

        /// <summary>
        /// Kill(false) stops the tween without jumping to its end, leaving the platform where it
        /// stopped; clearing the field turns later Pause and Resume calls into no-ops.
        /// </summary>
        public void KillMovement ()
        {
            movementTween.Kill(false);
            movementTween = null;
        }

        public void InitializePlatform (StackPlatform previousPlatform, float maxOffset, float traversalDuration, TweenCallback onMovementStepComplete)
        {
            // Initialization runs once; repeat calls keep the first direction and tween.
            if (isInitialized)
                return;

            PreviousPlatform = previousPlatform;

            if (PreviousPlatform == null)
                Debug.LogError("Previous platform does not contain stackplatform");

            // Axes alternate between layers: after an X mover comes a mover along -Z, otherwise a
            // mover along -X.
            var direction = -1f * (!PreviousPlatform.IsTraversingX ? Vector3.right : Vector3.forward);
            Direction = direction;

            // Shifts the platform maxOffset against Direction, so the path from GetPath, which
            // spans twice maxOffset along Direction, ends maxOffset on the other side.
            transform.Translate(Direction * -1f * maxOffset, Space.Self);
            transform.localScale = previousPlatform.transform.localScale;

            ConstructMovementTween(maxOffset, traversalDuration, onMovementStepComplete);
            isInitialized = true;
        }

        private void ConstructMovementTween (float maxOffset, float traversalDuration, TweenCallback onMovementStepComplete)
        {
            // With -1 loops and Yoyo the platform bounces between the two path points forever, and
            // the callback fires at the end of every leg, that is, at each turn.
            movementTween = transform.DOLocalPath(GetPath(maxOffset), traversalDuration, PathType.Linear, PathMode.Full3D)
                .SetLoops(-1, LoopType.Yoyo)
                .SetEase(Ease.Linear)
                .OnStepComplete(onMovementStepComplete);
        }

        private Vector3[] GetPath (float maxOffset)
        {
            return new[]
            {
                transform.position,
                transform.position + (Direction * maxOffset * 2f)
            };
        }

        public void CutPlatform ()
        {
            if (!isInitialized)
                return;

            var platformScale = PlatformSize;
            var platformLocalScale = transform.localScale;
            // The moving-axis scale becomes twice the overlap. Example: size 4 and offset 1 give
            // an overlap of 3 and a scale of 6 on that axis, while the other horizontal axis keeps
            // its local scale and the height is reset to 1.
            var cutoff = CalculateCutoffDistance() * 2f;

            if (IsTraversingX)
            {
                platformScale.x = cutoff;
                platformScale.z = transform.localScale.z;
            }
            else
            {
                platformScale.x = transform.localScale.x;
                platformScale.z = cutoff;
            }

            platformScale.y = 1;
            transform.localScale = platformScale;

            // Direction points to the negative side, so multiplying it by the side of overshoot
            // gives a vector pointing back toward the previous platform; moving half the offset
            // along it centers the platform over the overlap (offset 1 gives a shift of 0.5).
            var platformSignxz = Direction * CalculatePlatformSign();
            float distance = CalculatePlatformDistance() / 2f;

            Vector3 translation = Vector3.Scale(platformSignxz, new Vector3(distance, 0, distance));
            transform.Translate(translation);

            // Old local scale signed toward the previous platform; scaled by -0.4 it places the
            // cutoff piece on the overshoot side, and it is also handed to FlyOff.
            var cutSize = Vector3.Scale(platformLocalScale, platformSignxz);

            if (IsTraversingX)
            {
                // The old local scale minus the part kept by the platform becomes the cutoff
                // piece's scale.
                platformLocalScale.x -= cutoff;
            }
            else
            {
                platformLocalScale.z -= cutoff;
            }

            var cutPosition = transform.position + cutSize * -0.4f;
            var cutoffObject = DefaultCutoff.Spawn(cutPosition, Quaternion.identity, 2f).GetComponent<StackCutoff>();

            // Copying the properties makes the piece render like the platform it was cut from.
            cutoffObject.materialProperties.Properties = materialProperties.Properties;
            cutoffObject.materialProperties.UpdateProperties();

            platformLocalScale.y = 1;
            cutoffObject.transform.localScale = platformLocalScale;

            cutoffObject.FlyOff(cutPosition, CalculatePlatformSign(), IsTraversingX, cutSize);

            // Particle spawn point: the recentered platform's edge on the overshoot side, raised
            // by half its height.
            var cutCenter = transform.position;

            if (IsTraversingX)
            {
                cutCenter.x += PlatformSize.x * CalculatePlatformSign() / 2;
            }
            else
            {
                cutCenter.z += PlatformSize.z * CalculatePlatformSign() / 2;
            }

            cutCenter.y += PlatformSize.y / 2;

            var instance = ParticleCut.Spawn(cutCenter, Quaternion.identity, 2f);
            // Multiplying by the sign again squares it, so for any nonzero offset the burst faces
            // along Direction; with a zero offset the vector is zero.
            instance.transform.forward = platformSignxz * CalculatePlatformSign();

            if (!IsTraversingX)
            {
                // For Z movers the burst is turned half a turn about its own forward axis.
                instance.transform.Rotate(instance.transform.forward, 180f, Space.Self);
            }
        }

        public Placement PlacementStatus (float margin)
        {
            if (!isInitialized)
                return Placement.Miss;

            // Example with size 4 and margin 0.2: offset 0.1 gives an overlap of 3.9, and 4.1 >= 4
            // is Perfect; offset 1 gives 3, a Hit; offset 4 or more gives 0 or less, a Miss.
            float cutoff = CalculateCutoffDistance();
            float size = IsTraversingX ? PlatformSize.x : PlatformSize.z;

            if (cutoff <= 0)
            {
                Debug.Log("Placement Miss");
                return Placement.Miss;
            }

            if (cutoff + margin >= size)
            {
                Debug.Log("Placement Perfect");
                return Placement.Perfect;
            }

            Debug.Log("Placement Hit");
            return Placement.Hit;
        }

        public float CalculateCutoffDistance ()
        {
            if (cutoffDistance.HasValue)
                return cutoffDistance.Value;

            var distance = CalculatePlatformDistance();
            var size = IsTraversingX ? PlatformSize.x : PlatformSize.z;

            // Overlap with the previous platform along the moving axis: this platform's size minus
            // the absolute offset, which is zero or negative once they no longer touch.
            cutoffDistance = size - distance;

            return cutoffDistance.Value;

        }

        private float CalculatePlatformDistance ()
        {
            if (platformDistance.HasValue)
                return platformDistance.Value;

            // Squaring Direction component by component leaves 1 on the moving axis and 0
            // elsewhere, so the dot product measures only the offset along that axis.
            Vector3 projection = Vector3.Scale(Direction, Direction);
            Vector3 a = PreviousPlatform.transform.position;
            Vector3 b = transform.position;

            platformDistance = Mathf.Abs(Vector3.Dot(a - b, projection));

            return platformDistance.Value;
        }

        private float CalculatePlatformSign ()
        {
            if (platformSign.HasValue)
                return platformSign.Value;

            // Finds the side of the previous platform this one stopped on, along the moving axis.
            var rel = transform.position - PreviousPlatform.transform.position;

            platformSign = !IsTraversingX ? rel.z : rel.x;
            // Any offset gives exactly 1 or -1; an exact zero offset gives 0.
            platformSign = platformSign > 0 ? 1f : platformSign < 0 ? -1f : 0f;

            return platformSign.Value;
        }
    }
}
