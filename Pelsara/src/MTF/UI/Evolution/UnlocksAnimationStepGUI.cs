/*
 * Drives the evolution sequence step that presents unlocked rewards, reading the reward list from
 * the EvolutionWindow singleton. The step is displayed only when that list exists and has entries.
 * It then plays each reward's unlock display in list order, one after another, without waiting for
 * a tap. ResetToDefault removes the reward sub-prefab afterwards.
 */
using UnityEngine;
using System.Collections;
using Pelsara.MTF.General;
using Pelsara.MTF.Unlocking;
using Pelsara.MTF.UI.Generic;

namespace Pelsara.MTF.UI.Evolution
{
    public class UnlocksAnimationStepGUI : EvolutionAnimationStepGUIBase
    {
        [SerializeField]
        private GenericRewardGUISubPrefab rewardGuiSubPrefab;

        #region EvolutionStepGUIBase Overrides
        public override bool ShouldBeDisplayed
        {
            get
            {
                // The null check comes first so Count is never read on a null list.
                if (SingletonBehaviour<EvolutionWindow>.Instance.Rewards == null)
                {
                    return false;
                }
                else
                {
                    return SingletonBehaviour<EvolutionWindow>.Instance.Rewards.Count > 0;
                }
            }
        }
        #endregion

        #region AnimationStepGUI Overrides
        protected override bool ShouldWaitForTap
        {
            get { return false; }
        }
        #endregion

        #region EvolutionAnimationStepGUIBase Overrides
        protected override IEnumerator ShowAnimatedEnumerator()
        {
            for (int i = 0; i < SingletonBehaviour<EvolutionWindow>.Instance.Rewards.Count; i++)
            {
                IUnlockable instanceReward = SingletonBehaviour<EvolutionWindow>.Instance.Rewards[i];
                // Yielding the nested enumerator makes each reward's display finish before the
                // next one starts.
                yield return rewardGuiSubPrefab.Instance.ShowUnlockedEnumerator(instanceReward.GUITexture, instanceReward.DisplayName);
            }
        }

        protected override void ResetToDefault()
        {
            rewardGuiSubPrefab.Remove();
        }
        #endregion
    }
}
