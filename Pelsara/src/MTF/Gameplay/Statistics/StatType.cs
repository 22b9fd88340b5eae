/*
 * An enum item for one kind of tamagotchi stat, carrying its serialized settings: a telegraph
 * animator parameter, a GUI update flag and an optional gating tutorial. Its Value, SetValue and
 * Decrease members forward to the Stat in ActiveTamagotchi.Instance.Stats keyed by this item. Once
 * dependencies are ready, UpdateCanDecrease turns decreasing off until the gating tutorial
 * completes, and Stat reads CanDecrease to freeze draining. Static properties resolve the registry
 * and the individual items by fixed ids on first access and cache them.
 */
using System;
using static Pelsara.MTF.Events;
using Pelsara.Framework.Enums;
using Pelsara.MTF.Animations;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Sheets;
using UnityEngine;
using Event = Pelsara.MTF.Events.Event;


namespace Pelsara.MTF.Gameplay.Statistics
{
  /// <summary>
  /// Initialize reads tutorial state, which is why OnEnable defers it through WaitForDependencies.
  /// </summary>
  [DependsOn(typeof(OnboardingService))]
  public class StatType: EnumItem
  {
    #region Properties
    
    [SerializeField]
    [TamagotchiAnimatorParameter(AnimatorControllerParameterType.Bool)]
    string telegraphAnimatorParameter;

    [SerializeField]
    bool onlyUpdateGUIWhenVisible;

    [SerializeField]
    TutorialID enableDecreaseAfterTutorial;

    /// <summary>
    /// Not serialized; UpdateCanDecrease recomputes it each time Initialize runs.
    /// </summary>
    [NonSerialized]
    bool canDecrease;


    public string TelegraphAnimatorParameter
    {
      get { return telegraphAnimatorParameter; }
    }


    public bool OnlyUpdateGUIWhenVisible
    {
      get { return onlyUpdateGUIWhenVisible; }
    }


    public bool CanDecrease
    {
      get { return canDecrease; }
    }


    [NonSerialized]
    Event onBlockingActivityEvent = new Event(null);

    public event Action OnBlockingActivityEvent
    {
      add
      {
        onBlockingActivityEvent += value;
      }
      remove
      {
        onBlockingActivityEvent -= value;
      }
    }


    /// <summary>
    /// Lets outside code raise OnBlockingActivityEvent for every subscriber.
    /// </summary>
    public void DispatchBlockingEvent()
    {
      onBlockingActivityEvent.Dispatch();
    }


    public float Value
    {
      // Accesses ActiveTamagotchi.Instance without a null check, unlike LastPauseValue below,
      // which returns 0 when there is no active tamagotchi.
      get { return ActiveTamagotchi.Instance.Stats[this].Value; }
    }


    public float ValueUnclamped
    {
      get { return ActiveTamagotchi.Instance.Stats[this].ValueUnclamped; }
    }
    
    
    public float LastPauseValue
    {
      get { return ActiveTamagotchi.Instance != null ? ActiveTamagotchi.Instance.Stats[this].LastPauseValue : 0.0f; }
    }
    

    public bool CanTelegraph
    {
      get
      {
        // Disabled in sheets?
        if (String.IsNullOrEmpty(telegraphAnimatorParameter))
        {
          return false;
        }

        // Example: with a threshold of 0.25, a value of 0.2 telegraphs and 0.3 does not.
        return Value < GeneralSheet.Telegraphing.Threshold;
      }
    }


    public void SetValue(float value)
    {
      ActiveTamagotchi.Instance.Stats[this].SetValue(value);
    }


    public void SetLastShownValue(float value)
    {
      ActiveTamagotchi.Instance.Stats[this].LastShownValue = value;
    }

    
    public void Decrease(float value)
    {
      // Stat.SetValue clamps the result, so 0.3 - 0.5 becomes 0.
      ActiveTamagotchi.Instance.Stats[this].SetValue(Value - value);
    }


    void OnEnable()
    {
      this.WaitForDependencies(Initialize);
    }


    void Initialize()
    {
      UpdateCanDecrease();
    }


    void OnTutorialComplete()
    {
      // The stat is rebaselined at its current value before decreasing is enabled. Otherwise the
      // time spent frozen would be drained all at once, since draining subtracts all time elapsed
      // since the old timestamp.
      SetValue(Value);
      canDecrease = true;
    }


    void OnDisable()
    {
      // Without a gating tutorial nothing was subscribed, so there is nothing to remove.
      if (enableDecreaseAfterTutorial == null)
      {
        return;
      }
      
      enableDecreaseAfterTutorial.OnCompleteEvent -= OnTutorialComplete;
    }


    void UpdateCanDecrease()
    {
      // By default, we can decrease
      canDecrease = true;
      
      // If no tutorial then, we can always decrease
      if (enableDecreaseAfterTutorial == null)
      {
        return;
      }

      // Any earlier handler is removed first so that repeated Initialize calls never subscribe
      // twice.
      enableDecreaseAfterTutorial.OnCompleteEvent -= OnTutorialComplete;
        
      // We can only decrease if the tutorial sequence is complete, otherwise we hook up a method to listen for tutorial completion
      if (!enableDecreaseAfterTutorial.IsComplete)
      {
        canDecrease = false;
        enableDecreaseAfterTutorial.OnCompleteEvent += OnTutorialComplete;
      }
    }

    #endregion
    
    #region Static

    static StatTypes values;
    public static StatTypes Values
    {
      get
      {
        if (values == null)
        {
          // Cached after the first non-null lookup; a null result is looked up again on the next
          // access.
          values = (StatTypes)EnumRegistry.GetEnum("37ad00fe62cd4e8459ff0fdf7b5f8f14");
        }
        return values;
      }
    }


    static StatType urgency;
    public static StatType Urgency
    {
      get
      {
        // Each item is cached once found. While Values is null, the getter returns null.
        if (urgency == null && Values != null)
        {
          urgency = (StatType) Values.GetEnumItem("d1b51af28f04042429023c6b07266575");
        }
        return urgency;
      }
    }


    static StatType hunger;
    public static StatType Hunger
    {
      get
      {
        if (hunger == null && Values != null)
        {
          hunger = (StatType) Values.GetEnumItem("84516614fdbe1854787e8aeb6a501758");
        }
        return hunger;
      }
    }


    static StatType sleepiness;
    public static StatType Sleepiness
    {
      get
      {
        if (sleepiness == null && Values != null)
        {
          sleepiness = (StatType) Values.GetEnumItem("ff72e91563306c74aa2f7e06b9bdd3b2");
        }
        return sleepiness;
      }
    }


    static StatType happiness;
    public static StatType Happiness
    {
      get
      {
        if (happiness == null && Values != null)
        {
          happiness = (StatType) Values.GetEnumItem("3a729c592d496794ca64887363cec0f9");
        }
        return happiness;
      }
    }


    static StatType dirty;
    public static StatType Dirty
    {
      get
      {
        if (dirty == null && Values != null)
        {
          dirty = (StatType) Values.GetEnumItem("c5ab6ee79e725cd4bae24b860ba016fd");
        }
        return dirty;
      }
    }
    
    #endregion
  }
}
