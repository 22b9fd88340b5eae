/*
 * Keeps a level's unlockables in the order they were given, alongside the base class's dictionary
 * of their GUIs. Initialize copies the list and populates the GUIs, and HideAll deactivates every
 * one of them. AnimateUnlockingEnumerator then activates them one by one in the copied order, and
 * each scale tween finishes before the reward event fires and the next entry starts.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.Unlocking;
using UnityEngine;

namespace Pelsara.MTF.UI.Leveling
{
    /// <summary>
    /// The unlocks of one level; on a level-up they pop in one after another.
    /// </summary>
    public class LevelRewardGUIs : ItemDictionaryGUI<ILevelUnlockable, LevelRewardGUI>
    {
        /// <summary>
        /// Holds the order the animation follows, since a Dictionary does not promise any order.
        /// </summary>
        private readonly List<ILevelUnlockable> unlockables = new List<ILevelUnlockable>();

        public new Dictionary<ILevelUnlockable, LevelRewardGUI> Items
        {
            get { return base.Items; }
        }

        public void Initialize(List<ILevelUnlockable> unlockables)
        {
            // Copied, so later changes to the caller's list do not alter the animation order.
            this.unlockables.Clear();
            this.unlockables.AddRange(unlockables);
            Populate(unlockables);
        }

        public void HideAll()
        {
            foreach (LevelRewardGUI levelRewardGUI in Items.Values)
            {
                levelRewardGUI.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Each unlock scales in, in level order, and is reported as a level-up reward.
        /// </summary>
        public IEnumerator AnimateUnlockingEnumerator()
        {
            for (int i = 0; i < unlockables.Count; i++)
            {
                LevelRewardGUI levelRewardGUI;
                // An unlockable with no GUI in Items is skipped, with no animation and no reward
                // event.
                if (!Items.TryGetValue(unlockables[i], out levelRewardGUI))
                {
                    continue;
                }

                levelRewardGUI.gameObject.SetActive(true);
                levelRewardGUI.transform.localScale = Vector3.zero;
                yield return levelRewardGUI.transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack).WaitForCompletionEnumerator();

                Events.Game.LevelUp.OnReward.Dispatch(unlockables[i]);
            }
        }
    }
}
