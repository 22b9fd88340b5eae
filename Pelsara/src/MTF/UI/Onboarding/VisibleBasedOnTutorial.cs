/*
 * Base component that shows or hides its GameObject. It combines a subclass's tutorial rule with
 * every other IWidgetAnimationCondition on the same GameObject. Awake and window initialization
 * both request initialization, which waits for dependencies, runs at most once and can hook a
 * sibling LocationReporter. Visibility is re-evaluated on window show and through
 * UpdateVisibility. It is applied through an AnimatedWidget when one is set, or otherwise by
 * toggling the GameObject.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
    [DependsOn(typeof(OnboardingService))]
    public abstract class VisibleBasedOnTutorial : MonoBehaviour, IOnWindowShow, IWidgetAnimationCondition, IOnWindowInitialized
    {
        [SerializeField]
        protected TutorialID tutorialID;

        [SerializeField]
        private AnimatedWidget animatedWidget;

        private bool isInitialized;
        /// <summary>
        /// Read lazily and cached on first access, so components added later are not seen; the
        /// array includes this component, which CanShow skips.
        /// </summary>
        protected IWidgetAnimationCondition[] Conditions
        {
            get
            {
                if (conditions == null)
                {
                    conditions = GetComponents<IWidgetAnimationCondition>();
                }
                return conditions;
            }
        }

        private IWidgetAnimationCondition[] conditions;

        /// <summary>
        /// Awake and OnWindowInitialized both call here; whichever reaches Initialize first does
        /// the work.
        /// </summary>
        protected void Awake()
        {
            PrepareInitialization();
        }

        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            PrepareInitialization();
        }

        private void PrepareInitialization()
        {
            if (isInitialized)
                return;

            this.WaitForDependencies(Initialize);
        }

        private void Initialize()
        {
            // Unity's overloaded equality makes this true for a destroyed component, so a
            // dependency callback that arrives after destruction does nothing.
            if (this == null)
                return;

            // Checked again because two waits, one from Awake and one from window initialization,
            // can be pending at the same time.
            if (isInitialized)
                return;

            LocationReporter locationReporter = GetComponent<LocationReporter>();
            if (locationReporter != null)
            {
                // UpdateVisibility is the callback, so visibility is refreshed once the location
                // ID becomes available.
                locationReporter.LocationID.WaitForAvailable(UpdateVisibility);
            }

            // The flag is set before InitializeInternal, so a subclass that triggers
            // initialization again from there does not repeat it.
            isInitialized = true;

            InitializeInternal();
        }

        protected virtual void InitializeInternal()
        {
        }

        void IOnWindowShow.OnWindowShow()
        {
            UpdateVisibility();
        }

        protected void UpdateVisibility()
        {
            SetVisibility(CanShow);
        }

        private void SetVisibility(bool visible)
        {
            if (animatedWidget != null)
            {
                SetVisibilityForAnimatedWidget(visible);
            }
            else
            {
                // With no AnimatedWidget, the change is immediate in both directions.
                gameObject.SetActive(visible);
            }
        }

        private void SetVisibilityForAnimatedWidget(bool visible)
        {
            if (visible)
            {
                gameObject.SetActive(true);
                animatedWidget.Show();
            }
            else
            {
                // Deactivation happens only in the callback passed to Hide, so the GameObject
                // stays active while the widget hides.
                animatedWidget.Hide(false, () => gameObject.SetActive(false));
            }
        }

        protected abstract bool GetCanShowInternal();

        public bool CanShow
        {
            get
            {
                for (int i = 0; i < Conditions.Length; ++i)
                {
                    IWidgetAnimationCondition condition = Conditions[i];
                    // This component appears in its own Conditions, and calling its own CanShow
                    // here would recurse without end.
                    if (ReferenceEquals(condition, this))
                        continue;

                    // Another tutorial-based component on this GameObject contributes only its own
                    // rule, so its CanShow is not called back into.
                    VisibleBasedOnTutorial tutorialCondition = condition as VisibleBasedOnTutorial;
                    if (tutorialCondition != null)
                    {
                        if (!tutorialCondition.GetCanShowInternal())
                            return false;
                        continue;
                    }

                    if (!condition.CanShow)
                        return false;
                }
                // Reached only when every other condition passes. For example, with one unrelated
                // condition returning true and a sibling tutorial rule returning false, the loop
                // has already returned false.
                return GetCanShowInternal();
            }
        }
    }
}
