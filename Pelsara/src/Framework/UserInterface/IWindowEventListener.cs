namespace Pelsara.Framework.UserInterface {

  /// <summary>
  /// Interface used to register event handlers for a window instance. Because event functions are not always present
  /// in the same class, and can differ per window instance, this has been handled by this interface.
  /// </summary>
  public interface IWindowEventListener {

    /// <summary>
    /// Adds event listeners to the instance.
    /// </summary>
    /// <param name="dispatcher">TThe window instance that hosts this</param>
    void RegisterEvents(Window dispatcher);

    /// <summary>
    /// Removes the event listeners added by RegisterEvents.
    /// </summary>
    void UnregisterEvents();
  }
}
