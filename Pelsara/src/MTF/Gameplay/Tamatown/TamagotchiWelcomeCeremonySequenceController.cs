using System.Collections.Generic;
using System.Linq;
using Pelsara.MTF.Timelines;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Tamatown
{
  public class TamagotchiWelcomeCeremonySequenceController : SequenceController<TamagotchiWelcomeCeremonySequenceController.SetupData>
  {
    public override void Setup(SetupData setupData)
    {
      // Binder 0 is kept for the main pet, so it needs one binder per newcomer plus one. For
      // example, 3 newcomers need 4 binders.
      if (Binders.Count < 1 + setupData.WelcomeTamagotchiGOs.Count)
      {
        Debug.LogErrorFormat(gameObject,
          "Not enough '{0}' components ({1}) for moment ({2})",
          nameof(TamagotchiInSequence),
          Binders.Count,
          1 + setupData.WelcomeTamagotchiGOs.Count);
        return;
      }

      var tamagotchiInSequences = this.GetBindersByType<TamagotchiInSequence>();
      for (int i = 0; i < setupData.WelcomeTamagotchiGOs.Count; i++)
      {
        // Newcomer i goes to binder i + 1, leaving binder 0 untouched here.
        tamagotchiInSequences[i + 1].Setup(setupData.WelcomeTamagotchiGOs[i]);
      }
    }

    /// <summary>
    /// Contains the data for the method for setting up the <see cref="TamagotchiWelcomeCeremony"/> 
    /// It holds the <see cref="GameObject"/> for each <see cref="Tamagotchi"/> which ought to be spawned (for newly added Tamagotchi's).
    /// We need to keep them in a list, otherwise we would run into a null exception when the ceremony is finished
    /// </summary>
    public class SetupData
    {
      private List<GameObject> welcomeTamagotchiGOs;

      public SetupData(List<GameObject> welcomeTamagotchiGOs)
      {
        this.welcomeTamagotchiGOs = welcomeTamagotchiGOs;
      }

      public List<GameObject> WelcomeTamagotchiGOs
      {
        get { return welcomeTamagotchiGOs; }
      }
    }
  }
}
