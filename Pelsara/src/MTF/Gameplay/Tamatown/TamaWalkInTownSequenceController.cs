namespace Pelsara.MTF.Gameplay.Tamatown
{
  /// <summary>
  /// The timeline of one town pet: a looping idle scene or a walk through town that plays once.
  /// Setup binds the pet instance shown by its TamatownTamagotchiVisual.
  /// </summary>
  public class TamaWalkInTownSequenceController : TamagotchiSequenceController
  {
  }
}
