/*
 * Keeps a cached list of all town moments, picks which ones are active each time UpdateMoments
 * runs, shows them as clickable, and runs the sequence when one is clicked. UpdateMoments clears
 * the current state, then activates at most one moment per town item location. It prefers
 * incomplete moments and otherwise falls back to a random complete one, then shows the active
 * moments and refreshes the town tamagotchis. A click plays a celebration and camera move for
 * incomplete moments, triggers the moment and hands it to the photo service. When the photo flow
 * closes, a moment involving the active tamagotchi is deactivated and the tamagotchi's position
 * object comes back. All moments are hidden before every scene switch.
 */
using System.Collections;
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Services;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Gameplay.Locations.Camera;
using Pelsara.MTF.Gameplay.Tamatown;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.Tamatown;
using Pelsara.MTF.Visuals;


namespace Pelsara.MTF.Memories
{
  using Services = Pelsara.Framework.Services.Services;
  using Vector3 = UnityEngine.Vector3;

  using Pelsara.Framework.TweakPanel;

  using Pelsara.MTF.Onboarding;
  using Pelsara.MTF.Minigames.AR.HideAndSeek;

  [ServiceInterface]
  [TweakableClass("Moments")]
  public class TamatownMemorableMomentService : AutoRegisterService<TamatownMemorableMomentService>
  {
    [UnityEngine.SerializeField] private UnityEngine.GameObject newMomentParticlePrefab;
    [UnityEngine.SerializeField] private UnityEngine.GameObject momentClickParticlePrefab;

    /// <summary>
    /// Filled once in Awake and then only reordered; activation scans it front to back, so its
    /// order decides which incomplete moment wins.
    /// </summary>
    private List<TamaTownMemorableMoment> allTamaTownMomentsCached;
    /// <summary>
    /// Holds the tamagotchi the cache was last sorted for, so the sort runs again only after the
    /// active tamagotchi changes.
    /// </summary>
    private TamagotchiID allTamaTownMomentsSortedOnTamaID = null;

    public UnityEngine.GameObject NewMomentParticlePrefab { get{ return newMomentParticlePrefab; } }
    public UnityEngine.GameObject MomentClickParticlePrefab { get{ return momentClickParticlePrefab; } }

    private void SortAllTamaTownMomentsOnActiveTama()
    {
      TamagotchiID activeTama = ActiveTamagotchi.Instance.TamagotchiID;

      if(allTamaTownMomentsSortedOnTamaID == activeTama)
      {
        return;
      }

      // Moments of the active tamagotchi compare as smaller than all others, and every other pair
      // compares equal. List.Sort is not stable, so the order within each group may change.
      allTamaTownMomentsCached.Sort(
        (x, y) => x.TamagotchiID == activeTama &&
                  y.TamagotchiID == activeTama
                  ? 0
                  : x.TamagotchiID == activeTama
                  ? -1
                  : y.TamagotchiID == activeTama
                  ? 1
                  : 0 );

      allTamaTownMomentsSortedOnTamaID = activeTama;
    }

    protected override void Awake()
    {
      base.Awake();

      allTamaTownMomentsCached = new List<TamaTownMemorableMoment>(MemorableMoments.GetMomentsOfType<TamaTownMemorableMoment>());

      // The scene-switch hook is added right away, or only once the environment service reaches
      // the Ready state.
      if (!Services.References.EnvironmentService.IsReady)
      {
        Services.References.EnvironmentService.WaitForInstance(OnEnvironmentServiceReady, ServiceInstanceState.Ready);
      }
      else
      {
        OnEnvironmentServiceReady(Services.EnvironmentService);
      }
    }

    void OnEnvironmentServiceReady(Environments.EnvironmentService instance)
    {
      instance.OnBeforeSceneSwitchEvent += OnBeforeSceneSwitchEvent;
    }

    void OnBeforeSceneSwitchEvent()
    {
      HideAllMoments();
    }

    public void UpdateMoments()
    {
      // Hiding and showing happen only while a TamatownTamagotchiService instance exists, but
      // deactivation and activation always run.
      if(SingletonBehaviour<TamatownTamagotchiService>.Instance != null)
      {
        HideAllMoments();
      }
      DeactivateAllMoments();

      ActivateMoments();

      if (SingletonBehaviour<TamatownTamagotchiService>.Instance != null)
      {
        ShowActiveMoments();

        SingletonBehaviour<TamatownTamagotchiService>.Instance.UpdateTamagotchis();
      }
    }

    public void HideAllMoments()
    {
      for (int i = 0; i < allTamaTownMomentsCached.Count; i++)
      {
        var moment = allTamaTownMomentsCached[i];

        moment.Hide();
      }
    }

    private void HideAllMomentsExcept(MemorableMoment excludeMoment)
    {
      for (int i = 0; i < allTamaTownMomentsCached.Count; i++)
      {
        var moment = allTamaTownMomentsCached[i];

        if (moment != excludeMoment)
        {
          moment.Hide();
        }
      }
    }

    private void ActivateMoments()
    {
      SortAllTamaTownMomentsOnActiveTama();

      // The loop ends at the first round that activates nothing. For example, with 6 location IDs
      // and 4 eligible moments, it makes 4 activations and then stops on the fifth round.
      int maxAmountMoments = TownItemLocationID.Values.Count; //Use number of TownItemLocationID's, since there is a max of 1 moment per one townLocation

      for (int i = 0, max = maxAmountMoments; i < max; ++i)
      {
        var success = ActivateMoment();
        if (!success)
        {
          break;
        }
      }
    }

    private bool ActivateMoment()
    {
      // Each call activates or reserves at most one moment, so each loop round in ActivateMoments
      // adds at most one.
      var activatedUncompletedMoment = ActivateUncompletedMoment();
      if(activatedUncompletedMoment)
      {
        return true;
      }
      var activatedCompletedMoment = ActivateCompletedMoment();
      if(activatedCompletedMoment)
      {
        return true;
      }

      return false;
    }

    private bool ActivateUncompletedMoment()
    {
      for (int i = 0; i < allTamaTownMomentsCached.Count; i++)
      {
        var moment = allTamaTownMomentsCached[i];

        // Reserved moments count as taken too, so a moment is never picked twice in one pass.
        if (moment.IsActiveOrReserved) continue;

        if (moment.CanBeActiveNow)
        {
          if (!moment.IsComplete)
          {
            if (moment.IsTamagotchiInvolved(ActiveTamagotchi.Instance.TamagotchiID))
            {
              // Because the sort puts the active tamagotchi's moments first, its incomplete
              // moments are checked before any other incomplete moment.
              moment.Reserve(); //Reserve spot, this is our active tama that is not complete and should thus be active
            }
            else
            {
              moment.Activate();
            }

            return true;
          }
        }
      }

      return false;
    }

    private bool ActivateCompletedMoment()
    {
      //there was no non-complete one return one that is complete
      List<TamaTownMemorableMoment> eligibleForActivation = new List<TamaTownMemorableMoment>();

      for (int i = 0; i < allTamaTownMomentsCached.Count; i++)
      {
        var moment = allTamaTownMomentsCached[i];

        if (moment.IsActiveOrReserved) continue;

        if (moment.CanBeActiveNow)
        {
          eligibleForActivation.Add(moment);
        }
      }

      if (eligibleForActivation.Count > 0)
      {
        // The integer overload of Random.Range excludes its upper bound, so the index stays within
        // 0 to Count - 1.
        var indexMoment = UnityEngine.Random.Range(0, eligibleForActivation.Count);
        eligibleForActivation[indexMoment].Activate();

        return true;
      }

      return false;
    }

    public void ShowActiveMoments()
    {
      for (int i = 0; i < allTamaTownMomentsCached.Count; i++)
      {
        if (allTamaTownMomentsCached[i].IsActiveOrReserved)
        {
          allTamaTownMomentsCached[i].Show(OnMomentButtonClicked);
        }
      }
    }

    void OnMomentButtonClicked(MemorableMoment moment)
    {
      if(Services.OnboardingService.ActiveTutorial == TutorialID.GoToChristmasTree2018) //If we are doing christmas tutorial, the christmas tree pops up. Then only christmas tree moments are interactable
      {
        return;
      }
      TriggerMoment((TamaTownMemorableMoment)moment);
    }

    private void TriggerMoment(TamaTownMemorableMoment moment)
    {
      // Started as a routine because the sequence waits on animations, the camera and timers.
      Framework.Routines.Routine.Start(TriggerMomentEnumerator(moment));
    }

    private IEnumerator TriggerMomentEnumerator(TamaTownMemorableMoment moment)
    {
      moment.PreTrigger();

      ActiveTamagotchiPosition tamagotchiPosition = LocationID.TamagotchiPositionTamaTown.Get<ActiveTamagotchiPosition>();

      // Only incomplete moments play the new-moment audio and get the celebration. Window
      // interactions and walking stay blocked until the waiting ends.
      if (!moment.IsComplete)
      {
        Services.AudioService.PlayNewMomentAudio();

        SingletonBehaviour<TamatownWindow>.Instance.AllowInteractions(false);
        tamagotchiPosition.SetAllowWalking(false);

        if (moment.TamagotchiID.IsActiveTamagotchi && TutorialID.LastMandatoryTutorial.IsComplete)
        {
          Vector3 momentPosition = moment.EnvironmentButton.transform.position;

          TamagotchiAnimatorState animationState = null;
          // The animation is chosen by which side the moment is on. For example, a moment at x 2
          // with the tamagotchi at x 5 gives -3, which plays AdultMMCelebrateNewR.
          if (momentPosition.x - tamagotchiPosition.transform.position.x < 0)
          {
            animationState = TamagotchiAnimatorStates.AdultMMCelebrateNewR;
          }
          else
          {
            animationState = TamagotchiAnimatorStates.AdultMMCelebrateNewL;
          }

          animationState.Play(0f);

          yield return new UnityEngine.WaitForSeconds(animationState.Length);

          tamagotchiPosition.gameObject.SetActive(false);
          ActiveTamagotchiVisual.Instance.ShowEffect(VisualEffect.Poof);

          // The routine waits for the camera to finish moving toward the moment before going on.
          yield return CameraID.TownCameraIDs.OutsideHouse.CameraPositionGroup.MoveToLookAtPositionEnumerator(momentPosition, 0.5f, new Vector3(1, 0, 1));
        }  
        else
        {
          yield return new UnityEngine.WaitForSeconds(1);
        }

        if (moment.HasFriends)
        {
          SingletonBehaviour<TamatownTamagotchiService>.Instance.RemoveTamasInMomentsOutOfVisuals();
        }

        tamagotchiPosition.SetAllowWalking(true);
        SingletonBehaviour<TamatownWindow>.Instance.AllowInteractions(true);
      }

      // The tamagotchi position is hidden for every triggered moment, complete ones included. Only
      // OnTakePhotoFlowClosed, when the active tamagotchi is involved, or the tweak actions turn
      // it back on.
      tamagotchiPosition.gameObject.SetActive(false);
      // Every other moment is hidden so that only the triggered one stays visible during the
      // photo.
      HideAllMomentsExcept(moment);
      moment.Trigger();

      Services.TakePhotoService.MakePhotoOf(moment, OnTakePhotoFlowClosed);
    }

    void OnTakePhotoFlowClosed(MemorableMoment moment)
    {
      var tamatownMoment = moment as TamaTownMemorableMoment;

      if (tamatownMoment == null)
      {
        UnityEngine.Debug.LogError("Moment should be a tamatown moment!");
        return;
      }

      // A moment that doesn't involve the active tamagotchi stays shown and active after the
      // photo.
      if (tamatownMoment.IsTamagotchiInvolved(ActiveTamagotchi.Instance.TamagotchiID))
      {
        tamatownMoment.Hide();
        tamatownMoment.Deactivate();

        ActiveTamagotchiPosition tamagotchiPosition = LocationID.TamagotchiPositionTamaTown.Get<ActiveTamagotchiPosition>();
        tamagotchiPosition.gameObject.SetActive(true);
      }
    }

    /// <summary>
    /// Returns the first active or reserved match in the current cache order, or null when none
    /// matches.
    /// </summary>
    public TamaTownMemorableMoment GetCurrentMomentForTamagotchi(TamagotchiID tamagotchiID)
    {
      for (int i = 0; i < allTamaTownMomentsCached.Count; i++)
      {
        var moment = allTamaTownMomentsCached[i];

        if(moment.IsActiveOrReserved && moment.IsTamagotchiInvolved(tamagotchiID))
        {
          return moment;
        }
      }

      return null;
    }

    /// <summary>
    /// Returns the first active or reserved moment whose town item sits at the location, or null.
    /// </summary>
    public TamaTownMemorableMoment GetActiveMomentAtTownLocation(TownItemLocationID locationID)
    {
      for (int i = 0; i < allTamaTownMomentsCached.Count; i++)
      {
        var moment = allTamaTownMomentsCached[i];

        if(moment.IsActiveOrReserved && moment.TownItem.TownLocationID == locationID)
        {
          return moment;
        }
      }

      return null;
    }
    #region tweaks
    [TweakableField]
    private List<TamaTownMemorableMoment> ActiveMoments
    {
      get
      {
        List<TamaTownMemorableMoment> retList = new List<TamaTownMemorableMoment>();
        for (int i = 0; i < allTamaTownMomentsCached.Count; i++)
        {
          if (allTamaTownMomentsCached[i].IsActiveOrReserved)
          {
            retList.Add(allTamaTownMomentsCached[i]);
          }
        }

        return retList;
      }
    }

    /// <summary>
    /// Only active or reserved moments are deactivated, and their visibility is left alone.
    /// </summary>
    public void DeactivateAllMoments()
    {
      for (int i = 0; i < allTamaTownMomentsCached.Count; i++)
      {
        if (allTamaTownMomentsCached[i].IsActiveOrReserved)
        {
          allTamaTownMomentsCached[i].Deactivate();
        }
      }
    }

    [TweakAction]
    public void DeactivateAndHideAllMoments()
    {
      DeactivateAllMoments();
      // UpdateMoments repeats the deactivation, then activates and shows a new selection.
      UpdateMoments();

      // The tamagotchi position is turned back on only if that location exists right now.
      if (LocationID.TamagotchiPositionTamaTown.IsLocationAvailable)
      {
        ActiveTamagotchiPosition tamagotchiPosition = LocationID.TamagotchiPositionTamaTown.Get<ActiveTamagotchiPosition>();
        tamagotchiPosition.gameObject.SetActive(true);
      }
    }

    [TweakAction]
    public void ActivateMaxMoments()
    {
      UpdateMoments();

      // Hides the tamagotchi position if the new selection put the active tamagotchi into a
      // moment.
      if (ActiveTamagotchi.Instance.TamagotchiID.IsInMemorableMoment)
      {
        ActiveTamagotchiPosition tamagotchiPosition = LocationID.TamagotchiPositionTamaTown.Get<ActiveTamagotchiPosition>();
        tamagotchiPosition.gameObject.SetActive(false);
      }
    }
    #endregion
  }
}
