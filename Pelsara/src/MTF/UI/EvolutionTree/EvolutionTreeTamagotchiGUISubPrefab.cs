/*
 * Wraps an EvolutionTreeTamagotchiGUI instance so it can serve as a dictionary item keyed by
 * TamagotchiID, and forwards Initialize to it. In the editor, outside play mode, it previews the
 * tile in the locked or unlocked look chosen by testInEditorLocked. Its unlock animation adds
 * separate offsets for the tile fade and for a particle burst.
 */
using UnityEngine;
using System.Collections;
using Pelsara.MTF.Gameplay;
using Pelsara.Framework.SubPrefab;
using Pelsara.MTF.UI.Generic;
using Pelsara.Framework.Routines;
using Pelsara.MTF.Tools;
using DG.Tweening;
using Pelsara.MTF.Effects;

namespace Pelsara.MTF.UI.EvolutionTree
{
    public class EvolutionTreeTamagotchiGUISubPrefab : SubPrefab<EvolutionTreeTamagotchiGUI>, IItemGUI<TamagotchiID>
    {
        [SerializeField]
        private bool testInEditorLocked;
        [SerializeField]
        private ParticleSpawner particleSpawner;
        [SerializeField]
        private float fadeInDelay;
        [SerializeField]
        private float particleSpawnDelay;

        public void Initialize(TamagotchiID targetItem)
        {
            Instance.Initialize(targetItem);
        }

        protected override void OnInstantiate()
        {
            UpdateInstanceValues();
        }

        protected override void OnValidate()
        {
            base.OnValidate();

            // Validation stops here when objects can't be changed, and below when no instance
            // exists yet.
            if (!ValidationUtility.CanChangeObjects)
            {
                return;
            }

            if (Instance == null)
            {
                return;
            }

            UpdateInstanceValues();
        }

        private void UpdateInstanceValues()
        {
            if (!Application.isPlaying)
            {
                Instance.SetLockedState(testInEditorLocked);
            }
        }

        public void ShowUnlockingAnimation(float delay)
        {
            // Both timings start from the same delay: with delay 0.5, fadeInDelay 0.2 and
            // particleSpawnDelay 1, the fade starts at 0.7 s and the particles at 1.5 s.
            Instance.ShowUnlockingAnimation(delay + fadeInDelay);
            Routine.Start(ShowUnlockingEnumerator(delay + particleSpawnDelay));
        }

        private IEnumerator ShowUnlockingEnumerator(float delay)
        {
            yield return new WaitForSeconds(delay);
            particleSpawner.Play();
        }
    }
}
