using Pelsara.MTF.General;
using Pelsara.MTF.Unlocking;
using UnityEngine;

namespace Pelsara.MTF.UI.Leveling.LevelMap
{
    /// <summary>
    /// The level nodes of the map in level order: the node at index i stands for level index i.
    /// Nodes of levels that unlock something carry a gift while locked.
    /// </summary>
    public class LevelNodesController : SingletonBehaviour<LevelNodesController>
    {
        [SerializeField]
        private LevelNode[] levelNodes = new LevelNode[0];
        [SerializeField]
        private GameObject giftPrefab = null;

        private void Start()
        {
            for (int i = 0; i < levelNodes.Length; i++)
            {
                levelNodes[i].SetupNode(i, Unlockables.GetUnlockablesForLevel(i).Count > 0 ? giftPrefab : null);
                levelNodes[i].UpdateNode();
            }
        }

        /// <summary>
        /// Levels past the last node share the last node.
        /// </summary>
        public LevelNode GetLevelNodeOrLast(int levelIndex)
        {
            return levelNodes[Mathf.Clamp(levelIndex, 0, levelNodes.Length - 1)];
        }
    }
}
