namespace Pelsara.MTF.Activities.Sleeping {
  /// <summary>
  /// Closed is the zero value, so an unset bed state reads as closed.
  /// </summary>
  public enum BedState {

		Closed, //In other words: Off
		OpenSitting,
    OpenSleeping
	}
}
