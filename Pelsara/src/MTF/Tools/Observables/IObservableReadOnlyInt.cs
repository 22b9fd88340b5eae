namespace Pelsara.MTF.Tools.Observables {
  /// <summary>
  /// Broadcasts delegates whenever the value of an Int has changed, been added to or been subtracted from.
  /// </summary>
  public interface IObservableReadOnlyInt {
    event IntChangeDelegate OnValueChangeEvent;
    event IntChangeDelegate OnValueAddEvent;
    event IntChangeDelegate OnValueSubtractEvent;
    /// <summary>
    /// Exposes only events and Value; writes go through IObservableInt.
    /// </summary>
    int Value { get; }
}
}
