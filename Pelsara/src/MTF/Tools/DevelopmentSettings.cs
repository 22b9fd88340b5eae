/*
 * Holds twenty-two development switches, each a DevelopmentSetting created with a default and read
 * as a bool through its implicit conversion. Values changed at runtime are kept only in memory.
 * Before the first scene loads, Initialize reads two of the switches: it logs an error when
 * memorable moments are disabled and wipes PlayerPrefs when tutorials are forced to show.
 */
using UnityEngine;

namespace Pelsara.MTF.Tools
{
  public static class DevelopmentSettings
  {
    /// <summary>
    /// Four switches start as true: LoadDefaultScenesOnPlay, LogAnalyticsEvents,
    /// SimulateAdsInEditor and DrawWindowHistory. The other switches start as false.
    /// </summary>
    public static readonly DevelopmentSetting LoadDefaultScenesOnPlay = new DevelopmentSetting(true);
    public static readonly DevelopmentSetting LogInitializationEvents = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting LogLoadingEvents = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting LogReasonWhenGameStateBusy = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting LogWindowManagerEvents = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting LogAnalyticsEvents = new DevelopmentSetting(true);
    public static readonly DevelopmentSetting UnlockAllItems = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting AlwaysAllowAnyActivity = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting DisableAllMemorableMoments = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting PauseOnButtonClick = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting SimulateAdsInEditor = new DevelopmentSetting(true);
    public static readonly DevelopmentSetting SkipTutorials = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting AlwaysShowTutorials = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting EnableRaygunInEditor = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting DrawWindowHistory = new DevelopmentSetting(true);
    public static readonly DevelopmentSetting UseCloudSaveInEditor = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting AlwaysProposeCloudSaveFile = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting ForceShowStarterPack = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting ForceShowReleaseNotes = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting UseAssetBundlesInEditor = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting SimulateActiveSubscription = new DevelopmentSetting(false);
    public static readonly DevelopmentSetting GainNoXp = new DevelopmentSetting(false);


    /// <summary>
    /// Runs before the first scene loads. With the defaults shown, both checks below are false.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Initialize()
    {
      if (DisableAllMemorableMoments)
        Debug.LogError("Memorable moments are disabled in the development settings.");

      // DeleteAll removes every PlayerPrefs key, not only the ones about tutorials.
      if (AlwaysShowTutorials)
        PlayerPrefs.DeleteAll();
    }
  }
}
