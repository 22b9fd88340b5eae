namespace Pelsara.Framework.Core.EventTracking {
  /// <summary>
  /// Marks the data sent through an IEventTracker.
  /// </summary>
  public interface IEventData {
  }
}
