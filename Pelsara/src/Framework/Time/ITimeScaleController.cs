namespace Pelsara.Framework.Time {

  /// <summary>
  /// Controlling and setting the Time scale for the application.
  /// </summary>
  public interface ITimeScaleController {

    /// <summary>
    /// Broadcasts whenever the TimeScale is changed
    /// </summary>
    event TimeScaleChangedDelegate OnTimeScaleChangedEvent;

    // ------- PROPERTIES
    /// <summary>
    /// Gets the current time scale of the application.
    /// </summary>
    /// <value>The current time scale.</value>
    float CurrentTimeScale { get; }

    /// <summary>
    /// Gets the normal time scale.
    /// </summary>
    /// <value>The normal time scale.</value>
    float NormalTimeScale { get; }

    /// <summary>
    /// Gets the previous time scale.
    /// </summary>
    /// <value>The previous time scale.</value>
    float PreviousTimeScale { get; }

    /// <summary>
    /// Is the application paused i.e the timescale is 0
    /// </summary>
    bool IsPaused { get; }

    // ------- METHODS

    /// <summary>
    /// Sets the time scale of the application.
    /// </summary>
    /// <param name="newTimeScale">New time scale.</param>
    void SetTimeScale(float newTimeScale);

    /// <summary>
    /// Pause application. i.e set time scale to 0
    /// </summary>
    void PauseGame();

    /// <summary>
    /// Resume application.
    /// </summary>
    void ResumeGame();

    /// <summary>
    /// Resets the time scale of the application to its normal Time Scale.
    /// </summary>
    void ResetTimeScale();

    /// <summary>
    /// Freezes a frame of the application.
    /// </summary>
    void FreezeFrame();

    /// <summary>
    /// Interpolates between two given scales. For example, going from 1 to 0 over a duration of 0.5
    /// passes 0.5 at 0.25, assuming a linear lerp.
    /// </summary>
    void LerpTimeScale(float from, float to, float lerpDuration);

    /// <summary>
    /// Starts from CurrentTimeScale instead of an explicit from value.
    /// </summary>
    void LerpCurrentTimeScaleTo(float to, float lerpDuration);

    /// <summary>
    /// The curve supplies the time scale values over its own time axis.
    /// </summary>
    void AnimateTimeScale(UnityEngine.AnimationCurve animation);
  }
}
