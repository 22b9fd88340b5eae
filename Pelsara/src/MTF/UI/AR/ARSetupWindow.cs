/*
 * Runs the AR placement step: while shown, it follows plane-status updates from the plane anchor
 * service. Once an acceptable surface is found, the user can drag, twist and pinch to move, rotate
 * and scale the anchored preview, and the place button opens the hide-and-seek minigame window.
 * OnWindowShow subscribes the plane, button and drag handlers and starts a routine that fades hint
 * graphics in and out; OnWindowHide removes those same handlers, stops the routine and fades the
 * music. The showAnimation field is the shared state: plane updates, drags, pinches and the idle
 * timer in Update write it, and the routine reads it every frame to swap hints. If the anchor is
 * already fixated when shown, setup is skipped and the minigame window opens once the window is
 * fully shown.
 */
using DG.Tweening;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Touch;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Pelsara.MTF.Onboarding;
using static Pelsara.Framework.Services.Services;

namespace Pelsara.MTF.UI.AR
{
    public class ARSetupWindow : MonoBehaviour, 
        IOnWindowInitialized, 
        IOnWindowShow, 
        IOnWindowShown, 
        IOnWindowHide, 
        IOnWindowBackPressed
    {
        [SerializeField] private GenericButtonSubprefab backButtonSubprefab;
        [SerializeField] private Image findSurfaceImage;
        [SerializeField] private CanvasGroup moveAnimsCanvasGroup;
        [SerializeField] private TextGenericButtonSubprefab placeButtonSubprefab;
        
        [SerializeField] private DragController dragController;
        /// <summary>
        /// Scales a drag's pixel delta after dividing by Screen.dpi (inches); e.g. a 160-pixel drag
        /// at 160 dpi gives 1 × 2 = 2 as the offset delta.
        /// </summary>
        [SerializeField] private float moveSensitivity = 2f;
        /// <summary>
        /// Multiplies the sum of both fingers' per-frame signed angles, in degrees, to give the
        /// rotation value.
        /// </summary>
        [SerializeField] private float rotateSensitivity = 12f; 
        /// <summary>
        /// Multiplies the per-frame change in finger distance, in inches, to give the scale delta.
        /// </summary>
        [SerializeField] private float scaleSensitivity = 0.1f;
        
        [SerializeField] private AudioKeyReference backgroundMusic;
        private AudioPlayer musicAudioPlayer;

        /// <summary>
        /// Each latch lets its analytics event be sent at most once for the life of this component,
        /// and only while the hide-and-seek tutorial is incomplete; they are never reset.
        /// </summary>
        private bool hasSentFoundSurfaceEvent;
        private bool hasSentScaleTownEvent;
        
        private ARSetupStatus arSetupStatus;
        public ARSetupStatus Status { get { return arSetupStatus; } }

        private ShowAnimation showAnimation;

        private Routine hideAndShowIconsRoutine;
        /// <summary>
        /// Seconds since the last move, rotate or scale; reaching 5 switches the hint to
        /// TransformPreview, and any gesture sets it back to 0.
        /// </summary>
        private float noTownPreviewChangesTime;
        
        private Vector2 center;
        /// <summary>
        /// Finger positions from the previous pinch frame; only meaningful when
        /// wasPinchingOrScaling is true.
        /// </summary>
        private Vector2 prevTouch1,  prevTouch2;
        private bool wasPinchingOrScaling;
        
        public void OnWindowInitialized(Window window)
        {
            // Subscribed once for the component's life and removed in OnDestroy, unlike the
            // handlers tied to show and hide.
            backButtonSubprefab.OnClickEvent += OnBackButtonClicked;
        }

        private void OnBackButtonClicked()
        {
            Pelsara.Framework.Services.Services.AnalyticsService.SendUiInteractionEvent("close",
                false, true);
            
            // Navigates back first, then unloads the environment.
            WindowService.NavigateBack();
            
            EnvironmentService.UnloadEnvironment();
        }

        private void OnDestroy()
        {
            backButtonSubprefab.OnClickEvent -= OnBackButtonClicked;
        }

        void IOnWindowBackPressed.OnWindowBackPressed()
        {
            OnBackButtonClicked();
        }

        void IOnWindowShow.OnWindowShow()
        {
            // A fixated anchor means placement is already done, so no handlers, hints, music or
            // routine are started; OnWindowShown then goes straight to the minigame.
            if (PlaneAnchorService.IsFixated)
            {
                return;
            }
            
            PlaneAnchorService.OnPlaneStatusUpdatedEvent += OnPlaneStateUpdated;
            placeButtonSubprefab.Instance.OnClickEvent += OnOkButtonClicked;
            dragController.OnDragEvent += OnDrag;

            // Hints start active but fully transparent so the routine can fade the requested one
            // in.
            findSurfaceImage.gameObject.SetActive(true);
            findSurfaceImage.SetAlpha(0f);

            moveAnimsCanvasGroup.gameObject.SetActive(true);
            moveAnimsCanvasGroup.alpha = 0f;
            
            showAnimation = ShowAnimation.FindSurface;
            
            musicAudioPlayer = backgroundMusic.Play(this, null);
            
            // The routine polls showAnimation each frame until OnWindowHide stops it.
            hideAndShowIconsRoutine = Routine.Start(HideAndShowIconsEnumerator());
        }

        void IOnWindowShown.OnWindowShown()
        {
            if (PlaneAnchorService.IsFixated)
            {
                WindowID.MinigameWindowIDs.HideAndSeek.Window.Open();
            }
        }

        private bool IsPinchingOrScaling
        {
            get
            {
                // True with two touches, or with a mouse while left Shift and the left button are
                // both held.
                return
                    (Input.GetKey(KeyCode.LeftShift) && Input.GetMouseButton(0)) ||
                    Input.touchCount == 2;
            }
        }

        private void OnDrag(PointerEventData data)
        {
            // Dragging only moves the preview once an acceptable surface has been found.
            if (arSetupStatus != ARSetupStatus.FoundSurface)
            {
                return;
            }

            // Two-finger gestures are handled in Update, so a drag during a pinch is ignored
            // rather than also moving the anchor.
            if (IsPinchingOrScaling)
            {
                return;
            }
            
            Vector2 dpcmDelta = (data.delta / Screen.dpi) * moveSensitivity;
            PlaneAnchorService.AddOffsetDelta(dpcmDelta);
            SendMoveRotateScaleEvent();
            
            // Any move restarts the idle timer and hides both hints.
            noTownPreviewChangesTime = 0;
            showAnimation = ShowAnimation.None;
        }

        private void Update()
        {
            if (arSetupStatus != ARSetupStatus.FoundSurface)
            {
                return;
            }

            if (IsPinchingOrScaling)
            {
                showAnimation = ShowAnimation.None;
                noTownPreviewChangesTime = 0;
                
                Vector2 currentTouch1, currentTouch2;
                UnityEngine.Touch touch0 = Input.GetTouch(0);
                currentTouch1 = touch0.position;
                currentTouch2 = Input.GetTouch(1).position;
                // The pivot is the midpoint of last frame's positions, and both fingers' angle
                // changes are measured around it.
                center = (prevTouch1 + prevTouch2) * 0.5f;
                
                // The first frame of a pinch only records positions, because there is no previous
                // pair to compare against yet.
                if (wasPinchingOrScaling)
                {
                    Vector2 deltaTouch1 = currentTouch1 - prevTouch1;
                    // sqrMagnitude above 4 means a finger moved more than 2 pixels this frame;
                    // both fingers must pass this before anything is applied.
                    if (deltaTouch1.sqrMagnitude > 4f)
                    {
                        Vector2 deltaTouch2 = currentTouch2 - prevTouch2;
                        if (deltaTouch2.sqrMagnitude > 4f)
                        {
                            float previousAngle1 = Vector2.SignedAngle(currentTouch1 - center, prevTouch1 - center);
                            float previousAngle2 = Vector2.SignedAngle(currentTouch2 - center, prevTouch2 - center);
                            // E.g. if each finger turns 1 degree about the pivot, the result is (1
                            // + 1) × 12 = 24.
                            float resultAngle = (previousAngle1 + previousAngle2) * rotateSensitivity;
                            
                            // Positive when the fingers spread apart; e.g. 32 pixels wider at 160
                            // dpi gives 0.2 × 0.1 = 0.02 as the scale delta.
                            float distance = Vector2.Distance(currentTouch1, currentTouch2) - Vector2.Distance(prevTouch1, prevTouch2);
                            float resultScaleDelta = (distance / Screen.dpi) * scaleSensitivity;
                            
                            PlaneAnchorService.SetCustomRotationAndScale(resultAngle, resultScaleDelta);
                            SendMoveRotateScaleEvent();
                        }
                    }
                }

                // Stored even when the threshold was not met, so small moves below 2 pixels are
                // dropped rather than accumulated.
                prevTouch1 = currentTouch1;
                prevTouch2 = currentTouch2;
            }
            else if (noTownPreviewChangesTime < 5f)
            {
                // Counts only while below 5; once it reaches 5, or is set past it when a surface
                // is found, it stops and the preview hint stays requested.
                noTownPreviewChangesTime += Time.deltaTime;
                if (noTownPreviewChangesTime >= 5f)
                {
                    showAnimation = ShowAnimation.TransformPreview;
                }
            }

            // Recorded after processing so next frame knows whether the stored previous touches
            // are valid.
            wasPinchingOrScaling = IsPinchingOrScaling;
        }

        private void SendMoveRotateScaleEvent()
        {
            if (!hasSentScaleTownEvent && !TutorialID.HideAndSeek.IsComplete)
            {
                HideAndSeekScaleTownEvent.Send();
                hasSentScaleTownEvent = true;
            }
        }

        private void OnPlaneStateUpdated(GameObject planeGO, bool acceptable)
        {
            // A null plane means no surface is tracked: go back to searching and hide the place
            // button.
            if (planeGO == null)
            {
                arSetupStatus = ARSetupStatus.FindSurface;
                placeButtonSubprefab.gameObject.SetActive(false);
                showAnimation = ShowAnimation.FindSurface;
                return;
            }

            if (acceptable)
            {
                if (!hasSentFoundSurfaceEvent && !TutorialID.HideAndSeek.IsComplete)
                {
                    HideAndSeekFlatSurfaceFoundEvent.Send();
                    hasSentFoundSurfaceEvent = true;
                }
                
                // This status is what enables dragging in OnDrag and pinching in Update.
                arSetupStatus = ARSetupStatus.FoundSurface;
                noTownPreviewChangesTime = 99f; // Clean kind of hack considering we just want  it to times up (using floats)
                showAnimation = ShowAnimation.TransformPreview;
            }
            else
            {
                // A plane that is detected but not acceptable asks for a bigger surface, and the
                // place button stays hidden.
                arSetupStatus = ARSetupStatus.FindBiggerSurface;
                showAnimation = ShowAnimation.FindSurface;
            }
            
            placeButtonSubprefab.gameObject.SetActive(acceptable);
        }

        void IOnWindowHide.OnWindowHide()
        {
            // Mirrors the subscriptions made in OnWindowShow.
            PlaneAnchorService.OnPlaneStatusUpdatedEvent -= OnPlaneStateUpdated;
            placeButtonSubprefab.Instance.OnClickEvent -= OnOkButtonClicked;
            dragController.OnDragEvent -= OnDrag;
            // The always-show setup tutorial, started with this window, ends with it.
            if (TutorialID.SetupAR.IsActive)
                Pelsara.Framework.Services.Services.OnboardingService.DeactivateCurrentlyActiveTutorial();
            
            if (musicAudioPlayer != null)
            {
                musicAudioPlayer.FadeOut(1f);
            }

            // Stopping the routine leaves the hint graphics at whatever alpha their last fades
            // reach.
            if (hideAndShowIconsRoutine != null)
            {
                hideAndShowIconsRoutine.Stop();
                hideAndShowIconsRoutine = null;
            }
        }

        private void OnOkButtonClicked()
        {
            // After fixating, a later show of this window sees IsFixated and skips setup.
            PlaneAnchorService.FixateAnchor();
            WindowID.MinigameWindowIDs.HideAndSeek.Window.Open();
            
            // This event has no latch, so it is sent on each press while the tutorial is
            // incomplete.
            if (!TutorialID.HideAndSeek.IsComplete)
            {
                HideAndSeekPlaceTamatownEvent.Send();
            }
        }

        /// <summary>
        /// Loops until stopped, comparing the requested showAnimation with what is displayed; on a
        /// change it fades the old hint out and the new one in, each over 0.3 s. Killing tweens on
        /// a target first stops an unfinished fade from fighting the new one. None has no graphic,
        /// so switching to or from it fades only one side.
        /// </summary>
        private IEnumerator HideAndShowIconsEnumerator()
        {
            // Starts at None so the first pass only fades in the requested hint.
            ShowAnimation currentShowAnimation = ShowAnimation.None;
            while (true)
            {
                if (currentShowAnimation != showAnimation)
                {
                    // First hide, if possible
                    switch(currentShowAnimation)
                    {
                        case ShowAnimation.FindSurface:
                            DOTween.Kill(findSurfaceImage);
                            findSurfaceImage.DOFade(0f, 0.3f);
                            break;
                        
                        case ShowAnimation.TransformPreview:
                            DOTween.Kill(moveAnimsCanvasGroup);
                            moveAnimsCanvasGroup.DOFade(0f, 0.3f);
                            break;
                    }

                    // Then show new if possible
                    switch(showAnimation)
                    {
                        case ShowAnimation.FindSurface:
                            DOTween.Kill(findSurfaceImage);
                            findSurfaceImage.DOFade(1f, 0.3f);
                            break;
                        
                        case ShowAnimation.TransformPreview:
                            DOTween.Kill(moveAnimsCanvasGroup);
                            moveAnimsCanvasGroup.DOFade(1f, 0.3f);
                            break;
                    }

                    currentShowAnimation = showAnimation;
                }
                
                yield return null;
            }
        }

        /// <summary>
        /// Which hint graphic the routine should show.
        /// </summary>
        private enum ShowAnimation
        {
            None,
            FindSurface,
            TransformPreview 
        }
    }
}
