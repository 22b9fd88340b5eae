/*
 * Represents one node on the level map: it shows the level number, colors its button mesh by
 * state, keeps a current-level particle object while in the Current state, and opens
 * LevelNodePopupWindow when clicked. SetupNode must supply the index and gift prefab first,
 * because the state lookup and the popup both use levelIndex. UpdateNode either derives the state
 * from LevelNodeStateUtility or takes a forced state, as LevelMapWindow's level-up sequence does.
 */
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.Leveling.LevelMap
{
    using System;

    public class LevelNode : MonoBehaviour
    {
        [SerializeField]
        private GameObject particleCurrentLevelPrefab;

        [SerializeField]
        private Color unlockedStateColor;

        [SerializeField]
        private Color currentStateColor;

        [SerializeField]
        private Color lockedStateColor;

        [SerializeField]
        private TextMesh textMesh;

        [SerializeField]
        private GameObject buttonMesh;

        [SerializeField]
        private PointerClickHandler pointerClickHandler;

        [SerializeField]
        private ParticleSystemController levelUpParticleSystemController;

        [SerializeField]
        private Transform giftTransform;

        private LevelNodeState currentState;
        private GameObject particleCurrentLevel;
        private GameObject giftPrefab;

        private int levelIndex;

        private void Start()
        {
           pointerClickHandler.OnClickEvent += ShowLevelNodePopup;
        }

        private void OnDestroy()
        {
            pointerClickHandler.OnClickEvent -= ShowLevelNodePopup;
        }

        /// <summary>
        /// Passes this node's index; the popup itself ignores index 0.
        /// </summary>
        private void ShowLevelNodePopup(object sender)
        {
            General.SingletonBehaviour<Activities.LevelNodePopupWindow>.Instance
                .Show(levelIndex);
        }

        /// <summary>
        /// Skips the state lookup so a caller can show a state player data does not yet reflect.
        /// </summary>
        public void UpdateNode(LevelNodeState forceState)
        {
            currentState = forceState;
            UpdateNodeState();
        }

        public void UpdateNode()
        {
            currentState = LevelNodeStateUtility.GetLevelNodeStateForLevel(levelIndex);
            UpdateNodeState();
        }

        private void UpdateNodeState()
        {
            Color nodeColor;

            switch (currentState)
            {
                case LevelNodeState.Unlocked:
                    giftTransform.gameObject.SetActive(false);
                    nodeColor = unlockedStateColor;
                    DestroyCurrentLevelParticles();
                    break;
                case LevelNodeState.Current:
                    giftTransform.gameObject.SetActive(false);
                    nodeColor = currentStateColor;
                    // A particle instance is created only when none exists yet, so repeated
                    // Current updates keep a single one.
                    CreateCurrentLevelParticles();
                    break;
                // Each Locked update adds a new gift instance under giftTransform when a gift
                // prefab was given; the other states only deactivate giftTransform.
                case LevelNodeState.Locked:
                    if (giftPrefab != null)
                    {
                        var giftInstance = Instantiate(giftPrefab, giftTransform);
                        giftInstance.transform.ResetLocal();
                    }
                    nodeColor = lockedStateColor;
                    DestroyCurrentLevelParticles();
                    break;
                default:
                    // Any state outside the three handled values throws.
                    throw new ArgumentOutOfRangeException();
            }

            // Using .material gives this renderer its own material copy, so coloring one node
            // leaves the others unchanged.
            buttonMesh.GetComponent<Renderer>()
                .material.SetColor("_Color", nodeColor);
        }

        private void CreateCurrentLevelParticles()
        {
            if (particleCurrentLevel != null)
            {
                return;
            }

            // The instance is parented to this node and placed at its position, so it goes away
            // with the node.
            particleCurrentLevel = Instantiate(particleCurrentLevelPrefab);
            particleCurrentLevel.transform.parent = transform;
            particleCurrentLevel.transform.position = transform.position;
        }

        private void DestroyCurrentLevelParticles()
        {
            if (particleCurrentLevel != null)
            {
                Destroy(particleCurrentLevel);
                particleCurrentLevel = null;
            }
        }

        public void SetupNode(int index, GameObject giftPrefab)
        {
            levelIndex = index;
            this.giftPrefab = giftPrefab;

            // The label is one-based: index 0 shows "1".
            textMesh.text = (index + 1).ToString();
        }

        public void PlayLevelUpEffect()
        {
            // The effect is spawned under the node's parent rather than the node itself and
            // destroyed after its controller's Duration.
            GameObject particleSystemObject = Instantiate(levelUpParticleSystemController.gameObject, transform.parent, false);
            float duration = particleSystemObject.GetComponent<ParticleSystemController>().Duration;
            Destroy(particleSystemObject, duration);
        }
    }
}
