namespace Pelsara.MTF.Activities {
  /// <summary>
  /// Outcome of ActivityID.Perform; true when the activity was performed.
  /// </summary>
  public struct ActivityPerformResult {
    public ActivityPerformResult(bool isPerformed, int coinsGainedAmount) {
      IsPerformed = isPerformed;
      CoinsGainedAmount = coinsGainedAmount;
    }

    public bool IsPerformed { get; }
    public int CoinsGainedAmount { get; }

    public static implicit operator bool(ActivityPerformResult result) {
      return result.IsPerformed;
    }
  }
}
