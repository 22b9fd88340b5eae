/*
 * Growth phases for the animator, ordered Baby, Toddler, Teen, Adult.
 */
namespace Pelsara.MTF.Animations {
  public enum TamagotchiAnimatorPhaseType {
    Baby,
    Toddler,
    Teen,
    Adult
  }
}
