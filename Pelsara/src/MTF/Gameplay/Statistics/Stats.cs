/*
 * Holds one Stat per StatType listed in StatType.Values, creating each one and registering it with
 * the tweak panel on construction. The batch methods loop over the same list, and the indexer
 * looks a stat up by its type.
 */
using System.Collections.Generic;
using Pelsara.Framework.TweakPanel;
using UnityEngine;


namespace Pelsara.MTF.Gameplay.Statistics
{
  [TweakableClass("Stats")]
  public class Stats
  {
    #region Properties

    /// <summary>
    /// A StatType missing from Values at construction has no entry, so the indexer throws
    /// KeyNotFoundException for it.
    /// </summary>
    [SerializeField]
    Dictionary<StatType, Stat> stats = new Dictionary<StatType, Stat>();

    #endregion
    
    #region Public Methods
    
    public Stats()
    {
      for (int i = 0; i < StatType.Values.Count; i++)
      {
        // Store the instance and register it with the tweakPanel. The stat will now also appear
        // in the tweak panel.
        var statType = StatType.Values[i];
        stats[statType] = new Stat(statType);
        TweakPanel.RegisterTweakableObject(stats[statType]);
      }
    }

    
    [TweakAction]
    void GoForwardInTime3Hours()
    {
      // 3 * 60 * 60 = 10800 seconds, applied to every stat.
      GoForwardInTime(3*60*60); 
    }


    [TweakAction]
    void GoForwardInTime1Hour()
    {
      GoForwardInTime(60*60); 
    }


    [TweakAction]
    void GoForwardInTime10Minutes()
    {
      GoForwardInTime(10*60); 
    }


    [TweakAction]
    public void FillAll()
    {
      for (int i = 0; i < StatType.Values.Count; i++)
      {
        var statType = StatType.Values[i];
        stats[statType].SetValue(1);
      }
    }


    void GoForwardInTime(float seconds)
    {
      for (int i = 0; i < StatType.Values.Count; i++)
      {
        var statType = StatType.Values[i];
        stats[statType].GoForwardInTime(seconds);
      }
    }


    public Stat this[StatType statType]
    {
      get { return stats[statType]; }
    }


    public void ResetAll()
    {
      for (int i = 0; i < StatType.Values.Count; i++)
      {
        var statType = StatType.Values[i];
        // Each stat resets to the StartingValue of its current sheet row, clamped to 0 to 1.
        stats[statType].ResetToStartValue();
      }
    }


    public void OnBeforeQuit()
    {
      for (int i = 0; i < StatType.Values.Count; i++)
      {
        var statType = StatType.Values[i];
        // Each stat records its current value as lastPauseValue.
        stats[statType].OnBeforeQuit();
      }
    }
    
    #endregion
  }
}
