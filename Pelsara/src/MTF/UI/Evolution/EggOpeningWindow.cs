/*
 * Counts taps on the active pet's visual while the window shows and, at the tapsToOpen-th tap,
 * runs one routine that plays the egg-opening animation, evolves the pet, then pops up its avatar
 * and name. Each show resets the counters and flags and subscribes to the visual's click; each
 * hide unsubscribes. The routine holds the InSequence game state through the animation and pop-up,
 * and its progress is exposed through IsEggOpen and ShownNewTamagotchiGUI.
 */
using System.Collections;
using DG.Tweening;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Animations;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Evolution
{
    /// <summary>
    /// The egg hatches after a number of taps on it: it evolves into the form with the most food
    /// points and the new pet is introduced. The egg-opening tutorial can hold the hatching back;
    /// outside that tutorial the window hands back to the routing after a while.
    /// </summary>
    public class EggOpeningWindow : SingletonWindow<EggOpeningWindow>, IOnWindowShow, IOnWindowHide
    {
        [SerializeField]
        private int tapsToOpen = 3;
        [SerializeField]
        private float newTamagotchiShowDuration = 3f;
        [SerializeField]
        private GameObject newTamagotchiGUI = null;
        [SerializeField]
        private StyledText newTamagotchiNameText = null;
        [SerializeField]
        private RawImage newTamagotchiRawImage = null;

        /// <summary>
        /// Starts true and is not reset on show, so a false set by the tutorial holds until it is
        /// set back.
        /// </summary>
        private bool allowStartSequence = true;
        private bool isSequenceStarted;
        private bool isEggOpen;
        private bool shownNewTamagotchiGUI;
        private int tapCount;

        public bool IsEggOpen
        {
            get { return isEggOpen; }
        }

        public bool ShownNewTamagotchiGUI
        {
            get { return shownNewTamagotchiGUI; }
        }

        public void SetAllowStartSequence(bool allow)
        {
            allowStartSequence = allow;
        }

        void IOnWindowShow.OnWindowShow()
        {
            tapCount = 0;
            isSequenceStarted = false;
            isEggOpen = false;
            shownNewTamagotchiGUI = false;
            newTamagotchiGUI.SetActive(false);

            ActiveTamagotchiVisual.Instance.OnClickEvent += OnEggTapped;
        }

        void IOnWindowHide.OnWindowHide()
        {
            if (ActiveTamagotchiVisual.HasInstance())
            {
                ActiveTamagotchiVisual.Instance.OnClickEvent -= OnEggTapped;
            }
        }

        /// <summary>
        /// Taps count only while the hatching is allowed and has not started.
        /// </summary>
        public void OnEggTapped()
        {
            if (isSequenceStarted || !allowStartSequence)
            {
                return;
            }

            // Dispatched for every tap that counts, before the count goes up.
            Events.Game.EggOpening.OnTap.Dispatch();

            tapCount++;
            Transform egg = ActiveTamagotchiVisual.Instance.transform;
            // The previous punch is completed and killed first, so quick taps do not stack scale
            // punches on the egg.
            egg.DOKill(true);
            egg.DOPunchScale(Vector3.one * 0.1f, 0.3f, 6);

            // With tapsToOpen 3 the third tap starts the routine, whose first step sets
            // isSequenceStarted so later taps are ignored; a tapsToOpen of 1 or less opens on the
            // first tap.
            if (tapCount >= tapsToOpen)
            {
                Routine.Start(OpenEggEnumerator());
            }
        }

        private IEnumerator OpenEggEnumerator()
        {
            isSequenceStarted = true;
            GameState.InSequence.Activate(this);

            Animator eggAnimator = ActiveTamagotchiVisual.Instance.Animator;
            // Without an animator the hatching goes straight to the evolution.
            if (eggAnimator != null)
            {
                yield return eggAnimator.PlayAndWait(TamagotchiAnimatorStates.EggOpeningStart);
            }

            TamagotchiID hatchedTamagotchi = ActiveTamagotchi.Instance.Evolution.GetTamagotchiWithMostPoints();
            ActiveTamagotchi.Instance.Evolution.EvolveTo(hatchedTamagotchi);
            isEggOpen = true;

            yield return new WaitForSeconds(1f);

            // Loaded synchronously because the texture is read on the next line.
            hatchedTamagotchi.AvatarTexture.LoadInstantly();
            newTamagotchiRawImage.texture = hatchedTamagotchi.AvatarTexture.Texture;
            newTamagotchiNameText.Text = hatchedTamagotchi.DisplayName;
            newTamagotchiGUI.SetActive(true);
            newTamagotchiGUI.transform.localScale = Vector3.zero;
            yield return newTamagotchiGUI.transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack).WaitForCompletionEnumerator();
            shownNewTamagotchiGUI = true;

            GameState.InSequence.Deactivate(this);

            // The egg-opening tutorial goes on from here and opens the next window itself.
            if (TutorialID.EggOpening.IsActive)
            {
                yield break;
            }

            // Outside the tutorial the new pet stays on screen for newTamagotchiShowDuration
            // seconds.
            yield return new WaitForSeconds(newTamagotchiShowDuration);

            // Skipped when the window was closed meanwhile, so the routing is started only from a
            // window that is still shown.
            if (Window.State == WindowState.Shown)
            {
                Window.Close();
                InterruptingWindowScheduler.StartRouting();
            }
        }
    }
}
