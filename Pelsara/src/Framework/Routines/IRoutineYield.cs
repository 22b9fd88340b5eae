namespace Pelsara.Framework.Routines {

  /// <summary>
  /// More or less like the builtin YieldInstructions, but with some extra flexibility.
  /// More flexibility means:
  ///   Stopping Routines is now handled by the corresponding Instructions.
  ///   They are able to determine:
  ///     a) Whether they are stopped, either by throwing an expection or by using the Stopped boolean flag.
  ///     b) Whether they have stopped, like that of the CustomYieldInstruction (with Running and Stopped)
  /// </summary>
  public interface IRoutineYield {
    bool Running { get; }
    bool Stopped { get; }
    /// <summary>
    /// Stop is the only way this interface offers to end a routine from outside.
    /// </summary>
    void Stop();
  }
}
