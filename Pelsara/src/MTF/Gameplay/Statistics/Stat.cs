/*
 * A tamagotchi stat in the range 0 to 1 that is not ticked each frame but extrapolated on read
 * from a baseline (lastSetValue and its UTC timestamp) and the wall-clock time since then.
 * Draining subtracts elapsed/drainDuration, recharging adds elapsed/rechargeDuration, and the Egg
 * phase freezes the value. Durations come from the StatTypesSheet row for the active evolution
 * phase; they are loaded lazily by Initialize and refreshed on evolve and new-tamagotchi events.
 * Reads are cached per frame, and SetValue resets the baseline and dispatches onValueSet.
 */
using System;
using static Pelsara.MTF.Events;
using Pelsara.Framework.Core;
using Pelsara.Framework.TweakPanel;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.General;
using Pelsara.MTF.Sheets;
using UnityEngine;
using Event = Pelsara.MTF.Events.Event;
using Random = UnityEngine.Random;


namespace Pelsara.MTF.Gameplay.Statistics
{
  [TweakableClass("Stats", TitleProperty = "TweakTitle")]
  public class Stat
  {
    #region Events

    public event Action OnValueSet
    {
      add
      {
        onValueSet += value;
      }
      remove
      {
        onValueSet -= value;
      }
    }
    
    #endregion
    
    #region Properties
    
    [SerializeField]
    StatType statType;
    
    /// <summary>
    /// Together with lastSetValueTimestamp this is the baseline that every read extrapolates from.
    /// SetValue and the constructor set both; GoForwardInTime shifts only the timestamp.
    /// </summary>
    [SerializeField]
    float lastSetValue;
    int cachedValueFrame;
    float cachedValue;
    [SerializeField]
    DateTime lastSetValueTimestamp;
    [SerializeField]
    float lastPauseValue;

    [SerializeField]
    StatFillType fillType;

    public StatType StatType
    {
      get { return statType; }
    }

    public bool OnlyUpdateGUIWhenVisible
    {
      get { return statType.OnlyUpdateGUIWhenVisible; }
    }

    public StatFillType FillType
    {
      get { return fillType; }
    }
    
    Event onValueSet;
    
    bool isInitialized;

    /// <summary>
    /// Despite its name, this holds the sheet's StartingValue, which ResetToStartValue passes to
    /// SetValue and so clamps to 0 to 1.
    /// </summary>
    float startValueDuration;
    /// <summary>
    /// Seconds to drain a full stat to empty, because each elapsed second removes 1/drainDuration.
    /// </summary>
    float drainDuration;
    float rechargeDuration;

    /// <summary>
    /// -1 means "never shown"; the getter replaces it with the current value on first read.
    /// </summary>
    float lastShownValue = -1.0f;
    

    [TweakableField]
    public float Value
    {
      get { return GetValue(); }
    }

    [TweakableField]
    public float LastShownValue
    {
      get
      {
        if (Mathf.Approximately(lastShownValue, -1.0f))
        {
          lastShownValue = GetValue();
        }
        
        return lastShownValue; 
      }

      set
      {
        lastShownValue = value;
      }
    }

    [TweakableField]
    public float LastPauseValue
    {
      get
      {
        return lastPauseValue;
      }
    }

    [TweakableField]
    public float ValueUnclamped
    {
      get { return GetValueUnclamped(); }
    }
    

    void Initialize()
    {
      // Before the first initialization the sheet lookup always runs. Afterwards it runs again
      // only once sheets have been downloaded, at most once per frame thanks to the value cache.
      if (isInitialized && !SheetDownloader.HasDownloadedSheets)
      {
        return;
      }
      
      UpdateSettingsBasedOnEvolutionPhase();
      
      if (isInitialized)
      {
        return;
      }

      ApplicationServices.OnApplicationPauseEvent += OnApplicationPause;
      Game.Tamagotchi.OnNewStarted += OnNewTamagotchiStarted;
      Game.Evolution.OnEvolved += OnTamagotchiEvolved;

      isInitialized = true;
    }


    void OnTamagotchiEvolved(TamagotchiID from, TamagotchiID to)
    {
      UpdateSettingsBasedOnEvolutionPhase();
    }


    void OnNewTamagotchiStarted(TamagotchiID tamagotchiID)
    {
      UpdateSettingsBasedOnEvolutionPhase();
    }


    void UpdateSettingsBasedOnEvolutionPhase()
    {
      var evolutionPhaseID = ActiveTamagotchi.Instance.TamagotchiID.EvolutionPhaseID;
      // Every row is scanned, so if several rows match the phase the last one wins. If none match,
      // the durations keep their previous values, which start at 0.
      for (int i = 0; i < StatTypesSheet.Instance[StatType].Length; i++)
      {
        if (StatTypesSheet.Instance[StatType][i].PhaseID == evolutionPhaseID)
        {
          startValueDuration = StatTypesSheet.Instance[StatType][i].StartingValue;
          drainDuration = StatTypesSheet.Instance[StatType][i].RunoutDuration;
          rechargeDuration = StatTypesSheet.Instance[StatType][i].RechargeDuration;
        }
      }
    }


    void OnApplicationPause(bool paused)
    {
      // Make sure the clock moves forwards
      if (!paused)
      {
        // Dispatching on resume lets listeners re-read a value that moved with wall-clock time
        // while the app was paused.
        onValueSet.Dispatch();
      }
      
      // Remember when the game was paused to check if we should show the tamagotchi evolution on resuming
      if (paused)
      {
        lastPauseValue = Value;
      }
    }


    public void OnBeforeQuit()
    {
      // Save value
      lastPauseValue = Value;
    }


    float GetValueUnclamped()
    {
      // If we are calculating it on the same frame, use the cached value
      if (cachedValueFrame == Time.frameCount)
      {
        // Repeated reads within one frame skip the sheet refresh and the time arithmetic.
        return cachedValue;
      }
      
      // The frame is marked before computing; every branch below stores its result in cachedValue.
      cachedValueFrame = Time.frameCount;
      
      Initialize();
      
      DateTime timestamp = DateTime.UtcNow;
      // Example: lastSetValue 0.8 and drainDuration 3600 give 0.8 - 1800/3600 = 0.3 after 1800 s.
      // After 3600 s the unclamped value is -0.2, and GetValue returns 0.
      float secondsEllapsed = (float)(timestamp - lastSetValueTimestamp).TotalSeconds;

      EvolutionPhaseID phase = ActiveTamagotchi.Instance.TamagotchiID.EvolutionPhaseID;
      if (phase == EvolutionPhaseID.Egg)
      {
        // In the Egg phase no time-based change applies, whatever the fill type.
        return cachedValue = lastSetValue;
      }

      switch (fillType)
      {
        case StatFillType.Draining:
          // While the stat type cannot decrease, a draining stat holds at its baseline.
          return (cachedValue = StatType.CanDecrease ? (lastSetValue - secondsEllapsed/drainDuration) : lastSetValue);
        case StatFillType.Recharging:
          // This can exceed 1 unclamped; GetValue clamps it.
          return cachedValue = (lastSetValue + secondsEllapsed/rechargeDuration);
        default:
          throw new NotImplementedException(string.Format("Unknown fillType '{0}'", fillType));
      }
    }
    
    
    float GetValue()
    {
      return Mathf.Clamp01(GetValueUnclamped());
    }


    public void GoForwardInTime(float seconds)
    {
      // Moving the baseline timestamp back makes later reads behave as if that many seconds had
      // passed, without touching lastSetValue. A read in the same frame still returns the cached
      // value.
      lastSetValueTimestamp -= TimeSpan.FromSeconds(seconds);
      onValueSet.Dispatch();
    }
    
    
    public void SetValue(float value)
    {
      lastSetValueTimestamp = DateTime.UtcNow;
      lastSetValue = Mathf.Clamp01(value);
      
      // The cache is overwritten so reads later in this frame see the new value instead of the old
      // cached one.
      cachedValue = lastSetValue;
      
      onValueSet.Dispatch();
    }

    
    public void SetFillType(StatFillType fillType)
    {
      // The value reached under the old fill type becomes the new baseline before the switch, so
      // past time is not reapplied in the new direction. For example, a stat drained to 0.4 that
      // is switched to recharging climbs from 0.4.
      SetValue(Value);
      this.fillType = fillType;
    }


    public float GetRemainingRechargeTime()
    {
      if (fillType != StatFillType.Recharging)
      {
        return Mathf.NaN;
      }

      // Example: value 0.25 and rechargeDuration 600 give (1 - 0.25) * 600 = 450 s. Returns NaN
      // when the stat is not recharging.
      return (1.0f - GetValue())*rechargeDuration;
    }


    public float GetRemainingDrainTime(float thresholdFraction = 0.0f)
    {
      if (fillType != StatFillType.Draining)
      {
        return Mathf.NaN;
      }

      if (GetValue() <= thresholdFraction)
      {
        return 0f;
      }
      
      // Example: value 0.5, threshold 0.2 and drainDuration 1000 give 300 s. Returns NaN when not
      // draining, and 0 at or below the threshold.
      return (GetValue() - thresholdFraction)*drainDuration;
    }


    public float GetChangeSinceLastSet()
    {
      // The clamped current value minus the baseline; negative while draining.
      return Value - lastSetValue;
    }
    

    string TweakTitle
    {
      get { return "Tamagotchi " + statType.Name; }
    }

    
    [TweakAction]
    void Fill()
    {
      SetValue(1.0f);
    }


    [TweakAction]
    void Empty()
    {
      SetValue(0.0f);
    }


    public void ResetToStartValue()
    {
      SetValue(startValueDuration);
    }

    #endregion
    
    #region Public Methods

    /// <summary>
    /// Also the constructor of a stat read from a save.
    /// </summary>
    Stat()
    {
      // The public constructor chains here, so onValueSet exists on both construction paths.
      onValueSet = new Event(this);
    }


    public Stat(StatType statType) : this()
    {
      this.statType = statType;
      // A new stat starts full with the baseline timestamped now.
      this.lastSetValue = 1f;
      this.lastSetValueTimestamp = System.DateTime.UtcNow;
    }
    

    public override string ToString()
    {
      return statType.Name;
    }

    #endregion
  }
}
