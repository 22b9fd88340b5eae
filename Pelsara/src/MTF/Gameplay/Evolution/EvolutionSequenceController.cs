/*
 * Plays an evolution timeline in which the game's own camera is moved by the sequence. Setup puts
 * the pet under this controller, gives it to the second TamagotchiInSequence binder, and binds the
 * live game camera to the main camera track. PlayEnumerator then hangs the game camera under the
 * animated transform and copies its pose and field-of-view settings onto the character camera. It
 * plays the sequence to the end and then gives the camera back its old parent. TestInternal
 * repeats the camera binding and applies the timeline's first frame.
 */
using UnityEngine;
using UnityEngine.Timeline;
using Pelsara.MTF.Timelines;
using Pelsara.MTF.Camera;
using Pelsara.Framework.Services;

namespace Pelsara.MTF.Gameplay.Evolution
{
    using Services = Pelsara.Framework.Services;

    public class EvolutionSequenceController : SequenceController
    {
        [SerializeField]
        Transform cameraOffsetTransform;
        [SerializeField]
        Transform cameraAnimationTransform;
        [SerializeField]
        AspectCamera characterAspectCamera;
        [SerializeField]
        TrackAsset mainCameraTrack;
        [SerializeField]
        CameraPositionComponentBase gameCameraPosition;

        protected override void TestInternal()
        {
            SetupGameCamera();

            // Evaluating at time 0 applies the first frame of the rebound camera track at once.
            // The validity check skips this when the director has no built graph.
            if(this.PlayableDirector.playableGraph.IsValid())
                this.PlayableDirector.playableGraph.Evaluate(0);
        }

        private void SetupGameCamera()
        {
            Services.Services.CameraController.SetCameraPosition(gameCameraPosition);
            // Binding the current camera's GameObject to the track lets the timeline's camera
            // animation drive the live game camera rather than a copy.
            this.PlayableDirector.SetGenericBinding(mainCameraTrack, Services.Services.CameraController.CurrentCamera.gameObject);
        }

        public void Setup(GameObject toTamagotchi)
        {
            toTamagotchi.transform.SetParent(transform);
            toTamagotchi.transform.ResetLocal();

            var binders = GetBindersByType<TamagotchiInSequence>();

            // Index 1 picks the second binder of this type, so the sequence must contain at least
            // two of them or this line throws.
            binders[1].Setup(toTamagotchi);

            SetupGameCamera();
        }

        public System.Collections.IEnumerator PlayEnumerator()
        {
            AspectCamera gameAspectCamera = Services.Services.CameraController.AspectCamera;
            GameObject gameCameraGO = gameAspectCamera.gameObject;
            Transform restoreCameraParent = gameCameraGO.transform.parent;

            // The offset transform takes the camera's world pose before the camera is reparented,
            // so the animated chain is anchored where the camera stood.
            cameraOffsetTransform.position = gameCameraGO.transform.position;
            cameraOffsetTransform.rotation = gameCameraGO.transform.rotation;

            gameCameraGO.transform.SetParent(cameraAnimationTransform);
            gameCameraGO.transform.ResetLocal();

            // The character camera is placed at the game camera's pose after the local reset and
            // given the same field-of-view settings, so both views start out matching.
            characterAspectCamera.transform.transform.position = gameCameraGO.transform.position;
            characterAspectCamera.transform.transform.rotation = gameCameraGO.transform.rotation;
            characterAspectCamera.FieldOfView = gameAspectCamera.FieldOfView;
            characterAspectCamera.FixateFieldOfViewLerp = gameAspectCamera.FixateFieldOfViewLerp;

            yield return PlayAndWaitFor(true);
            // Only the parent is restored after playback. The camera keeps whatever position and
            // rotation the sequence left it with.
            gameCameraGO.transform.SetParent(restoreCameraParent);
        }
    }
}
