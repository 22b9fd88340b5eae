using System;
using DG.Tweening;
using UnityEngine;

namespace Pelsara.MTF.Minigames.PianoTiles
{
    /// <summary>
    /// A row of tiles scrolling down. A note row whose note passes the bottom uncleared ends the
    /// run; a row out of view is despawned and replaced by the manager.
    /// </summary>
    public class PianoTilesTileRow
    {
        private PianoTilesTile[] tiles;
        private float verticalPosition;
        private int numberOfCoins;
        private int noteIndex;
        private Action onEnterScreenCallback;
        private bool hasEnteredScreen;

        public PianoTilesTile[] Tiles { get { return tiles; } }
        public float VerticalPosition { get { return verticalPosition; } }
        public int NumberOfCoins { get { return numberOfCoins; } }
        /// <summary>
        /// Column of the note to tap; -1 for bonus and empty rows.
        /// </summary>
        public int NoteIndex { get { return noteIndex; } }
        public PianoTilesTileRow PreviousRow { get; set; }
        public PianoTilesTile NoteTile { get { return noteIndex >= 0 ? tiles[noteIndex] : null; } }
        /// <summary>
        /// A row is cleared once its note is tapped; rows without a note never hold up the next one.
        /// </summary>
        public bool IsCleared { get { return NoteTile == null || NoteTile.IsCleared; } }

        public void Initialize(PianoTilesTile[] tiles, float yPos, int numberOfCoins, int noteIndex, Action onEnterScreenCallback, PianoTilesTileRow previousRow)
        {
            this.tiles = tiles;
            this.verticalPosition = yPos;
            this.numberOfCoins = numberOfCoins;
            this.noteIndex = noteIndex;
            this.onEnterScreenCallback = onEnterScreenCallback;
            PreviousRow = previousRow;
            hasEnteredScreen = false;

            for (int i = 0; i < tiles.Length; i++)
            {
                if (tiles[i] != null)
                    tiles[i].ResetTile();
            }
        }

        public void ClearAll()
        {
            for (int i = 0; i < tiles.Length; i++)
            {
                if (tiles[i] != null)
                    tiles[i].Clear();
            }
        }

        public void ResetNoteTile()
        {
            if (NoteTile != null)
                NoteTile.ResetTile();
        }

        /// <summary>
        /// Scrolls the row down by the manager's speed, then checks it against the screen.
        /// </summary>
        public void UpdateVerticalPosition()
        {
            PianoTilesManager manager = PianoTilesManager.Instance;
            if (manager.MinigameState != MinigameState.Playing)
                return;

            SetVerticalPosition(verticalPosition - manager.MoveSpeed * Time.deltaTime, false);

            if (!hasEnteredScreen && manager.IsTileOnScreen(verticalPosition))
            {
                hasEnteredScreen = true;
                if (onEnterScreenCallback != null)
                    onEnterScreenCallback();
            }

            PianoTilesTile noteTile = NoteTile;
            if (noteTile != null && noteTile.IsUnclearedNoteBlock() && manager.IsOutOfLowerBounds(verticalPosition))
            {
                noteTile.ShowAsFailed();
                manager.EndPlay(true, noteTile);
                return;
            }

            if (manager.IsTileOutOfLowerBounds(verticalPosition))
                manager.DespawnTileRow(this);
        }

        public void GoUpOneTile()
        {
            GoToPositionRelative(PianoTilesManager.Instance.TileSize.y);
        }

        public void GoToPositionRelative(float distance)
        {
            SetVerticalPosition(verticalPosition + distance, true);
        }

        private void SetVerticalPosition(float position, bool animate)
        {
            verticalPosition = position;
            for (int i = 0; i < tiles.Length; i++)
            {
                if (tiles[i] == null)
                    continue;
                if (animate)
                {
                    tiles[i].transform.DOMoveY(position, 0.5f).SetEase(Ease.OutQuad);
                }
                else
                {
                    Vector3 tilePosition = tiles[i].transform.position;
                    tilePosition.y = position;
                    tiles[i].transform.position = tilePosition;
                }
            }
        }
    }
}
