using System.Collections;
using System.Collections.Generic;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.Unlocking;
using UnityEngine;

namespace Pelsara.MTF.UI.Evolution
{
    /// <summary>
    /// Evolves the active pet into the form with the most food points: plays the cut-scene, evolves,
    /// then runs its steps in order (each one skipped when it should not be displayed) and hands
    /// back to the window routing. Rewards are the outfits the evolution unlocked.
    /// </summary>
    public class EvolutionWindow : SingletonWindow<EvolutionWindow>, IOnWindowShow
    {
        [SerializeField]
        private EvolutionSequenceController evolutionSequencePrefab = null;
        [SerializeField]
        private EvolutionAnimationStepGUIBase[] steps = new EvolutionAnimationStepGUIBase[0];

        private TamagotchiID nextTamagotchi;
        private readonly List<IUnlockable> rewards = new List<IUnlockable>();

        public TamagotchiID NextTamagotchi
        {
            get { return nextTamagotchi; }
        }

        public IList<IUnlockable> Rewards
        {
            get { return rewards; }
        }

        void IOnWindowShow.OnWindowShow()
        {
            // Chosen on show, so the tutorial on this window already sees the coming form.
            nextTamagotchi = ActiveTamagotchi.Instance.Evolution.GetTamagotchiWithMostPoints();
            rewards.Clear();

            for (int i = 0; i < steps.Length; i++)
            {
                steps[i].gameObject.SetActive(false);
            }

            Routine.Start(EvolveEnumerator());
        }

        private IEnumerator EvolveEnumerator()
        {
            GameState.InSequence.Activate(this);

            if (evolutionSequencePrefab != null)
            {
                EvolutionSequenceController sequence = Instantiate(evolutionSequencePrefab);
                sequence.Setup(Instantiate(CostumeItem.None.GetPrefab(nextTamagotchi)));
                yield return sequence.PlayEnumerator();
                Destroy(sequence.gameObject);
            }

            List<CostumeItem> lockedCostumes = new List<CostumeItem>();
            for (int i = 0; i < CostumeItem.Values.Count; i++)
            {
                if (CostumeItem.Values[i].IsLocked)
                {
                    lockedCostumes.Add(CostumeItem.Values[i]);
                }
            }

            ActiveTamagotchi.Instance.Evolution.EvolveTo(nextTamagotchi);

            for (int i = 0; i < lockedCostumes.Count; i++)
            {
                if (!lockedCostumes[i].IsLocked && !lockedCostumes[i].IsDisabled)
                {
                    rewards.Add(lockedCostumes[i]);
                }
            }

            for (int i = 0; i < steps.Length; i++)
            {
                if (steps[i].ShouldBeDisplayed)
                {
                    yield return steps[i].ShowEnumerator();
                }
            }

            GameState.InSequence.Deactivate(this);

            // A step may have led the player to another window already; routing only takes over
            // from a window still on screen.
            if (Window.State == WindowState.Shown)
            {
                Window.Close();
                InterruptingWindowScheduler.StartRouting();
            }
        }
    }
}
