using Pelsara.Pooling;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.Minigames.PianoTiles
{
    /// <summary>
    /// One tile of a row. The row's note tile is to be tapped in turn; tapping any other tile of a
    /// note row loses the game. Bonus tiles pay the row's coins, empty rows come cleared.
    /// </summary>
    public class PianoTilesTile : MonoBehaviour, IPointerDownHandler, IOnDespawn
    {
        private enum TileVisual { Empty, Note, Cleared, Failed, Bonus }

        /// <summary>
        /// One object per TileVisual, of which only the current one is active.
        /// </summary>
        [SerializeField] private GameObject[] visuals;
        [SerializeField] private GameObject coinVisual;

        private PianoTilesTileRow tileRow;
        private bool bonusTile;
        private bool autoClear;
        private bool isCleared;

        public PianoTilesTileRow TileRow { get { return tileRow; } }
        public bool IsCleared { get { return isCleared; } }
        public bool IsNoteTile { get { return tileRow.NoteIndex >= 0 && tileRow.Tiles[tileRow.NoteIndex] == this; } }
        public int Column { get { return System.Array.IndexOf(tileRow.Tiles, this); } }

        public void Initialize(PianoTilesTileRow tileRow, bool bonusTile, bool autoClear)
        {
            this.tileRow = tileRow;
            this.bonusTile = bonusTile;
            this.autoClear = autoClear;
        }

        public bool IsUnclearedNoteBlock()
        {
            return !isCleared && !bonusTile && IsNoteTile;
        }

        public bool IsBonusTile()
        {
            return bonusTile && !isCleared;
        }

        /// <summary>
        /// Back to the tile's look when spawned: a missed or wrongly tapped tile can be played again.
        /// </summary>
        public void ResetTile()
        {
            isCleared = autoClear;
            ShowVisual(bonusTile ? TileVisual.Bonus : IsNoteTile ? TileVisual.Note : TileVisual.Empty);
            if (coinVisual != null)
                coinVisual.SetActive(tileRow.NumberOfCoins > 0 && (bonusTile || IsNoteTile));
        }

        public void ShowAsFailed()
        {
            ShowVisual(TileVisual.Failed);
        }

        public void Clear()
        {
            isCleared = true;
            ShowVisual(TileVisual.Cleared);
            if (coinVisual != null)
                coinVisual.SetActive(false);
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            Tap();
        }

        /// <summary>
        /// A tap counts only once play has started or waits for this tap, and only after the row
        /// below has been cleared; a wrong tile then ends the run.
        /// </summary>
        public void Tap()
        {
            PianoTilesManager manager = PianoTilesManager.Instance;
            MinigameState state = manager.MinigameState;
            if (isCleared || state == MinigameState.Ended || state == MinigameState.Paused)
                return;
            if (tileRow.PreviousRow != null && !tileRow.PreviousRow.IsCleared)
                return;

            if (!bonusTile && !IsNoteTile)
            {
                if (state == MinigameState.Playing)
                {
                    ShowAsFailed();
                    manager.EndPlay(false, this);
                }
                return;
            }

            manager.StartGameIfPossible();
            if (bonusTile)
                tileRow.ClearAll();
            else
                Clear();

            manager.AddScore(1);
            if (tileRow.NumberOfCoins > 0)
                manager.AddCoins(tileRow.NumberOfCoins);
            manager.ReportTileCleared(this);
            manager.DrumMachine.Tick();
            switch (Column)
            {
                case 0: manager.DispatchOnTapColumn1(1); break;
                case 1: manager.DispatchOnTapColumn2(1); break;
                case 2: manager.DispatchOnTapColumn3(1); break;
                case 3: manager.DispatchOnTapColumn4(1); break;
            }
        }

        private void ShowVisual(TileVisual visual)
        {
            for (int i = 0; i < visuals.Length; i++)
            {
                if (visuals[i] != null)
                    visuals[i].SetActive(i == (int)visual);
            }
        }

        void IOnDespawn.OnDespawn()
        {
            tileRow = null;
            isCleared = false;
        }
    }
}
