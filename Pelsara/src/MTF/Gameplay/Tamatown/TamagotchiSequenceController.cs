/*
 * Hands one tamagotchi GameObject to the sequence's TamagotchiInSequence binder so that the
 * binder's timeline tracks drive that object. A check on the number of binders runs first and can
 * cancel the setup.
 */
using Pelsara.MTF.Timelines;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Tamatown
{
  public class TamagotchiSequenceController : SequenceController<GameObject>
  {
    public override void Setup(GameObject tamaGO)
    {
      if (!VerifyTamagotchiCount())
        return;

      this.GetBindersByType<TamagotchiInSequence>()[0].Setup(tamaGO);
    }

    /// <summary>
    /// An empty binder list logs an error and stops Setup. Two or more binders only log a warning,
    /// and Setup then binds the first one.
    /// </summary>
    private bool VerifyTamagotchiCount()
    {
      if (Binders.Count == 0)
      {
        Debug.LogErrorFormat(gameObject,
          "'{0}' is missing a '{1}' component, skipping timeline",
          nameof(TamagotchiSequenceController),
          nameof(TamagotchiInSequence));

        return false;
      }

      if (Binders.Count > 1)
      {
        Debug.LogWarningFormat(gameObject,
          "'{0}' has more than one '{1}' components, only one is used",
          nameof(TamagotchiSequenceController),
          nameof(TamagotchiInSequence));
      }

      return true;
    }
  }
}
