/*
 * Moves a character with a NavMeshAgent toward target points, turns it toward a look-at point or
 * the camera once it stops, and previews walking routes. WalkTo enables the agent and this
 * component, sets speeds from the lazily found TamagotchiBehaviour times speedMultiplier, and
 * stores where to look afterwards. UpdateWalking runs from Update when updateSelf is set, or else
 * from an owning script; it copies IsMoving into the Walking animator value and calls Stop when
 * movement ends. Stop zeroes the speed, starts a 0.25 second look-at held in lookAtTween, and
 * after a WalkTo disables agent and component. EvaluateTo fills evaluationPath for OnDrawGizmos
 * and FindEvaluationPosition.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using Pelsara.Framework.Services;
using Pelsara.MTF.Animations;
using UnityEngine;
using UnityEngine.AI;

namespace Pelsara.MTF.Gameplay.TamagotchiVisuals
{
    public class WalkingController : MonoBehaviour
    {
        /// <summary>
        /// Distance to the destination at or below which IsMoving reports false; with 0.05, an
        /// agent 0.04 away counts as arrived.
        /// </summary>
        [SerializeField] private float stopDistance = 0.05f;
        [SerializeField] private NavMeshAgent navMeshAgent;
        [SerializeField] private bool autoLookAtCamera = true;
        /// <summary>
        /// When true, Update drives UpdateWalking itself; otherwise another script has to call
        /// UpdateWalking every frame, or the animator flag and the automatic Stop never run.
        /// </summary>
        [SerializeField] private bool updateSelf;
        [SerializeField] private bool resetAnimationAfterNewTarget = true;

        // Properties
        public NavMeshAgent NavMeshAgent { get { return navMeshAgent; } }
        public bool UpdateSelf { get { return updateSelf; } }
        public float StopDistance { get { return stopDistance; } }

        #region Settings

        public void SetUpdateSelf(bool updateSelf)
        {
            this.updateSelf = updateSelf;
        }

        public void SetStopDistance(float value)
        {
            stopDistance = value;
        }

        /// <summary>
        /// Scales both walking and turning speed. WalkTo applies it, so a value set while stopped
        /// takes effect on the next walk.
        /// </summary>
        private float speedMultiplier = 1;

        public void SetSpeedMultiplier(float speedMultiplier)
        {
            this.speedMultiplier = speedMultiplier;
            // Only a moving agent gets the new speeds at once, so a stopped agent keeps the zero
            // speed that Stop or Warp gave it.
            if(IsMoving)
            {
                navMeshAgent.speed = TamagotchiBehaviour.WalkingSpeed * speedMultiplier;
                navMeshAgent.angularSpeed = TamagotchiBehaviour.AngularSpeed * speedMultiplier;
            }
        }

        #endregion

        public Vector3 CurrentTarget
        {
            get
            {
                return navMeshAgent.destination;
            }
        }

        /// <summary>
        /// True only while the agent is enabled, on the NavMesh, farther than stopDistance from its
        /// destination and with a positive speed. Stop and Warp set the speed to 0, so it turns
        /// false right after them, even far from the destination.
        /// </summary>
        public bool IsMoving
        {
            get
            {
                return navMeshAgent.enabled && navMeshAgent.isOnNavMesh
                    && (navMeshAgent.destination - navMeshAgent.transform.position).magnitude > stopDistance
                    && (navMeshAgent.speed > 0);
            }
        }

        TamagotchiBehaviour tamagotchiBehaviour;
        /// <summary>
        /// Finds the behaviour in children on first use and caches it until ResetBehaviour. Outside
        /// play mode, when no child has one, it borrows the behaviour of
        /// ActiveTamagotchiVisual.Instance, and it returns null if that instance is missing.
        /// </summary>
        private TamagotchiBehaviour TamagotchiBehaviour
        {
            get
            {
                if (tamagotchiBehaviour == null)
                {
                    tamagotchiBehaviour = GetComponentInChildren<TamagotchiBehaviour>();
                }

                if (tamagotchiBehaviour == null && !Application.isPlaying)
                {
                    if (ActiveTamagotchiVisual.Instance == null)
                        return null;
                    tamagotchiBehaviour = ActiveTamagotchiVisual.Instance.TamagotchiBehaviour;
                }
                
                return tamagotchiBehaviour;
            }
        }

        /// <summary>
        /// Dropping the cached reference makes the next access search the children again;
        /// ActiveTamagotchiPath calls this when the costume changes.
        /// </summary>
        public void ResetBehaviour()
        {
            tamagotchiBehaviour = null;
        }

        public void WalkTo(Vector3 target)
        {
            WalkTo(target, false, default(Vector3), null);
        }

        Tween lookAtTween;
        public void WalkTo(Vector3 target, bool useLookAt, Vector3 lookAtTarget, Transform lookAtTargetTransform = null)
        {
            // A turn still running from the last Stop is killed first, so it cannot rotate the
            // character against the new walk. This happens even when the method then returns
            // because no behaviour was found.
            if(lookAtTween != null)
            {
                lookAtTween.Kill();
                lookAtTween = null;
            }
            
            if (TamagotchiBehaviour == null)
            {
                return;
            }

            // The last Stop may have disabled both the agent and this component, so both are
            // switched back on.
            navMeshAgent.enabled = true;
            enabled = true;
            navMeshAgent.speed = TamagotchiBehaviour.WalkingSpeed * speedMultiplier;
            navMeshAgent.angularSpeed = TamagotchiBehaviour.AngularSpeed * speedMultiplier;
            // Agent rotation is used only with an animator; without one, UpdateWalking holds the
            // local rotation at identity.
            navMeshAgent.updateRotation = TamagotchiBehaviour.Animator != null;
            navMeshAgent.destination = target;
            useLookAtAfterStop = useLookAt;
            this.lookAtTarget = lookAtTarget;
            this.lookAtTargetTransform = lookAtTargetTransform;
            // Tells the next Stop to call Disable. Only this method sets the flag, so a Stop
            // before any WalkTo leaves the agent enabled.
            disableNavMeshAgentAfterStop = true;

            if (resetAnimationAfterNewTarget)
                TamagotchiBehaviour.ResetAnimator();
        }

        public IEnumerator WaitForWalkingCompleteEnumerator()
        {
            do
            {
                // The do-while waits at least one frame before it first checks IsMoving.
                yield return null;
            } while (IsMoving);

            Stop();
        }

        /// <summary>
        /// Generates a new evaluation path for given previousTarget->target
        /// </summary>
        public void EvaluateTo(bool hasPreviousTarget, Vector3 previousTarget, Vector3 target, bool hasLookAtTarget, Vector3 lookAtTarget, float time)
        {
            evaluationTime = time;
            isEvaluating = true;

            evaluationHasLookAtTarget = hasLookAtTarget;
            evaluationLookAtTarget = lookAtTarget;

            // Without a previous target the route starts at the agent's current position.
            var start = previousTarget;
            if (!hasPreviousTarget)
            {
                start = navMeshAgent.transform.position;
            }

            if(evaluationPath == null)
            {
                evaluationPath = new NavMeshPath();
            }

            // The area mask is a bit field, so shifting 1 by the index of the Walking area limits
            // the search to that area.
            foundPath = NavMesh.CalculatePath(start, target, 1 << NavMesh.GetAreaFromName("Walking"), evaluationPath);
            
            NavMeshHit hit;
            // When no route is found, the nearest NavMesh point within 100 units of the target, on
            // any area, replaces the target and the Walking-only route is tried again. foundPath
            // keeps the first result, so the gizmo shows red even if this retry succeeds.
            if(!foundPath)
            {
                if(NavMesh.SamplePosition(target, out hit, 100, -1))
                {
                    NavMesh.CalculatePath(start, hit.position, 1 << NavMesh.GetAreaFromName("Walking"), evaluationPath);
                }
            }
        }

        Vector3 evaluationLookAtTarget;
        float evaluationTime;
        bool isEvaluating;
        bool evaluationHasLookAtTarget;
        NavMeshPath evaluationPath;
        bool foundPath;
        bool useLookAtAfterStop;
        Vector3 lookAtTarget;
        Transform lookAtTargetTransform;
        bool disableNavMeshAgentAfterStop;

        public void ClearEvaluation()
        {
            isEvaluating = false;
        }

        public void Warp(Vector3 target, bool correctForHeight = false)
        {
            // Zero speed makes IsMoving false, so the next UpdateWalking treats the agent as
            // stopped.
            navMeshAgent.speed = 0;
            navMeshAgent.updateRotation = false;

            NavMeshHit hit;
            // With correctForHeight, the point snaps to the NavMesh if the surface lies within 0.5
            // units of it.
            if (correctForHeight && NavMesh.SamplePosition(target, out hit, 0.5f, -1))
                target = hit.position;

            navMeshAgent.Warp(target);

            if (lookAtTween != null)
            {
                lookAtTween.Kill();
                lookAtTween = null;
            }


            // Faces the camera at once rather than through a tween, using its own height for the
            // look point so only the yaw changes.
            var camera = Services.CameraController.AspectCamera.Camera;
            var lookingPoint = camera.transform.position; ;
            lookingPoint.y = navMeshAgent.transform.position.y;
            navMeshAgent.transform.LookAt(lookingPoint);
        }

        public void WarpWalk(Vector3 target)
        {
            // The destination is read before the warp and set again after it, so the agent keeps
            // heading for the same target from its new position.
            Vector3 destination = navMeshAgent.destination;
            navMeshAgent.Warp(target);
            navMeshAgent.SetDestination(destination);
        }

        public void UpdateWalking()
        { 
            if (TamagotchiBehaviour == null)
            {
                return;
            }

            if (TamagotchiBehaviour.Animator != null)
            {
                TamagotchiBehaviour.Animator.SetValue(TamagotchiAnimatorParameters.Walking, IsMoving);
            }
            else
            {
                // Without an animator the agent does not rotate the transform, and the local
                // rotation is reset on every call.
                navMeshAgent.updateRotation = false;
                navMeshAgent.transform.localRotation = Quaternion.identity;
            }

            if (!IsMoving)
            {
                // Stop waits until any turn in progress has completed.
                if (lookAtTween == null || lookAtTween.IsComplete())
                {
                    Stop();
                }
            }
        }

        public void Stop()
        {
            navMeshAgent.speed = 0;
            navMeshAgent.updateRotation = false;

            if (lookAtTween == null || lookAtTween.IsComplete())
            {
                // With neither flag set there is nothing to look at. The return also skips
                // Disable, which leaves the agent enabled.
                bool look = useLookAtAfterStop || autoLookAtCamera;
                if (!look)
                    return;

                Vector3 target;
                if (useLookAtAfterStop)
                {
                    // An explicit transform wins over the stored point, and its position is read
                    // at stop time.
                    if(lookAtTargetTransform != null)
                    {
                        target = lookAtTargetTransform.position;
                    }
                    else
                    {
                        target = lookAtTarget;
                    }
                }
                else
                {
                    var camera = Services.CameraController.CurrentCamera;
                    target = camera.transform.position;
                }
                // Moving the target to the character's own height keeps the turn horizontal.
                target.y = navMeshAgent.transform.position.y;
                lookAtTween = navMeshAgent.transform.DOLookAt(target, 0.25f);
            }

            if (disableNavMeshAgentAfterStop)
            {
                Disable();
            }
        }

        public void Disable()
        {
            // Disabling this component also ends Update, so a controller with updateSelf stays
            // idle until the next WalkTo enables it again.
            navMeshAgent.enabled = false;
            enabled = false;

            if(TamagotchiBehaviour != null && TamagotchiBehaviour.Animator != null)
                TamagotchiBehaviour.Animator.SetValue(TamagotchiAnimatorParameters.Walking, false);
        }

        void Update()
        {
            // Nothing runs until the camera controller exists, because Stop can read the camera.
            if (!Services.References.CameraController.Exists)
                return;

            if (updateSelf)
            {
                UpdateWalking();
            }

            // Quick test option
            if (Input.GetKeyDown(KeyCode.P))
            {
                // Casts a ray up to 20 units from the main camera through the mouse and walks to
                // the point it hits.
                var ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 20))
                {
                    WalkTo(hit.point);
                }
            }
        }

        void OnDrawGizmos()
        {
            // Gizmos appear only between EvaluateTo and ClearEvaluation. Yellow means the first
            // route search succeeded, red that it failed.
            if (!isEvaluating)
                return;

            Gizmos.color = Color.yellow;
            if (!foundPath)
                Gizmos.color = Color.red;

            var corners = evaluationPath.corners;
            for (int i = 1; i < corners.Length; i++)
            {
                var from = corners[i - 1];
                var to = corners[i];
                Gizmos.DrawLine(from, to);
            }
        }

        public bool FindEvaluationPosition(out Vector3 currPos, out Vector3 currDir, bool drawGizmos = false)
        {
            // Walk length is evaluationTime times the behaviour's walking speed, or times the
            // agent's current speed when no behaviour is found.
            var speed = navMeshAgent.speed;
            if (TamagotchiBehaviour != null)
                speed = TamagotchiBehaviour.WalkingSpeed;

            var currSpeed = evaluationTime * speed;

            currPos = new Vector3();
            currDir = new Vector3();
            
            // A partial or invalid route returns false with zero vectors.
            if (evaluationPath.status != NavMeshPathStatus.PathComplete)
            {
                // Cannot walk there
                return false;
            }
            
            var corners = evaluationPath.corners;
            if (corners.Length < 2)
            {
                return false;
            }

            // These defaults cover a time longer than the route: the last corner, facing along the
            // final segment.
            currPos = corners.Last();
            currDir = currPos - evaluationPath.corners[corners.Length - 2];
            currDir = currDir.normalized;
            for (int i = 1; i < corners.Length; i++)
            {
                var from = corners[i - 1];
                var to = corners[i];

                if (drawGizmos)
                {
                    Gizmos.DrawLine(from, to);
                }
            }

            // Each segment shorter than the remaining length is used up whole, and the first one
            // that fits is interpolated. For corners (0,0,0), (3,0,0), (3,0,4) and a length of 4,
            // the first segment leaves 1, so the position becomes (3,0,1) with direction (0,0,4),
            // which is not normalized.
            for (int i = 1; i < corners.Length; i++)
            {
                var from = corners[i - 1];
                var to = corners[i];

                var length = (from - to).magnitude;
                if (length < currSpeed)
                {
                    currSpeed -= length;
                    continue;
                }

                currDir = to - from;
                currPos = from + currDir * currSpeed / length;
                currSpeed -= length;
                break;
            }

            // A positive remainder means the route ended before the length was used, so the
            // character stands at the last corner and faces the look-at target when one is given.
            // An exact fit leaves 0 and keeps the segment direction.
            if (currSpeed > 0 && evaluationHasLookAtTarget)
            {
                currDir = evaluationLookAtTarget - currPos;
            }
            
            return true;
        }
    }
}
