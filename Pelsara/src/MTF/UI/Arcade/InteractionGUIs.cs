using System;
using Pelsara.MTF.Minigames;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Arcade
{
    /// <summary>
    /// The arcade's scrolling list of tiles, one per minigame. Made not interactible, the list stops
    /// scrolling, so the tile a tutorial points at stays in place; the tiles still take clicks.
    /// </summary>
    [RequireComponent(typeof(ScrollRect))]
    public class InteractionGUIs : MonoBehaviour
    {
        [Serializable]
        private class MinigameTile
        {
            public MinigameID minigameID = null;
            public RectTransform tile = null;
        }

        [SerializeField]
        private MinigameTile[] minigameTiles = new MinigameTile[0];

        public void SetInteractible(bool interactible)
        {
            GetComponent<ScrollRect>().enabled = interactible;
        }

        public Transform GetMinigameTransform(MinigameID minigameID)
        {
            for (int i = 0; i < minigameTiles.Length; i++)
            {
                if (minigameTiles[i].minigameID == minigameID)
                {
                    return minigameTiles[i].tile;
                }
            }
            return null;
        }
    }
}
