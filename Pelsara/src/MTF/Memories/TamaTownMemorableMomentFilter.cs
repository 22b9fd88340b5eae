/*
 * Decides whether a town memorable moment fits one of six selection modes, judging by its town
 * item's lock, ownership and placement state, whether its friends are unlocked, and the player's
 * level. PassesFilter is the only public entry point. It returns false for every mode while a
 * development setting disables all moments; otherwise it hands off to one private predicate per
 * mode. The two "within X levels" modes share a helper that accepts only locked items whose unlock
 * level is at most a configured number of levels above the player's level. Each mode ending in
 * FriendRequired passes only while the moment's friends are not yet unlocked.
 */
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.General;
using Pelsara.MTF.Player;
using Pelsara.MTF.Tools;

namespace Pelsara.MTF.Memories
{
  public static class TamaTownMemorableMomentFilter
  {

    /// <summary>
    /// Apart from Placed, which checks CanBeActiveNow instead, each mode without the FriendRequired
    /// suffix needs the moment's friends unlocked.
    /// </summary>
    public enum FilterType
    {
      Placed,
      OwnedNotPlaced,
      AvailableToBuy,
      PlacedOwnedOrAvailableToBuyFriendRequired,
      AvailableWithinXLevels,
      AvailableWithinXLevelsFriendRequired
    }

    public static bool PassesFilter(TamaTownMemorableMoment moment, FilterType filterType)
    {
      if (DevelopmentSettings.DisableAllMemorableMoments)
      {
        return false;
      }

      switch (filterType)
      {
        case FilterType.Placed:
          return PlacedFilter(moment);
        case FilterType.OwnedNotPlaced:
          return OwnedNotPlacedFilter(moment);
        case FilterType.AvailableToBuy:
          return AvailableToBuyFilter(moment);
        case FilterType.PlacedOwnedOrAvailableToBuyFriendRequired:
          return PlacedOwnedOrAvailableToBuyFriendRequiredFilter(moment);
        case FilterType.AvailableWithinXLevels:
          return AvailableWithinXLevelsFilter(moment);
        case FilterType.AvailableWithinXLevelsFriendRequired:
          return AvailableWithinXLevelsFriendRequiredFilter(moment);
        default:
          // A new enum value without a case here logs an error and fails every moment.
          UnityEngine.Debug.LogError("Unhandled switch case for FilterType: " + filterType.ToString());
          return false;
      }
    }

    private static bool PlacedFilter(TamaTownMemorableMoment moment)
    {
      //Has to be placed
      if (!PlayerData.TownItemPlacement.HasPlacedItem(moment.TownItem))
      {
        return false;
      }

      //If the moment needs friends, the friends should be completed
      if (moment.HasFriends)
      {
        // Only moments with friends get this check, so a placed moment without friends always
        // passes.
        if (!moment.CanBeActiveNow)
        {
          return false;
        }
      }

      return true;
    }

    private static bool OwnedNotPlacedFilter(TamaTownMemorableMoment moment)
    {
      if (!moment.TownItem.IsOwned)
      {
        return false;
      }

      if (PlayerData.TownItemPlacement.HasPlacedItem(moment.TownItem))
      {
        return false;
      }

      if (!moment.AreFriendsUnlocked())
      {
        return false;
      }

      return true;
    }

    private static bool AvailableToBuyFilter(TamaTownMemorableMoment moment)
    {
      if (moment.TownItem.IsLocked) //Is unlocked
      {
        return false;
      }

      if (moment.TownItem.IsOwned) //Can't be owned
      {
        return false;
      }

      if (!moment.AreFriendsUnlocked()) //Needs friends unlocked to show
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Any unlocked item passes, whether it is placed, owned or still for sale, because ownership
    /// and placement are not checked here.
    /// </summary>
    private static bool PlacedOwnedOrAvailableToBuyFriendRequiredFilter(TamaTownMemorableMoment moment)
    {
      if (moment.TownItem.IsLocked) //Is unlocked
      {
        return false;
      }

      if (moment.AreFriendsUnlocked()) //Need to have friends not unlocked
      {
        return false;
      }

      return true;
    }

    private static bool AvailableWithinXLevelsFilter(TamaTownMemorableMoment moment)
    {
      if (!AvailableWithinXLevels(moment))
      {
        return false;
      }

      if (!moment.AreFriendsUnlocked()) // Needs to have all friends unlocked
      {
        return false;
      }

      return true;
    }

    private static bool AvailableWithinXLevelsFriendRequiredFilter(TamaTownMemorableMoment moment)
    {
      if (!AvailableWithinXLevels(moment))
      {
        return false;
      }

      if (moment.AreFriendsUnlocked()) // Friends may not be unlocked
      {
        return false;
      }

      return true;
    }

    private static bool AvailableWithinXLevels(TamaTownMemorableMoment moment)
    {
      if (!moment.TownItem.IsLocked) //Has to be locked
      {
        return false;
      }

      PlayerData playerData = Singleton<PlayerData>.Instance;

      int playerLevel = playerData.LevelIndex;
      int itemUnlockLevel = moment.TownItem.UnlocksAtLevel;
      // Player level and unlock level are compared directly, and an equal level still passes.
      if (playerLevel > itemUnlockLevel) //Level should not have passed unlock level of moment
      {
        return false;
      }

      // With player level 5 and a sheet value of 3, unlock levels 5 through 8 pass, level 4 fails
      // the check above, and level 9 fails here.
      if (playerLevel + Sheets.GeneralSheet.Tamatown.ItemThoughtAvailableWithinXLevels < itemUnlockLevel) //Unlock level has to be within X levels
      {
        return false;
      }


      return true;
    }
  }
}
