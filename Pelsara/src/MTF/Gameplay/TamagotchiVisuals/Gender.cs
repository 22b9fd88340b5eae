/*
 * Gender of a character's visuals; Male is the zero default.
 */
namespace Pelsara.MTF.Gameplay.TamagotchiVisuals {
  public enum Gender {
    Male,
    Female
  }
}
