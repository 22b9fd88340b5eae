/*
 * Asset holding the StatType items, creatable from the Database editor menu.
 */
using Pelsara.Framework.Enums;
using UnityEngine;


namespace Pelsara.MTF.Gameplay.Statistics
{
  [CreateAssetMenu(menuName = "Database/StatTypes", fileName = "StatTypes")]
  public class StatTypes : Enum<StatType>
  {
  }
}
