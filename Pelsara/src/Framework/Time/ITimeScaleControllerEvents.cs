namespace Pelsara.Framework.Time {

  /// <summary>
  /// Event definitions for the TimeScaleController events.
  /// </summary>
  public delegate void TimeScaleChangedDelegate(ITimeScaleController timeScaleController, float timeScale);
}
