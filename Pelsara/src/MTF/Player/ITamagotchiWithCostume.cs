/*
 * Pairs a character ID with the costume item it wears.
 */
using Pelsara.Framework.Sheets;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Items.Costumes;

namespace Pelsara.MTF.Player {
  public interface ITamagotchiWithCostume {
    TamagotchiID TamagotchiID { get; }
    CostumeItem CostumeItem { get; }
  }
}
