using System;

namespace Pelsara.Framework.Core.EventTracking {
  /// <summary>
  /// Handles event trackers on event tracking
  /// </summary>
  public interface IEventTracker {

		/// <summary>
    /// Signal all callbacks registered with an event tag.
    /// </summary>
    /// <param name="owner">The calling object ("this"). Used to control scoping of event listeners.</param>
    /// <param name="data">Callback parameter.</param>
    /// <param name="includeSelf">Owner object's event listener callbacks are executed by default.</param>
    void Invoke<T>( object owner, T data, bool includeSelf = false ) where T : IEventData;

		/// <summary>
    /// Register a callback listener.
    /// </summary>
    /// <param name="callback">Method called by event processor.</param>
    void AddListener<T>( Action<T> callback ) where T : IEventData;

		/// <summary>
    /// Remove a specific callback listener.
    /// </summary>
    /// <param name="callback">Original method registered.</param>
    void RemoveListener<T>( Action<T> callback ) where T : IEventData;

		/// <summary>
    /// Clear all listener callbacks registered by the specified game object.
    /// </summary>
    /// <param name="owner">Original game object that registered the listener callbacks.</param>
    void RemoveListener( object owner );
	}
}
