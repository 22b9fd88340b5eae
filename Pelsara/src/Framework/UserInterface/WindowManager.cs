/*
 * Registers every Window it finds or instantiates by ID at Awake, publishes itself as the
 * IWindowService, and opens the configured startup windows in Start before reporting ready.
 * Opening a window closes other open windows on its layer, and on higher layers unless history is
 * ignored, by chaining each hide before the new show. The open set and history stack change at
 * once, while hides and shows follow through callbacks and overridable hooks. Closing removes a
 * window from both, can reopen the previous history entry, and recomputes focus. Focus goes to a
 * focusable window on the last layer that has one and switches only after the old window's Unfocus
 * callback runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
    /// <summary>
    /// IsServiceReady stays false until Start has issued the startup Open calls.
    /// </summary>
    public class WindowManager : MonoBehaviour, IWindowService, IAsyncService
    {
        #region Events

        /// <summary>
        /// Forwarded from each registered window's OnShowEvent, hooked up in AddWindow.
        /// </summary>
        public event Action<Window> OnShowWindowEvent;
        public event Action<Window> OnHideWindowEvent;
        /// <summary>
        /// Dispatched at the start of OpenWindowInternal, before any window is hidden, but not when
        /// Open finds the window already open.
        /// </summary>
        public event Action<Window> OnBeforeWindowOpenEvent;
        /// <summary>
        /// Raised with the old window first and the new one second; either can be null.
        /// </summary>
        public event Action<Window, Window> OnFocusWindowChangedEvent;

        #endregion

        #region Fields

        [Header("Startup Sequence")]
        [SerializeField] private bool useStartupWindow = true;
        /// <summary>
        /// Opened in array order by Start when useStartupWindow is set; a null ID logs an error and
        /// an unregistered one opens nothing.
        /// </summary>
        [SerializeField] private WindowID[] startupWindows = default;
        /// <summary>
        /// When set, registered windows are reordered by layer and their transform sibling indices
        /// rewritten after registration.
        /// </summary>
        [SerializeField] private bool sortWindows = true;

        [Space]
        [Header("Windows")]
        [SerializeField] private WindowSearchScope windowSearchScope = WindowSearchScope.InChildren;
        [SerializeField] protected Window[] windowPrefabs = default;
        /// <summary>
        /// Written by SetAllowBackButton and read through the virtual AllowBackButton, so a
        /// subclass override decides whether it matters.
        /// </summary>
        private bool allowBackButton = true;

        #endregion
        #region Properties
        protected virtual bool AllowBackButton { get { return allowBackButton; } }

        //Current focussed Window
        private Window focussedWindow;
        public Window FocussedWindow { get { return focussedWindow; } }

        //Previous focussed window
        private Window previousFocussedWindow;
        public Window PreviousFocussedWindow { get { return previousFocussedWindow; } }

        private Camera uiCamera;
        /// <summary>
        /// Resolved lazily from the worldCamera of the first Canvas found under this object and
        /// cached; with no canvas it returns null, and a null camera is looked up again on the next
        /// read.
        /// </summary>
        public Camera UICamera
        {
            get
            {
                if(uiCamera == null)
                {
                    var canvas = GetComponentInChildren<Canvas>();
                    if(canvas == null)
                    {
                        return null;
                    }

                    uiCamera = canvas.worldCamera;
                }

                return uiCamera;
            }
        }
        /// <summary>
        /// AllWindows and OpenWindows build fresh lists, so changing them leaves the registry and
        /// open set untouched.
        /// </summary>
        public List<Window> AllWindows { get { return new List<Window>(windows.Values); } }

        public IList<Window> OpenWindows { get { return openWindows.ToList(); } }
        public IList<Window> HistoryStack { get { return historyStack.AsList(); } }
        #endregion
        #region Private Properties
        /// <summary>
        /// Keyed by WindowID; the first window registered for an ID keeps it and later duplicates
        /// are destroyed in AddWindow.
        /// </summary>
        private Dictionary<WindowID, Window> windows;
        /// <summary>
        /// Updated as soon as Open or Close is called, before any hide or show callback runs, so it
        /// can disagree with GetOpenWindows, which checks each window's state instead.
        /// </summary>
        protected readonly HashSet<Window> openWindows = new HashSet<Window>();
        /// <summary>
        /// Consulted by Close, NavigateBack, OpenPreviousWindow and CloseGroup to decide which
        /// window to return to.
        /// </summary>
        protected readonly WindowHistory historyStack = new WindowHistory();
        #endregion
        protected virtual bool ShouldDrawHistoryInEditor { get { return true; } }

        #region Lifecycle
        protected virtual void Awake()
        {
            Initialize();
        }

        /// <summary>
        /// Windows are registered before the service is published, and initialized events go out
        /// only after both, so handlers of those events find the service already registered.
        /// </summary>
        protected void Initialize()
        {
            InitializeWindows();

            RegisterService();

            DispatchInitializedEvents();
        }

        protected virtual void OnDestroy()
        {
            RemoveService();
        }

        protected virtual void RegisterService()
        {
            ServiceLocator.Instance.RegisterInstance<IWindowService>(this);
        }

        protected virtual void RemoveService()
        {
            ServiceLocator.Instance.Remove<IWindowService>();
        }

        /// <summary>
        /// Found windows are added before instantiated prefabs, so a prefab whose ID matches an
        /// existing window is the one destroyed.
        /// </summary>
        private void InitializeWindows()
        {
            windows = new Dictionary<WindowID, Window>();

            List<Window> foundWindows = new List<Window>();
            Window[] findResult = null;
            switch (windowSearchScope)
            {
                case WindowSearchScope.InChildren:
                    findResult = GetComponentsInChildren<Window>(true);
                    break;
                case WindowSearchScope.InScene:
                    // Unlike the InChildren search, which passes true to include inactive objects,
                    // FindObjectsOfType returns only active ones.
                    findResult = FindObjectsOfType<Window>();
                    break;
                case WindowSearchScope.None:
                    break;
                default:
                    throw new NotImplementedException("Unknown value: " + windowSearchScope);
            }
            if(findResult != null)
                foundWindows.AddRange(findResult);

            for (var i = 0; i < this.windowPrefabs.Length; i++)
            {
                foundWindows.Add(InstantiateWindow(this.windowPrefabs[i]));
            }

            AddWindows(foundWindows);
            foundWindows.Clear();
        }

        /// <summary>
        /// Registration passes false to AddWindow so sorting runs once after every window is added
        /// instead of once per window.
        /// </summary>
        private void AddWindows(List<Window> controllers)
        {
            for(var i = 0; i < controllers.Count; i++)
            {
                AddWindow(controllers[i], false);
            }

            if(sortWindows) SortWindows(AllWindows);
        }

        /// <summary>
        /// A window without an ID is logged and left unregistered but not destroyed; a duplicate ID
        /// destroys the incoming window's GameObject.
        /// </summary>
        private void AddWindow(Window window, bool sort = true)
        {
            if (window.ID == null)
            {
                Debug.LogError("Window has no window ID", window);
                return;
            }

            if (!windows.ContainsKey(window.ID))
            {
                // Initialize runs only for a first-seen ID, before the window is stored and its
                // show and hide events are forwarded to the manager's events.
                window.Initialize();
                windows.Add(window.ID, window);
                window.OnShowEvent += DispatchOnWindowShow;
                window.OnHideEvent += DispatchOnWindowHide;
                if (sort) SortWindows(AllWindows);
            }
            else
            {
                if (Application.isEditor)
                {
                    Debug.LogErrorFormat("Window {0} was already in the scene, prefab not instatiated!", window.ID);
                }
                Destroy(window.gameObject);
            }
        }

        private void DispatchInitializedEvents()
        {
            foreach(var window in this.windows.Values)
            {
                window.DispatchOnWindowInitializedEvent();
            }
        }

        private void DispatchOnWindowShow(Window window)
        {
            if(OnShowWindowEvent != null){
                OnShowWindowEvent(window);
            }
        }

        private void DispatchOnWindowHide(Window window)
        {
            if(OnHideWindowEvent != null){
                OnHideWindowEvent(window);
            }
        }

        /// <summary>
        /// Sorts the given list in place, then sets each window's sibling index to its list
        /// position, so sibling order follows layer order.
        /// </summary>
        public void SortWindows(List<Window> windows)
        {
            windows.Sort(WindowHierarchyCompare);
            for (int i = 0; i < windows.Count; i++)
            {
                windows[i].transform.SetSiblingIndex(i);
            }
        }

        /// <summary>
        /// Layered windows come before unlayered ones and are ordered by the layers' CompareTo,
        /// while two unlayered windows keep their current sibling order. Example: layers A below B
        /// plus one unlayered window sort as A, B, unlayered.
        /// </summary>
        private int WindowHierarchyCompare(Window one, Window other)
        {
            if (one.Layer == null && other.Layer == null)
            {
                return one.transform.GetSiblingIndex().CompareTo(other.transform.GetSiblingIndex());
            }

            if (one.Layer == null)
                return 1;

            if (other.Layer == null)
                return -1;

            return one.Layer.CompareTo(other.Layer);
        }

        /// <summary>
        /// Passing false to SetParent keeps the prefab's local position, rotation and scale instead
        /// of preserving its world placement.
        /// </summary>
        private Window InstantiateWindow(Window prefab)
        {
            var window = Instantiate<Window>(prefab);
            window.transform.SetParent(transform, false);	            
            return window;
        }
        #endregion
        #region  Service Implementation

        /// <summary>
        /// Runs after Awake, so every window is registered before startup windows open; readiness
        /// is reported once those Open calls return.
        /// </summary>
        protected virtual void Start()
        {
            if (useStartupWindow)
            {
                for (var i = 0; i < startupWindows.Length; i++)
                {
                    Open(startupWindows[i]);
                }
            }
            IsServiceReady = true;
            ServiceLocator.Instance.ReportInstanceReady<IWindowService>(this);
        }

        /// <summary>
        /// Returns null for a null or unregistered ID rather than throwing.
        /// </summary>
        public Window GetWindow(WindowID windowId)
        {
            if (windowId != null && windows.ContainsKey(windowId))
            {
                return windows[windowId];
            }
            return null;
        }

        public WindowType GetWindow<WindowType>(WindowID windowId) where WindowType : Window
        {
            return GetWindow(windowId) as WindowType;
        }

        /// <summary>
        /// In debug builds it scans until a second match, logs a warning naming the first match and
        /// returns that first match; release builds return the first match at once. Which window
        /// counts as first follows dictionary enumeration order.
        /// </summary>
        public WindowType GetWindow<WindowType>() where WindowType : Window
        {
            WindowType windowTypeTmp = null;
            foreach (Window item in this.windows.Values)
            {
                if (item is WindowType) // only a single window type instance is permited
                {
                    if (Debug.isDebugBuild && windowTypeTmp != null)
                    {
                        Debug.LogWarning("Selected WindowType is not unique", windowTypeTmp);
                        return windowTypeTmp;
                    }
                    windowTypeTmp = item as WindowType; 
                    if (!Debug.isDebugBuild)
                    {
                        return windowTypeTmp;
                    }
                }
            }
            return windowTypeTmp;
        }

        /// <summary>
        /// Searches only the open set and returns null when no open window sits on that layer.
        /// </summary>
        public Window GetWindowOnLayer(WindowLayer windowLayer)
        {
            foreach (var window in openWindows)
            {
                if (window.Layer == windowLayer)
                    return window;
            }

            return null; 
        }

        /// <summary>
        /// Builds its list from each registered window's State rather than from the open set.
        /// </summary>
        public List<Window> GetOpenWindows()
        {
            var list = new List<Window>();
            foreach (var window in windows.Values)
            {
                if (window.State == WindowState.Shown)
                {
                    list.Add(window);
                }
            }
            return list;
        }

        /// <summary>
        /// An unlayered window closes nothing. Otherwise every other open window on the same layer
        /// closes, and so does any open window on a higher-order layer when neither it nor the
        /// opening window has HistoryMode Ignore. Example: opening an order-1 window closes an open
        /// order-3 window but not an order-0 one.
        /// </summary>
        private List<Window> FindWindowsToCloseToOpenWindow(Window window)
        {
            var windowsToClose = new List<Window>();

            if (window.Layer == null) return windowsToClose;

            foreach (var openWindow in openWindows)
            {
                if (openWindow != window) //ignore window itself
                {
                    //find windows in same layer to close
                    if (openWindow.Layer == window.Layer)
                        windowsToClose.Add(openWindow);

                    //always close windows that are higher in layer order
                    if (openWindow.Layer != null && openWindow.Layer.Order > window.Layer.Order && openWindow.HistoryMode != HistoryMode.Ignore && window.HistoryMode != HistoryMode.Ignore)
                        windowsToClose.Add(openWindow);
                }
            }

            return windowsToClose;
        }

        /// <summary>
        /// Returns the first registered window on the layer whose CanHaveFocus is true, in
        /// dictionary enumeration order, without consulting the open set.
        /// </summary>
        public Window GetActiveWindow(WindowLayer layer)
        {
            foreach (var window in windows.Values)
            {
                if (window.CanHaveFocus && window.Layer == layer)
                    return window;
            }
            return null;
        }

        /// <summary>
        /// While a window holds focus, the new focus is applied only inside its Unfocus callback,
        /// and the method then reruns to catch any change made while Unfocus was pending; with no
        /// current focus the switch happens at once.
        /// </summary>
        private void UpdateFocussedWindow()
        {
            var newFocusWindow = GetFocussedWindow();
            if (focussedWindow == newFocusWindow) return;
            var oldFocusWindow = focussedWindow;

            if (focussedWindow != null)
            {
                focussedWindow.Unfocus(() =>
                {
                    //Use recusive method here to make sure no strange stuf is going on
                    focussedWindow = newFocusWindow;
                    previousFocussedWindow = oldFocusWindow;

                    if (focussedWindow != null)
                        focussedWindow.Focus();

                    DispatchOnFocusWindowChangedEvent(oldFocusWindow, newFocusWindow);

                    // If the target is still correct, this call returns immediately, which ends
                    // the recursion.
                    UpdateFocussedWindow();
                });
            }
            else
            {
                focussedWindow = newFocusWindow;
                previousFocussedWindow = oldFocusWindow;

                if (focussedWindow != null)
                    focussedWindow.Focus();

                DispatchOnFocusWindowChangedEvent(oldFocusWindow, newFocusWindow);
            }
        }

        private void DispatchOnFocusWindowChangedEvent(Window oldWindow, Window newWindow)
        {
            if(OnFocusWindowChangedEvent != null)
            {
                OnFocusWindowChangedEvent(oldWindow, newWindow);
            }
        }

        /// <summary>
        /// A null ID logs an error and an unregistered ID returns null; goBackInHistory is passed
        /// through to the history push.
        /// </summary>
        public virtual Window Open(WindowID windowId, bool goBackInHistory = false)
        {
            if (windowId == null)
            {
                Debug.LogError("Tried to open WindowID null");
                return null;
            }
            var window = GetWindow(windowId);
            if (window != null)
            {
                return Open(window, goBackInHistory);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Opening an already-open window only refreshes focus; it is neither shown again nor
        /// pushed onto history.
        /// </summary>
        public virtual Window Open(Window window, bool goBackInHistory = false)
        {
            if (openWindows.Contains(window))
            {
                //window already open, just update focussed window
                UpdateFocussedWindow();
                return window;
            }

            OpenWindowInternal(window, goBackInHistory);

            return window;
        }

        /// <summary>
        /// With windows to close, their hides are chained so each starts from the previous hide's
        /// callback and the new window shows last; without any, the show starts directly. On both
        /// paths the open set and history are updated before any hide or show begins.
        /// </summary>
        private void OpenWindowInternal(Window window, bool goBackInHistory)
        {
            OnBeforeWindowOpenEvent.Dispatch(window);

            var windowsToClose = FindWindowsToCloseToOpenWindow(window);
            if (windowsToClose.Count > 0)
            {
                // Innermost step of the chain: show the new window, then run AfterWindowShown,
                // whose default recomputes focus.
                Action foo = delegate
                {
                    BeforeWindowShow(window, windowsToClose, delegate
                    {
                        window.Show(() =>
                        {
                            AfterWindowShown(window, windowsToClose, UpdateFocussedWindow);
                        });
                    });
                };

                // Wrapping from the back of the list makes the first window the outermost step, so
                // hides run in list order. Example: for [A, B] the chain is hide A, then hide B,
                // then show.
                for (int i = windowsToClose.Count - 1; i >= 0; i--)
                {
                    var windowToClose = windowsToClose[i];
                    // Copies the chain into a per-iteration local; closing over foo itself would
                    // make every step call the final, outermost chain and loop.
                    var currentAction = foo;
                    foo = () =>
                    {
                        BeforeWindowHide(windowToClose, window, () =>
                        {
                            windowToClose.Hide(currentAction);
                        });
                    };

                    //when hiding window, make sure to remove it from open stack
                    openWindows.Remove(windowToClose);
                    // A closed window's history entry is dropped only when the opening window is
                    // IgnoreInLayer, or IgnoreInGroup with both windows in the same group;
                    // otherwise the entry stays for Close to find later.
                    if (window.HistoryMode == HistoryMode.IgnoreInLayer)
                    {
                        historyStack.RemoveLast(windowToClose);
                    }
                    else if (window.HistoryMode == HistoryMode.IgnoreInGroup && window.Group == windowToClose.Group)
                    {
                        historyStack.RemoveLast(windowToClose);
                    }
                }
                openWindows.Add(window);
                if (window.HistoryMode != HistoryMode.Ignore)
                {
                    historyStack.Push(window, goBackInHistory);
                }

                // Starts the chain; focus is recomputed only at its end, through AfterWindowShown.
                foo();
            }
            else
            {
                openWindows.Add(window);

                if (window.HistoryMode != HistoryMode.Ignore)
                {
                    historyStack.Push(window, goBackInHistory);
                }
                BeforeWindowShow(window, windowsToClose, delegate
                {
                    window.Show(() =>
                    {
                        AfterWindowShown(window, windowsToClose, UpdateFocussedWindow);
                    });
                });
            }
        }

        /// <summary>
        /// These hooks let subclasses run work around transitions; each default calls its callback
        /// at once, and an override that never calls it stops the rest of the sequence.
        /// </summary>
        protected virtual void BeforeWindowHide(Window windowToHide, Window navigatingTo, Action callback)
        {
            callback();
        }

        protected virtual void BeforeWindowShow(Window windowToShow, List<Window> navigatingFrom, Action callback)
        {
            callback();
        }

        protected virtual void AfterWindowShown(Window windowToShow, List<Window> navigatingFrom, Action callback)
        {
            callback();
        }

        /// <summary>
        /// A null or unregistered ID returns null without touching history.
        /// </summary>
        public virtual Window Close(WindowID windowId, bool openPrevious = false)
        {
            var window = GetWindow(windowId);
            if (window != null)
            {
                return Close(window, openPrevious);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// An already-closed window is only removed from history. Otherwise it leaves the open set
        /// and history at once, its hide starts, and focus is recomputed without waiting for the
        /// hide.
        /// </summary>
        public virtual Window Close(Window window, bool openPrevious = false)
        {
            if (!openWindows.Contains(window))
            {
                //window already hidden, just remove from history stack
                historyStack.RemoveLast(window);
                return window;
            }

            openWindows.Remove(window);
            historyStack.RemoveLast(window);

            Window previousWindow = historyStack.Peek();

            Action afterWindowHide = null;
            // The previous entry is reopened after the hide only when openPrevious is set and that
            // window is not already open.
            if (openPrevious && previousWindow != null && !openWindows.Contains(previousWindow))
            {
                afterWindowHide = () => OpenPreviousWindow(previousWindow);
            }

            BeforeWindowHide(window, null, () =>
            {
                window.Hide(afterWindowHide);
            });

            UpdateFocussedWindow();

            // Returns the previous window whenever openPrevious is set and history still has an
            // entry, even if that window was already open and nothing is reopened.
            if (openPrevious && previousWindow != null)
            {
                return previousWindow;
            }
            return window;
        }

        /// <summary>
        /// With RestoreWindowsBelow, entries from PeekWithWindowsBelow that are not open are first
        /// removed from history, then every entry is opened from last to first, so closed ones are
        /// pushed back in that order and open ones only refresh focus.
        /// </summary>
        private void OpenPreviousWindow(Window previousWindow)
        {
            if (previousWindow.RestoreWindowsBelow)
            {
                var lastWindows = historyStack.PeekWithWindowsBelow();
                for (int i = lastWindows.Count - 1; i >= 0; i--)
                {
                    var window = lastWindows[i];
                    if (!openWindows.Contains(window))
                    {
                        historyStack.RemoveLast(window);
                    }
                }

                for (int i = lastWindows.Count - 1; i >= 0; i--)
                {
                    var window = lastWindows[i];
                    Open(window);
                }
            }
            else
            {
                Open(previousWindow);
            }
        }

        /// <summary>
        /// With a focussed window, closes it and reopens the previous entry. Otherwise it trims
        /// history entries that are no longer open and closes the topmost remaining one, logging a
        /// warning and returning null when history runs out.
        /// </summary>
        public virtual Window NavigateBack()
        {
            if(FocussedWindow != null)
            {
                return Close(FocussedWindow, true);
            }

            while (!openWindows.Contains(historyStack.Peek()) && historyStack.Count > 0)
            {
                historyStack.RemoveLast(historyStack.Peek());
            }

            if(historyStack.Peek() == null)
            {
                Debug.LogWarning("Tried to close the last window while the history is empty");
                return null;
            }

            return Close(historyStack.Peek(), true);
        }

        public void ClearHistoryStack()
        {
            historyStack.Clear();
        }
        /// <summary>
        /// Walks Enum&lt;WindowLayer&gt;.Values from the end backwards, so later layers take
        /// priority; returns null when no layer has a focusable window.
        /// </summary>
        private Window GetFocussedWindow()
        {
            for (int i = Enum<WindowLayer>.Values.Count - 1; i >= 0; i--)
            {
                var foo = Enum<WindowLayer>.Values[i];
                Window focusWindow = GetActiveWindow(foo);

                if (focusWindow != null)
                {
                    return focusWindow;
                }
            }
            return null;
        }

        /// <summary>
        /// A null layer matches every layer, and the type test runs over all registered windows,
        /// open or not.
        /// </summary>
        public List<T> GetWindowsOfType<T>(WindowLayer windowLayer = null)
            where T : Window
        {
            var foundWindows = new List<T>();

            foreach (var window in windows.Values)
            {
                if (windowLayer != null && window.Layer != windowLayer)
                    continue;

                if (window is T)
                    foundWindows.Add(window as T);
            }

            return foundWindows;
        }

        /// <summary>
        /// Takes the group's windows from PeekGroup, closes the open ones without reopening
        /// previous windows and removes closed ones from history, then opens whichever window is
        /// left at the top of history.
        /// </summary>
        public void CloseGroup(WindowGroup group)
        {
            if (group == null)
            {
                Debug.LogWarning("Tried to close null-group");
                return;
            }

            var windows = historyStack.PeekGroup(group);
            for (int i = 0; i < windows.Count; i++)
            {
                if (openWindows.Contains(windows[i]))
                {
                    Close(windows[i]);
                }
                else
                {
                    historyStack.RemoveLast(windows[i]);
                }
            }
            var previousWindow = historyStack.Peek();
            if (previousWindow != null)
            {
                Open(previousWindow);
            }
        }


        #endregion
        #region Api

        /// <summary>
        /// Polls for the Escape key release each frame. OnBeforeBackButtonPressed runs even with no
        /// focussed window, but the back event reaches only the focussed window.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape) && AllowBackButton)
            {
                OnBeforeBackButtonPressed();
                if (focussedWindow != null)
                {
                    focussedWindow.DispatchOnBackPressedEvent();
                }
            }
        }

        protected virtual void OnBeforeBackButtonPressed()
        {
        }

        /// <summary>
        /// Takes effect on the next Update's Escape check, through the base AllowBackButton
        /// property.
        /// </summary>
        public void SetAllowBackButton(bool value)
        {
            allowBackButton = value;
        }

        #endregion

        #region IAsyncService
        /// <summary>
        /// Called by IAsyncService dependent ServiceReferences before unblocking
        /// </summary>
        public bool IsServiceReady { get; private set; }
        #endregion
    }
}
