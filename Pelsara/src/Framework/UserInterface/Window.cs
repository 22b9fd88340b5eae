/*
 * Runs one UI window's lifecycle on a Unity GameObject. It gives the window its own Canvas and
 * GraphicRaycaster, then moves it through show, focus, unfocus and hide, notifying subscribers at
 * each step. Each step fires the public C# event first, then the matching interface on child
 * components; most steps then also run one-shot callbacks queued by the WaitFor overloads. Show
 * and Hide hand off to the first animation controller that can trigger, and finish either from its
 * callback or at once. Initialize must run before Show or Hide, because it creates the raycaster
 * and controller array they use; Open, Close and back navigation go through the window service.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Core.Validation;
using Pelsara.Framework.SubPrefab;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Pelsara.Framework.UserInterface
{
    /// <summary>
    /// Windows sort by layer through CompareTo, and as an ISaveApplyListener the window is
    /// deactivated around a save apply.
    /// </summary>
    public class Window : MonoBehaviour, IComparable<Window>, ISaveApplyListener
    {
        [SerializeField]
        protected ValidationMessages validationMessages = null;
        /// <summary>
        /// Writable through ID at runtime; in the editor OnValidate makes the layer follow this
        /// ID's default layer.
        /// </summary>
        [SerializeField, WindowIDEditorOptions(CanShowAsReference = false)]
        private WindowID id = null;
        [SerializeField, Enums.EnumEditorOptions(ShowFindReferencesButton = false, ShowAddButton = false)]
        protected WindowLayer layer = null;
        [SerializeField, Enums.EnumEditorOptions(ShowFindReferencesButton = false, ShowAddButton = false)]
        private WindowGroup group = null;
        [SerializeField, Tooltip("When going back in the history stack, should we restore any windows below this one in the history stack")]
        private bool restoreWindowsBelow = false;
        [SerializeField, FormerlySerializedAs("canHaveFocus")]
        private bool canHaveFocus = true;

        /// <summary>
        /// Detailed lifecycle state, compared as ints, so the enum's declared order matters. Show
        /// treats any value at or above Showing as already showing, and Hide treats any value at or
        /// below Hiding as already hidden.
        /// </summary>
        private WindowStateInternal windowStateInternal = WindowStateInternal.Uninitialized;
        /// <summary>
        /// Coarse state seen through State: it becomes Shown when a show finishes or on Focus, and
        /// Hidden only once a hide completes, so it still reads Shown while hiding.
        /// </summary>
        private WindowState state = WindowState.Hidden;

        public event Action<Window> OnShowEvent, OnShownEvent, OnHideEvent, OnHiddenEvent, OnFocusEvent, OnUnfocusEvent, OnInitializeEvent;
        /// <summary>
        /// One-shot callbacks added by the WaitFor(Action) overloads; each dispatcher invokes its
        /// event and then sets it to null.
        /// </summary>
        private event Action OnNextShowEvent, OnNextShownEvent, OnNextHideEvent, OnNextHiddenEvent, OnNextFocusEvent;

        /// <summary>
        /// Filled in Initialize from this GameObject only, not its children; array order decides
        /// which controller GetAnimationController picks.
        /// </summary>
        private IWindowAnimationController[] animationControllers;

        protected ServiceReference<IWindowService> windowService = new ServiceReference<IWindowService>();

        [SerializeField, Tooltip("True if you create new children who implement interface events")]
        protected bool dynamicChildContent = false;

        /// <summary>
        /// Cached child implementations per interface; null means the next dispatch queries the
        /// hierarchy again.
        /// </summary>
        private IOnWindowInitialized[] onInitializeInterfaceImplementation = null;
        /// <summary>
        /// Initialization listeners supplied from outside the window's hierarchy; they are used
        /// once by DispatchOnWindowInitializedEvent and then cleared.
        /// </summary>
        private List<IOnWindowInitialized> additionalInitializationListeners = null;
        private IOnWindowShow[] onShowInterfaceImplementation = null;
        private IOnWindowShown[] onShownInterfaceImplementation = null;
        private IOnWindowHide[] onHideInterfaceImplementation = null;
        private IOnWindowHidden[] onHiddenInterfaceImplementation = null;
        private IOnWindowFocus[] onFocusInterfaceImplementation = null;
        private IOnWindowUnfocus[] onUnfocusInterfaceImplementation = null;
        /// <summary>
        /// Passed as includeInactive whenever child interface implementations are looked up.
        /// </summary>
        [SerializeField]
        private bool dispatchInterfaceMethodsToInactiveObjects = true;

        /// <summary>
        /// Enabled by Show and disabled at the start of Hide, so the window stops taking pointer
        /// input while it animates out.
        /// </summary>
        private GraphicRaycaster graphicRaycaster = null;

        public WindowID ID { get { return id; } set { id = value; } }
        public WindowLayer Layer { get { return layer; } }
        public WindowGroup Group { get { return group; } }
        /// <summary>
        /// False until the internal state's numeric value reaches Shown, even when canHaveFocus is
        /// set.
        /// </summary>
        public bool CanHaveFocus { get { return canHaveFocus && (int)windowStateInternal >= (int)WindowStateInternal.Shown; } }
        public bool RestoreWindowsBelow { get { return restoreWindowsBelow; } }
        public WindowState State { get { return state; } }
        /// <summary>
        /// A group's history mode overrides the layer's; a window with neither group nor layer uses
        /// Ignore.
        /// </summary>
        public virtual HistoryMode HistoryMode
        {
            get
            {
                if (group != null)
                {
                    return group.HistoryMode;
                }

                if (layer == null)
                {
                    return HistoryMode.Ignore;
                }

                return layer.HistoryMode;
            }
        }

        /// <summary>
        /// With dynamicChildContent set, the interface caches stay empty here and every dispatch
        /// queries the children again. Otherwise they are filled once, and
        /// ReloadInterfaceImplementations must be called after the children change.
        /// </summary>
        public virtual void Initialize()
        {
            InitializeCanvas();

            if (!dynamicChildContent)
            {
                onInitializeInterfaceImplementation = GetInterfaceImplementations<IOnWindowInitialized>();
                onShowInterfaceImplementation = GetInterfaceImplementations<IOnWindowShow>();
                onShownInterfaceImplementation = GetInterfaceImplementations<IOnWindowShown>();
                onHideInterfaceImplementation = GetInterfaceImplementations<IOnWindowHide>();
                onHiddenInterfaceImplementation = GetInterfaceImplementations<IOnWindowHidden>();
                onFocusInterfaceImplementation = GetInterfaceImplementations<IOnWindowFocus>();
                onUnfocusInterfaceImplementation = GetInterfaceImplementations<IOnWindowUnfocus>();
            }

            animationControllers = GetComponents<IWindowAnimationController>();

            RegisterListeners();
        }

        /// <summary>
        /// GetComponentInParent also checks this object, so a Canvas is expected here or on an
        /// ancestor; the new or existing own Canvas copies that canvas's shader channels.
        /// </summary>
        private void InitializeCanvas()
        {
            Canvas parentCanvas = gameObject.GetComponentInParent<Canvas>();
            Canvas myCanvas = gameObject.GetOrAddComponent<Canvas>();

            myCanvas.additionalShaderChannels = parentCanvas.additionalShaderChannels;

            graphicRaycaster = gameObject.GetOrAddComponent<GraphicRaycaster>();
        }

        /// <summary>
        /// Clears every cache so each dispatcher rebuilds it lazily on its next call. The
        /// additional initialization listeners are not touched.
        /// </summary>
        public void ReloadInterfaceImplementations()
        {
            onInitializeInterfaceImplementation = null;
            onShowInterfaceImplementation = null;
            onShownInterfaceImplementation = null;
            onHideInterfaceImplementation = null;
            onHiddenInterfaceImplementation = null;
            onFocusInterfaceImplementation = null;
            onUnfocusInterfaceImplementation = null;
        }

        /// <summary>
        /// Only meant before initialization. A late call logs an error but still stores the
        /// listeners, and they run only if DispatchOnWindowInitializedEvent is called afterwards.
        /// </summary>
        public void RegisterAdditionalInitializationListeners(IOnWindowInitialized[] iOnWindowInitializeds)
        {
            if ((int)windowStateInternal != (int)WindowStateInternal.Uninitialized)
            {
                Debug.LogError("Register additional initialization listeners being called too late!");
            }

            if (additionalInitializationListeners == null)
            {
                additionalInitializationListeners = new List<IOnWindowInitialized>(iOnWindowInitializeds);
            }
            else
            {
                additionalInitializationListeners.AddRange(iOnWindowInitializeds);
            }
        }

        /// <summary>
        /// Always searches inactive children too, regardless of
        /// dispatchInterfaceMethodsToInactiveObjects. Each listener registers once, at Initialize.
        /// </summary>
        private void RegisterListeners()
        {
            IWindowEventListener[] listeners = GetComponentsInChildren<IWindowEventListener>(true);
            foreach (IWindowEventListener listener in listeners)
            {
                listener.RegisterEvents(this);
            }
        }

        /// <summary>
        /// Sequence: the object and its ancestors are activated, show events fire, the animation
        /// runs, and then the state becomes Shown and the callback runs.
        /// </summary>
        public void Show(Action callback = null)
        {
            // A second Show while showing, shown or focussed does not restart anything; the
            // caller's callback runs at once.
            if ((int)windowStateInternal >= (int)WindowStateInternal.Showing)
            {
                if (callback != null) callback();
                return;
            }

            graphicRaycaster.enabled = true;
            windowStateInternal = WindowStateInternal.Showing;

            ShowSelf(() =>
            {
                AfterShowSelf(callback);
            });
        }

        /// <summary>
        /// Runs after the GameObject is active, so children handling show events are already
        /// enabled.
        /// </summary>
        private void AfterShowSelf(Action callback)
        {
            DispatchOnShowEvent();
            DispatchOnNextShowEvent();

            // If a show handler hid the window during dispatch, the animation and Shown events are
            // skipped, and the caller's callback is not invoked here.
            if ((int)windowStateInternal <= (int)WindowStateInternal.Hiding) return;

            IWindowAnimationController animationController = GetAnimationController();
            if (animationController != null)
            {
                // With WaitForCompletion the state only reaches Shown when the animation reports
                // back; otherwise the animation starts and the window counts as shown at once.
                if (animationController.WaitForCompletion)
                {
                    animationController.Show(() =>
                    {
                        ShowAnimationCallback(callback);
                    });
                }
                else
                {
                    animationController.Show(null);
                    ShowAnimationCallback(callback);
                }
            }
            else
            {
                ShowAnimationCallback(callback);
            }
        }

        /// <summary>
        /// Returns the first controller in component order whose CanTrigger is true, or null when
        /// there are none or none can trigger; for example, if the first refuses and the second
        /// accepts, the second is used.
        /// </summary>
        private IWindowAnimationController GetAnimationController()
        {
            for (int i = 0; i < animationControllers.Length; i++)
            {
                IWindowAnimationController animationController = animationControllers[i];
                if (animationController.CanTrigger())
                {
                    return animationController;
                }
            }

            return null;
        }

        /// <summary>
        /// Every inactive ancestor is activated up to the root, since one inactive parent would
        /// keep the window hidden in the hierarchy.
        /// </summary>
        protected virtual void ShowSelf(Action callback)
        {
            gameObject.SetActive(true);

            Transform parent = transform.parent;

            while (parent != null)
            {
                parent.gameObject.SetActive(true);

                parent = parent.parent;
            }

            if (callback != null)
            {
                callback();
            }
        }

        private void ShowAnimationCallback(Action callback)
        {
            windowStateInternal = WindowStateInternal.Shown;
            state = WindowState.Shown;
            DispatchOnShownEvent();
            DispatchOnNextShownEvent();

            if (callback != null) callback();
        }

        /// <summary>
        /// No state check: the window becomes Focussed even if it has not finished showing, and the
        /// coarse state is forced to Shown.
        /// </summary>
        public void Focus(Action callback = null)
        {
            state = WindowState.Shown;
            windowStateInternal = WindowStateInternal.Focussed;

            FocusSelf();
            DispatchOnFocusEvent();
            DispatchOnNextFocusEvent();

            if (callback != null) callback();
        }

        protected virtual void FocusSelf()
        {
        }

        /// <summary>
        /// Only a focussed window drops back to Shown; in any other state the state is left as is,
        /// but UnfocusSelf and the unfocus event still run.
        /// </summary>
        [ContextMenu("Unfocus")]
        public void Unfocus(Action callback = null)
        {
            if (windowStateInternal == WindowStateInternal.Focussed)
            {
                windowStateInternal = WindowStateInternal.Shown;
            }

            UnfocusSelf();
            DispatchOnUnfocusEvent();

            if (callback != null) callback();
        }

        protected virtual void UnfocusSelf()
        {

        }

        /// <summary>
        /// Hide events fire before the animation starts, while the object is still active. Hidden
        /// events fire only after the object is deactivated.
        /// </summary>
        [ContextMenu("Hide")]
        public void Hide(Action callback = null)
        {
            if ((int)windowStateInternal <= (int)WindowStateInternal.Hiding)
            {
                if (callback != null) callback();
                return;
            }

            windowStateInternal = WindowStateInternal.Hiding;
            graphicRaycaster.enabled = false;
            DispatchOnHideEvent();
            DispatchOnNextHideEvent();

            IWindowAnimationController animationController = GetAnimationController();
            if (animationController != null)
            {
                if (animationController.WaitForCompletion)
                {
                    animationController.Hide(false, () =>
                    {
                        HideAnimationCallback(callback);
                    });
                }
                else
                {
                    // Without WaitForCompletion the caller is released at once, while the Hidden
                    // state and events still wait for the animation's callback.
                    animationController.Hide(false, () => { HideAnimationCallback(null); });

                    if (callback != null) callback();
                }
            }
            else
            {
                HideAnimationCallback(callback);
            }
        }

        /// <summary>
        /// The controller is told to jump straight to its hidden pose, then the GameObject is
        /// deactivated; state fields are not changed here.
        /// </summary>
        protected virtual void HideInstantly(Action callback)
        {
            IWindowAnimationController animationController = GetAnimationController();
            if (animationController != null)
            {
                animationController.Hide(true, null);
            }

            HideSelf(callback);
        }

        /// <summary>
        /// Always goes through HideInstantly, so the object is deactivated before the state becomes
        /// Hidden and the hidden events fire.
        /// </summary>
        private void HideAnimationCallback(Action callback)
        {
            HideInstantly(() =>
            {
                state = WindowState.Hidden;
                windowStateInternal = WindowStateInternal.Hidden;
                DispatchOnHiddenEvent();
                DispatchOnNextHiddenEvent();

                if (callback != null) callback();
            });
        }

        protected virtual void HideSelf(Action callback)
        {
            gameObject.SetActive(false);

            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Runs the initialization chain: the C# event, child implementations, then extra
        /// listeners. It ends by hiding the window instantly, which deactivates it without changing
        /// either state field.
        /// </summary>
        public virtual void DispatchOnWindowInitializedEvent()
        {
            if (OnInitializeEvent != null) OnInitializeEvent(this);

            if (onInitializeInterfaceImplementation == null || dynamicChildContent)
            {
                onInitializeInterfaceImplementation = GetInterfaceImplementations<IOnWindowInitialized>();
            }

            IOnWindowInitialized[] usedInterfaces = onInitializeInterfaceImplementation;

            for (int i = 0; i < usedInterfaces.Length; i++)
            {
                usedInterfaces[i].OnWindowInitialized(this);
            }

            if (additionalInitializationListeners != null)
            {
                // Except drops listeners already called from the children and also removes
                // duplicates, so each listener gets one call; for example, extras [A, B, B] with
                // children [A] call only B.
                usedInterfaces = additionalInitializationListeners.Except(usedInterfaces).ToArray();
                for (int i = 0; i < usedInterfaces.Length; i++)
                {
                    usedInterfaces[i].OnWindowInitialized(this);
                }

                additionalInitializationListeners = null;
            }

            HideInstantly(null);
        }

        /// <summary>
        /// The show, shown, hide, hidden, focus and unfocus dispatchers share one pattern: the C#
        /// event, then the cached or freshly queried child implementations of the matching
        /// interface.
        /// </summary>
        protected virtual void DispatchOnShowEvent()
        {
            if (OnShowEvent != null) OnShowEvent(this);

            if (onShowInterfaceImplementation == null || dynamicChildContent)
            {
                onShowInterfaceImplementation = GetInterfaceImplementations<IOnWindowShow>();
            }

            foreach (IOnWindowShow windowShow in onShowInterfaceImplementation)
            {
                windowShow.OnWindowShow();
            }
        }

        protected virtual void DispatchOnShownEvent()
        {
            if (OnShownEvent != null) OnShownEvent(this);

            if (onShownInterfaceImplementation == null || dynamicChildContent)
            {
                onShownInterfaceImplementation = GetInterfaceImplementations<IOnWindowShown>();
            }

            foreach (IOnWindowShown windowShown in onShownInterfaceImplementation)
            {
                windowShown.OnWindowShown();
            }
        }

        /// <summary>
        /// The event is cleared after invoking, so a callback queued by WaitForShow runs on one
        /// show only.
        /// </summary>
        protected virtual void DispatchOnNextShowEvent()
        {
            if (OnNextShowEvent != null) OnNextShowEvent();
            OnNextShowEvent = null;
        }

        protected virtual void DispatchOnNextShownEvent()
        {
            if (OnNextShownEvent != null) OnNextShownEvent();
            OnNextShownEvent = null;
        }

        protected virtual void DispatchOnHideEvent()
        {
            if (OnHideEvent != null) OnHideEvent(this);

            if (onHideInterfaceImplementation == null || dynamicChildContent)
            {
                onHideInterfaceImplementation = GetInterfaceImplementations<IOnWindowHide>();
            }

            foreach (IOnWindowHide windowHide in onHideInterfaceImplementation)
            {
                windowHide.OnWindowHide();
            }
        }

        protected virtual void DispatchOnHiddenEvent()
        {
            if (OnHiddenEvent != null) OnHiddenEvent(this);

            if (onHiddenInterfaceImplementation == null || dynamicChildContent)
            {
                onHiddenInterfaceImplementation = GetInterfaceImplementations<IOnWindowHidden>();
            }

            foreach (IOnWindowHidden windowHidden in onHiddenInterfaceImplementation)
            {
                windowHidden.OnWindowHidden();
            }
        }

        protected virtual void DispatchOnNextHideEvent()
        {
            if (OnNextHideEvent != null) OnNextHideEvent();
            OnNextHideEvent = null;
        }

        protected virtual void DispatchOnNextHiddenEvent()
        {
            if (OnNextHiddenEvent != null) OnNextHiddenEvent();
            OnNextHiddenEvent = null;
        }

        protected virtual void DispatchOnFocusEvent()
        {
            if (OnFocusEvent != null) OnFocusEvent(this);

            if (onFocusInterfaceImplementation == null || dynamicChildContent)
            {
                onFocusInterfaceImplementation = GetInterfaceImplementations<IOnWindowFocus>();
            }

            foreach (IOnWindowFocus windowFocus in onFocusInterfaceImplementation)
            {
                windowFocus.OnWindowFocus();
            }
        }

        protected virtual void DispatchOnNextFocusEvent()
        {
            if (OnNextFocusEvent != null) OnNextFocusEvent();
            OnNextFocusEvent = null;
        }

        protected virtual void DispatchOnUnfocusEvent()
        {
            if (OnUnfocusEvent != null) OnUnfocusEvent(this);

            if (onUnfocusInterfaceImplementation == null || dynamicChildContent)
            {
                onUnfocusInterfaceImplementation = GetInterfaceImplementations<IOnWindowUnfocus>();
            }

            foreach (IOnWindowUnfocus windowUnfocus in onUnfocusInterfaceImplementation)
            {
                windowUnfocus.OnWindowUnfocus();
            }
        }

        protected T[] GetInterfaceImplementations<T>()
        {
            return GetComponentsInChildren<T>(dispatchInterfaceMethodsToInactiveObjects);
        }

        /// <summary>
        /// Editor-time check: when the ID names a default layer that differs, the layer is
        /// overwritten and a validation message is added.
        /// </summary>
        protected virtual void OnValidate()
        {
            if ((Enums.EnumItem)id != null && id.DefaultWindowLayer != null && layer != id.DefaultWindowLayer)
            {
                layer = id.DefaultWindowLayer;
                validationMessages += "Automatically set layer to WindowID default layer " + layer;
            }
        }

        public Window Open()
        { return Open(false); }
        /// <summary>
        /// Returns this window at once, even when the open is deferred until the window service
        /// reaches Ready.
        /// </summary>
        public Window Open(bool goBackInHistory)
        {
            if (!windowService.IsReady)
            {
                windowService.WaitForInstance((instance) => { instance.Open(this, goBackInHistory); }, ServiceInstanceState.Ready);
            }
            else
            {
                windowService.Reference.Open(this, goBackInHistory);
            }

            return this;
        }

        public Window Close()
        { return Close(false); }
        /// <summary>
        /// Like Open, the close is queued until the service is ready; openPrevious is passed
        /// through to the service unchanged.
        /// </summary>
        public Window Close(bool openPrevious)
        {
            if (!windowService.IsReady)
            {
                windowService.WaitForInstance((instance) => { instance.Close(this, openPrevious); }, ServiceInstanceState.Ready);
            }
            else
            {
                windowService.Reference.Close(this, openPrevious);
            }

            return this;
        }

        /// <summary>
        /// Only the last element of the returned implementations is notified. With none, the
        /// default behaviour navigates back through the window service.
        /// </summary>
        public virtual void DispatchOnBackPressedEvent()
        {
            IOnWindowBackPressed[] backPressedImplementations = this.GetComponentsInChildrenWithLimit<IOnWindowBackPressed, Window>(false);

            if (backPressedImplementations.Length == 0)
            {
                BackButtonPressed();
                return;
            }

            IOnWindowBackPressed lastEntry = backPressedImplementations[backPressedImplementations.Length - 1];
            lastEntry.OnWindowBackPressed();
        }

        /// <summary>
        /// Uses the service reference directly, without waiting for it to be ready.
        /// </summary>
        protected virtual void BackButtonPressed()
        {
            windowService.Reference.NavigateBack();
        }

        /// <summary>
        /// Coroutine variant: checks once per frame until the state is Showing, Shown or Focussed,
        /// and ends at once if it already is.
        /// </summary>
        public System.Collections.IEnumerator WaitForShow()
        {
            while (windowStateInternal != WindowStateInternal.Showing && windowStateInternal != WindowStateInternal.Shown && windowStateInternal != WindowStateInternal.Focussed)
            {
                yield return null;
            }
        }

        public System.Collections.IEnumerator WaitForShown()
        {
            while (windowStateInternal != WindowStateInternal.Shown && windowStateInternal != WindowStateInternal.Focussed)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Completes as soon as hiding has begun, without waiting for the animation.
        /// </summary>
        public System.Collections.IEnumerator WaitForHide()
        {
            while (windowStateInternal != WindowStateInternal.Hidden && windowStateInternal != WindowStateInternal.Hiding)
            {
                yield return null;
            }
        }

        public System.Collections.IEnumerator WaitForHidden()
        {
            return WaitForState(WindowStateInternal.Hidden);
        }

        public System.Collections.IEnumerator WaitForFocus()
        {
            return WaitForState(WindowStateInternal.Focussed);
        }

        /// <summary>
        /// Exact-match wait: for example, WaitForFocus keeps waiting while the window is only
        /// Shown.
        /// </summary>
        private System.Collections.IEnumerator WaitForState(WindowStateInternal state)
        {
            while (windowStateInternal != state)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Runs the callback immediately if already showing, shown or focussed; otherwise queues it
        /// for the next show dispatch only.
        /// </summary>
        public void WaitForShow(Action callback)
        {
            Debug.Log(windowStateInternal);
            if (windowStateInternal == WindowStateInternal.Showing || windowStateInternal == WindowStateInternal.Shown || windowStateInternal == WindowStateInternal.Focussed)
            {
                callback();
            }
            else
            {
                OnNextShowEvent += callback;
            }
        }

        public void WaitForShown(Action callback)
        {
            Debug.Log(windowStateInternal);
            if (windowStateInternal == WindowStateInternal.Shown || windowStateInternal == WindowStateInternal.Focussed)
            {
                callback();
            }
            else
            {
                OnNextShownEvent += callback;
            }
        }

        public void WaitForHide(Action callback)
        {
            if (windowStateInternal == WindowStateInternal.Hidden || windowStateInternal == WindowStateInternal.Hiding)
            {
                callback();
            }
            else
            {
                OnNextHideEvent += callback;
            }
        }

        /// <summary>
        /// Only the fully Hidden state counts; during Hiding the callback waits for the hide to
        /// complete.
        /// </summary>
        public void WaitForHidden(Action callback)
        {
            if (windowStateInternal == WindowStateInternal.Hidden)
            {
                callback();
            }
            else
            {
                OnNextHiddenEvent += callback;
            }
        }

        public void WaitForFocus(Action callback)
        {
            if (windowStateInternal == WindowStateInternal.Focussed)
            {
                callback();
            }
            else
            {
                OnNextFocusEvent += callback;
            }
        }

        /// <summary>
        /// Windows without a layer sort after those with one: for example, a null-layer window
        /// compared with a layered one returns 1. Two null layers compare equal.
        /// </summary>
        int IComparable<Window>.CompareTo(Window other)
        {
            if (layer == null && other.layer == null) return 0;

            if (layer == null) return 1;

            if (other.layer == null) return -1;

            return layer.CompareTo(other.Layer);
        }


        /// <summary>
        /// Only an active GameObject receives save-apply callbacks.
        /// </summary>
        bool ISaveApplyListener.ReceiveSaveApplyCallbacks
        {
            get { return gameObject.activeSelf; }
        }

        /// <summary>
        /// The window is deactivated before the save is applied and reactivated afterwards, without
        /// going through Hide or Show.
        /// </summary>
        void ISaveApplyListener.OnBeforeSaveApply()
        {
            gameObject.SetActive(false);
        }

        void ISaveApplyListener.OnAfterSaveApply()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The cast uses Unity's null check, so a destroyed window also counts as null and equals
        /// only a null WindowID. Otherwise the window's ID is compared with left.
        /// </summary>
        public static bool operator ==(WindowID left, Window right)
        {
            if ((UnityEngine.Object)right == null)
            {
                return object.ReferenceEquals(left, null);
            }

            return left == right.ID;
        }

        public static bool operator !=(WindowID left, Window right)
        {
            return !(left == right);
        }

        public static bool operator ==(Window left, WindowID right)
        {
            return right == left;
        }

        public static bool operator !=(Window left, WindowID right)
        {
            return right != left;
        }

        /// <summary>
        /// Equality between windows stays the base object equality; only the mixed WindowID and
        /// Window operators compare by ID.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
