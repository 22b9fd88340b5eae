using Pelsara.Framework.Core.ServiceLocator;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Framework.UserInterface {
  /// <summary>
  /// Inherits IsServiceReady from IAsyncService. Open and Close each come in a WindowID form and a
  /// Window form. goBackInHistory and openPrevious default to false, so plain calls do not walk the
  /// history. GetWindow and the GetWindow&lt;T&gt; overloads return a single window, while
  /// GetWindowsOfType returns a list and takes an optional layer that defaults to null.
  /// SetAllowBackButton(false) blocks back input only until the next window is shown, which resets
  /// it to true. NavigateBack acts as if the Android back button were pressed and returns a Window.
  /// Focus moves are reported through OnFocusWindowChangedEvent with two windows, alongside
  /// FocussedWindow and PreviousFocussedWindow.
  /// </summary>
  public interface IWindowService : IAsyncService {
    /// <summary>
    /// Opens the window with the given WindowID.
    /// </summary>
    /// <param name="windowId">Window ID.</param>
    /// <param name="goBackInHistory">If set to <c>true</c> go back in history.</param>
    Window Open(WindowID windowId, bool goBackInHistory = false);

    /// <summary>
    /// Closes the window with the given WindowID.
    /// </summary>
    /// <param name="windowId">Window ID.</param>
    /// <param name="openPrevious">If set to <c>true</c> this method will also open the previous window.</param>
    Window Close(WindowID windowId, bool openPrevious = false);

    /// <summary>
    /// Opens the specified window.
    /// </summary>
    /// <param name="window">Window.</param>
    /// <param name="goBackInHistory">If set to <c>true</c> go back in history.</param>
    Window Open(Window window, bool goBackInHistory = false);

    /// <summary>
    /// Closes the specified window.
    /// </summary>
    /// <param name="window">Window.</param>
    /// <param name="openPrevious">If set to <c>true</c> this method will also open the previous window.</param>
    Window Close(Window window, bool openPrevious = false);

    /// <summary>
    /// Closes the given window group.
    /// </summary>
    /// <param name="group">Group.</param>
    void CloseGroup(WindowGroup group);

    /// <summary>
    /// Returns the window with the given ID.
    /// </summary>
    /// <returns>The window.</returns>
    /// <param name="windowId">Window ID.</param>
    Window GetWindow(WindowID windowId);

    /// <summary>
    /// Returns the window with the given ID.
    /// </summary>
    /// <returns>The window.</returns>
    /// <param name="windowId">Window ID.</param>
    T GetWindow<T>(WindowID windowId) where T : Window;

    /// <summary>
    /// Returns the window of the given type.
    /// </summary>
    /// <returns>The window.</returns>
    T GetWindow<T>() where T : Window;

    /// <summary>
    /// Gets the window for the given layer.
    /// </summary>
    /// <returns>The window on layer.</returns>
    /// <param name="windowLayer">Window layer.</param>
    Window GetWindowOnLayer(WindowLayer windowLayer);

    /// <summary>
    /// The currently focussed window.
    /// </summary>
    /// <value>The currently focussed window.</value>
    Window FocussedWindow { get; }

    /// <summary>
    /// The previously focussed window.
    /// </summary>
    /// <value>The previously focussed window.</value>
    Window PreviousFocussedWindow { get; }

    /// <summary>
    /// The camera used for the window UI. It is read-only and supplied by the service.
    /// </summary>
    Camera UICamera { get; }

    /// <summary>
    /// Gets a list of currently open windows.
    /// </summary>
    /// <value>The open windows.</value>
    IList<Window> OpenWindows { get; }

    /// <summary>
    /// Gets all windows of the given type.
    /// </summary>
    /// <returns>The windows of type.</returns>
    /// <param name="windowLayer">Window layer.</param>
    /// <typeparam name="T">The windows of this type will be returned.</typeparam>
    List<T> GetWindowsOfType<T>(WindowLayer windowLayer = null) where T : Window;

    /// <summary>
    /// Occurs when anything shows a window.
    /// </summary>
    event Action<Window> OnShowWindowEvent;

    /// <summary>
    /// Occurs when anything hides a window.
    /// </summary>
    event Action<Window> OnHideWindowEvent;

    /// <summary>
    /// Occurs when anything opens a window.
    /// </summary>
    event Action<Window> OnBeforeWindowOpenEvent;

    /// <summary>
    /// Occurs when the focus on a window changes.
    /// </summary>
    event Action<Window, Window> OnFocusWindowChangedEvent;

    /// <summary>
    /// Enables or disables the back button for a limited amount of time, blocking user input It will always reset to true
    /// after a window is shown. 
    /// </summary>
    /// <param name="value">If set to <c>true</c> value.</param>
    void SetAllowBackButton(bool value);

    /// <summary>
    /// Calls back functionality as if the user has clicked the Android back button.
    /// </summary>
    /// <returns>The back.</returns>
    Window NavigateBack();
  }
}
