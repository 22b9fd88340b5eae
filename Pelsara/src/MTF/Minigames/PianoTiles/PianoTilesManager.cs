/*
 * Runs the piano-tiles minigame over a list of tile rows kept in order from bottom to top. New
 * rows go above the highest row, and cleared rows are despawned, which can trigger a replacement.
 * Speed tweens from zero to a minimum and then linearly to a maximum, and LateUpdate moves the
 * rows only while Playing. Row clears count toward bonus runs and fade in drum layers through the
 * PianoTilesDrumMachine on the same object. After EndPlay, ResumeGame resets the tiles and moves
 * the rows so the next tile to tap is at position 0, and StartGameIfPossible then ramps the speed
 * back up.
 */
using DG.Tweening;
using static Pelsara.MTF.Events;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.General;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Sheets;
using Pelsara.Pooling;
using System.Collections.Generic;
using UnityEngine;
using Event = Pelsara.MTF.Events.Event;

namespace Pelsara.MTF.Minigames.PianoTiles
{
    using Camera = UnityEngine.Camera;
    [RequireComponent(typeof(PianoTilesDrumMachine))]
    public class PianoTilesManager : MinigameManager<PianoTilesManager>
    {
        /// <summary>
        /// Because DespawnTileRow checks these with else-if, hi-hat starts on the 50th cleared row
        /// and percussion on a later call once 100 rows are cleared.
        /// </summary>
        private const int HI_HAT_ROW_CLEARS = 50;
        private const int PERCUSSION_ROW_CLEARS = 100;
        private const int EMPTY_ROWS_POST_BONUS = 2;
        /// <summary>
        /// Start's spawn loop begins at this value, so the empty start rows count toward the
        /// initial total.
        /// </summary>
        private const int EMPTY_START_TILES = 1;
        private const int TILES_SPAWNED_AHEAD = 2;

        [SerializeField] private float scaleFactor = 4f;
        [SerializeField] private Camera gameCamera;
        [SerializeField] private PianoTilesTile tilePrefab;
        [SerializeField] private Point gridSize;
        [SerializeField] private float heightSpace;
        [SerializeField] private Transform[] backgroundLines;
        private const float TILE_SIZE_X = 0.2812995f;
        private const float TILE_SIZE_Y = 0.5f;

        List<PianoTilesTileRow> tileRows = new List<PianoTilesTileRow>();

        float moveSpeed;
        Tween startupTween;
        Tween moveSpeedTween;
        PianoTilesTile gameEndingTile;

        /// <summary>
        /// Counts rows that could carry a coin since the last coin appeared, and is reset to 0 when
        /// one does.
        /// </summary>
        int currentCoinCooldown = 0;

        int rowsCleared = 0;
        /// <summary>
        /// Counts cleared note rows. Once it exceeds BonusTilesInterval, the next spawn is a bonus
        /// run and the count resets.
        /// </summary>
        int rowsClearedForBonus = 0;

        [SerializeField]
        private int minBonusTileAmount = 2;
        /// <summary>
        /// Random.Range with ints excludes the upper bound, so with the defaults a bonus row
        /// carries 2 or 3 coins.
        /// </summary>
        [SerializeField]
        private int maxBonusTileAmount = 4;

        private PianoTilesDrumMachine drumMachine;
        bool hiHatPlaying;
        bool percussionPlaying;
        int tilesClearedCount;
        public override MinigameID MinigameID { get => Minigames.MinigameID.PianoTiles; }
        protected override TutorialID TutorialID { get => TutorialID.BandPractice; }
        protected override VirtualTransactionEvent.VirtualTransactionType VirtualTransactionType
        {
            get
            {
                return VirtualTransactionEvent.VirtualTransactionType.band_practice;
            }
        }

        protected override int CurrentLevel
        {
            get
            {
                return tilesClearedCount;
            }
        }

        protected override int CoinPerScore
        {
            get
            {
                return MinigameSettingsSheet.PlanetHop.CoinPerScore;
            }
        }

        // Properties
        public Camera GameCamera { get { return gameCamera; } }
        public PianoTilesTile TilePrefab { get { return tilePrefab; } }
        public float ScaleFactor { get { return scaleFactor; } }
        /// <summary>
        /// The vertical size includes heightSpace, so rows are spaced one tile height plus that gap
        /// apart.
        /// </summary>
        public Vector2 TileSize { get { return new Vector2(TILE_SIZE_X, TILE_SIZE_Y + heightSpace); } }
        public Vector2 HalfTile { get { return TileSize * 0.5f; } }

        /// <summary>
        /// Twice a tile in each axis. The grid's left edge is at -ScreenCenter.x and its bottom
        /// edge at -ScreenCenter.y.
        /// </summary>
        Vector2 ScreenCenter { get { return new Vector2(TileSize.x * 2, TileSize.y * 2); } }

        float mimimumMoveSpeed { get { return MinigameSettingsSheet.PianoTiles.MinimumSpeed; } }
        float maximumMoveSpeed { get { return MinigameSettingsSheet.PianoTiles.MaximumSpeed; } }
        public float MoveSpeedFactor { get { return mimimumMoveSpeed / maximumMoveSpeed; } }
        public float MoveSpeed { get { return moveSpeed; } }

        int coinCooldown { get { return MinigameSettingsSheet.PianoTiles.CoinCooldown; } }
        public int RowsCleared { get { return rowsCleared; } }

        protected Event onGameEndedAndWaitingToContinueEvent = new Event();
        public event System.Action OnGameEndedAndWaitingToContinueEvent
        {
            add
            {
                onGameEndedAndWaitingToContinueEvent += value;
            }

            remove
            {
                onGameEndedAndWaitingToContinueEvent -= value;
            }
        }

        public PianoTilesDrumMachine DrumMachine { get { return drumMachine; } }

        protected override void Awake()
        {
            base.Awake();

            drumMachine = GetComponent<PianoTilesDrumMachine>();

            SetupBackground();
        }

        protected override void Start()
        {
            base.Start();

            SpawnStartTiles();

            // Example: with gridSize.y 4, one empty row is followed by rows for i = 1 to 5, giving
            // 6 rows in total.
            int totalRowCount = gridSize.y + TILES_SPAWNED_AHEAD;
            for (int i = EMPTY_START_TILES; i < totalRowCount; i++)
            {
                SpawnTileRow(true);
            }
        }

        void SetupBackground()
        {
            for (int i = 0; i < backgroundLines.Length; i++)
            {
                // Places one line per column boundary, starting at the grid's left edge and
                // stepping one tile width each time.
                backgroundLines[i].position = new Vector3(-ScreenCenter.x + i * TileSize.x, 0, 0);
            }
        }

        protected override void StartGame()
        {
            base.StartGame();

            float waitTime = 1f;
            // Speed rises from 0 to the minimum over one second with InSine. After that second, a
            // linear tween takes it to the maximum over TimeTillMaximumSpeed. Both tweens are kept
            // so OnPause can pause them.
            startupTween = DOTween.To(() => 0, x => moveSpeed = x, mimimumMoveSpeed, waitTime).SetEase(Ease.InSine);
            StartWaitForSecondsRoutine(waitTime, () =>
            {
                moveSpeedTween = DOTween.To(() => mimimumMoveSpeed, x => moveSpeed = x,
                maximumMoveSpeed, MinigameSettingsSheet.PianoTiles.TimeTillMaximumSpeed).SetEase(Ease.Linear);
            });
        }

        public void EndPlay(bool showLastTile, PianoTilesTile gameEndingTile)
        {
            this.gameEndingTile = gameEndingTile;

            SetMinigameState(MinigameState.Ended);

            // The tween is paused rather than killed, so ResumePlay can continue it from the same
            // point.
            moveSpeedTween.Pause();

            // Moves all the tiles to the position of the previous tile.
            if (showLastTile)
            {
                for (int i = 0; i < tileRows.Count; i++)
                {
                    tileRows[i].GoUpOneTile();
                }
            }
            // Waits half a second, letting the rows move, before the end-of-game handling runs.
            StartWaitForSecondsRoutine(0.5f, TryToEndGame);
        }

        public void StartGameIfPossible()
        {
            // Any other state is ignored, so a call during play does nothing.
            switch (MinigameState)
            {
                case MinigameState.WaitingToPlay:
                    StartGame();
                    break;
                case MinigameState.EndedAndWaitingToContinue:
                    ResumePlay();
                    break;
            }
        }

        void ResumePlay()
        {
            float waitTime = 3f;
            // Stores the speed reached before the end, so the restart ramps from 0 back to that
            // speed over 3 seconds and then continues the paused tween toward the maximum.
            float moveSpeedReference = moveSpeed;
            onGameStartedEvent.Dispatch();
            SetMinigameState(MinigameState.Playing);
            startupTween = DOTween.To(() => 0, x => moveSpeed = x, moveSpeedReference, waitTime).SetEase(Ease.Linear);

            StartWaitForSecondsRoutine(waitTime, () =>
            {
                moveSpeedTween.Play();
            });
        }

        protected override void ResumeGame()
        {
            // gameEndingTile is set only in EndPlay, so this needs EndPlay to have run first.
            gameEndingTile.ResetTile();
            PianoTilesTile firstUnclearedTile = GetFirstUnclearedTile();
            if (firstUnclearedTile != null)
            {
                // Only rows above the row holding the first uncleared tile get their note tiles
                // reset; that row and the ones below are left unchanged.
                int index = tileRows.IndexOf(firstUnclearedTile.TileRow) + 1;
                for (int i = index; i < tileRows.Count; i++)
                {
                    tileRows[i].ResetNoteTile();
                }
            }
            StartWaitForSecondsRoutine(1f, SetNextTileToTapOnFirstRow);
        }

        void SetNextTileToTapOnFirstRow()
        {
            PianoTilesTile nextTile = GetFirstUnclearedTile();

            // With neither an uncleared note nor a bonus tile, nextTile stays null and the next
            // line throws, so one of the two must exist.
            if (nextTile == null)
            {
                nextTile = GetFirstBonusTile();
            }

            // Moving every row by minus this position puts the target row at vertical position 0.
            float distanceToMoveDown = -nextTile.TileRow.VerticalPosition;

            // Spawn missing tiles to clear the way so that the next tile is the first one.
            int rowsToSpawn = Mathf.CeilToInt(nextTile.TileRow.VerticalPosition / TileSize.y);
            for (int i = 0; i < rowsToSpawn; i++)
            {
                SpawnTileRow(false);
            }

            for (int i = 0; i < tileRows.Count; i++)
            {
                tileRows[i].GoToPositionRelative(distanceToMoveDown);
            }
            // Waits one second for the rows to finish moving before the base resume and the event.
            StartWaitForSecondsRoutine(1f, () =>
            {
                base.ResumeGame();
                onGameEndedAndWaitingToContinueEvent.Dispatch();
            });
        }

        void LateUpdate()
        {
            // Rows move only while Playing, so they stay still during Ended, Paused and waiting
            // states.
            if (MinigameState != MinigameState.Playing)
                return;

            for (int i = 0; i < tileRows.Count; i++)
            {
                tileRows[i].UpdateVerticalPosition();
            }
        }

        public override void AddScore(int amount, bool shouldDispatch = true)
        {
            base.AddScore(amount, shouldDispatch);

            Minigame.PianoTiles.OnScoreEarned.Dispatch(amount);
        }

        protected override void AddCoinsInternal(int amount)
        {
            Minigame.PianoTiles.OnCoinEarned.Dispatch(amount);
        }

        void SpawnTileRow(bool forceNoCoin = false)
        {
            // The check is strictly greater: with an interval of 10, the bonus run spawns only
            // once the count reaches 11.
            if (rowsClearedForBonus > MinigameSettingsSheet.PianoTiles.BonusTilesInterval)
            {
                rowsClearedForBonus = 0;
                SpawnBonusTiles();
            }
            else
            {
                // The upper bound is excluded, so the note column is between 0 and gridSize.x - 1.
                int noteIndex = Random.Range(0, gridSize.x);
                SpawnSingleTileRow(noteIndex, forceNoCoin);
            }
        }

        void SpawnStartTiles()
        {
            for (int i = 0; i < EMPTY_START_TILES; i++)
            {
                SpawnEmptyTileRow();
            }
        }

        void SpawnBonusTiles()
        {
            int length = MinigameSettingsSheet.PianoTiles.BonusTilesLength;

            // The first bonus row fades the bonus mixer parameter out when it enters the screen,
            // and the last empty row after the run fades it back in.
            System.Action onEnterFirstTileScreenCallback = () =>
            {
                drumMachine.FadeOutBonusAudio();
            };

            System.Action onEnterLastTileScreenCallback = () =>
            {
                drumMachine.FadeInBonusAudio();
            };

            // Each bonus row has no note column (-1), blocks coin rolls through forceNoCoin, gets
            // bonus coins instead and does not clear itself.
            for (int i = 0; i < length; i++)
            {
                if (i == 0)
                {
                    // If first bonus tile, set the callback to fade out the music.
                    SpawnSingleTileRow(-1, true, false, 1, true, false, onEnterFirstTileScreenCallback);
                }
                else
                {
                    SpawnSingleTileRow(-1, true, false, 1, true);
                }
            }

            // Runs EMPTY_ROWS_POST_BONUS + 1 times: two plain empty rows, then a final
            // auto-clearing row that also carries the fade-in callback.
            for (int i = 0; i <= EMPTY_ROWS_POST_BONUS; i++)
            {
                if (i == EMPTY_ROWS_POST_BONUS)
                {
                    // If last bonus tile, set the callback to fade in the music.
                    SpawnSingleTileRow(-1, true, true, 1, false, true, onEnterLastTileScreenCallback);
                }
                else
                {
                    SpawnEmptyTileRow();
                }
            }
        }

        void SpawnEmptyTileRow()
        {
            // Because no column index equals -1, emptyNoteTile skips nothing, so every column gets
            // a tile that clears itself.
            SpawnSingleTileRow(-1, true, true, 1, false, true);
        }

        void SpawnSingleTileRow(int noteIndex, bool forceNoCoin = false, bool emptyNoteTile = false,
            int length = 1, bool bonusTile = false, bool autoClear = false, System.Action onEnterScreenCallback = null)
        {
            PianoTilesTile[] tilesInRow = new PianoTilesTile[gridSize.x];
            // The first row's centre sits half a tile above the bottom edge. Each later row goes
            // one TileSize.y above the current top row, which keeps the list ordered bottom to
            // top.
            float yPos = -ScreenCenter.y + HalfTile.y;
            PianoTilesTileRow newTileRow = new PianoTilesTileRow();
            if (tileRows.Count > 0)
            {
                float highestTilePos = tileRows[tileRows.Count - 1].VerticalPosition;
                yPos = highestTilePos + TileSize.y;
            }

            for (int i = 0; i < gridSize.x; i++)
            {

                // The skipped column stays null in the array, which is why DespawnTileRow checks
                // each tile for null.
                if (emptyNoteTile && i == noteIndex)
                {
                    continue;
                }

                PianoTilesTile newTile = SimplePool.Spawn(tilePrefab, transform);
                newTile.transform.position = new Vector3(-ScreenCenter.x + HalfTile.x + i * TileSize.x, yPos);
                newTile.Initialize(newTileRow, bonusTile, autoClear);
                tilesInRow[i] = newTile;
            }

            int numberOfCoins = 0;

            if (!forceNoCoin && !bonusTile)
            {
                // Every eligible row increases the cooldown counter. Example: with a cooldown of
                // 3, a coin roll first happens when the counter reaches 4.
                if (currentCoinCooldown > coinCooldown)
                {
                    // A coin appears only once the cooldown has passed and the roll is below
                    // ChanceForCoin, so a higher setting means more coins.
                    if (Random.value < MinigameSettingsSheet.PianoTiles.ChanceForCoin)
                    {
                        numberOfCoins = 1;
                        currentCoinCooldown = 0;
                    }
                }
                currentCoinCooldown++;
            }

            if (bonusTile)
            {
                // Bonus rows ignore the cooldown and always get coins from this range.
                numberOfCoins = Random.Range(minBonusTileAmount, maxBonusTileAmount);
            }

            // Links the new row to the one below it. DespawnTileRow breaks that link when the
            // lower row is removed.
            PianoTilesTileRow previousRow = tileRows.Count > 0 ? tileRows[tileRows.Count - 1] : null;
            newTileRow.Initialize(tilesInRow, yPos, numberOfCoins, noteIndex, onEnterScreenCallback, previousRow);
            tileRows.Add(newTileRow);
        }

        public void DespawnTileRow(PianoTilesTileRow tileRow)
        {
            for (int i = 0; i < tileRow.Tiles.Length; i++)
            {
                if (tileRow.Tiles[i] != null)
                    SimplePool.Despawn(tileRow.Tiles[i]);
            }

            // The index is read before Remove so the row above can still be found.
            int indexOfNextTileRow = tileRows.IndexOf(tileRow) + 1;
            if (indexOfNextTileRow < tileRows.Count)
            {
                var nextTileRow = tileRows[indexOfNextTileRow];
                nextTileRow.PreviousRow = null;
            }
            tileRows.Remove(tileRow);
            // Counts every despawned row, including empty and bonus rows, toward the drum-layer
            // thresholds.
            rowsCleared++;
            if (rowsCleared >= HI_HAT_ROW_CLEARS && !hiHatPlaying)
            {
                hiHatPlaying = true;
                drumMachine.FadeInHiHatAudio();
            }
            else if (rowsCleared >= PERCUSSION_ROW_CLEARS && !percussionPlaying)
            {
                percussionPlaying = true;
                drumMachine.FadeInPercussionAudio();
            }

            // A new row spawns only when the count drops to exactly gridSize.y. A bonus run adds
            // several rows at once, and that surplus must be cleared before spawning resumes. Rows
            // cleared during that time also don't add to rowsClearedForBonus.
            if (tileRows.Count == gridSize.y)
            {
                SpawnTileRow();

                // If it is not a bonus row.
                if (tileRow.NoteIndex != -1 && tileRow.Tiles[tileRow.NoteIndex] != null)
                {
                    rowsClearedForBonus++;
                }
            }
        }

        public bool IsTileOutOfLowerBounds(float position)
        {
            // Example: with TileSize.y 0.5, the bottom edge is at -1. A position is out here below
            // -1.25, IsOutOfLowerBounds uses -1, and IsTileOnScreen is true below 1.25.
            return position < -ScreenCenter.y - HalfTile.y;
        }

        public bool IsTileOnScreen(float position)
        {
            return position < ScreenCenter.y + HalfTile.y;
        }

        public bool IsOutOfLowerBounds(float position)
        {
            return position < -ScreenCenter.y;
        }

        public PianoTilesTile GetFirstTile()
        {
            // Index 1 skips the lowest row. This needs at least two rows, and that row must have a
            // valid note column.
            var t = tileRows[1];
            return t.Tiles[t.NoteIndex];
        }

        public PianoTilesTile GetFirstUnclearedTile()
        {
            // Searches bottom to top and left to right, so it returns the lowest uncleared note.
            for (int i = 0; i < tileRows.Count; i++)
            {
                for (int j = 0; j < tileRows[i].Tiles.Length; j++)
                {
                    if (tileRows[i].Tiles[j].IsUnclearedNoteBlock())
                        return tileRows[i].Tiles[j];
                }
            }
            return null;
        }

        public PianoTilesTile GetFirstBonusTile()
        {
            for (int i = 0; i < tileRows.Count; i++)
            {
                for (int j = 0; j < tileRows[i].Tiles.Length; j++)
                {
                    if (tileRows[i].Tiles[j].IsBonusTile())
                        return tileRows[i].Tiles[j];
                }
            }
            return null;
        }

        public override void OnPause(bool isPaused)
        {
            base.OnPause(isPaused);

            // startupTween is paused or unpaused in every state, but moveSpeedTween only while
            // Playing or Paused, so the pause EndPlay set is left alone in other states.
            startupTween.Pause(isPaused);

            if (MinigameState == MinigameState.Playing || MinigameState == MinigameState.Paused)
                moveSpeedTween.Pause(isPaused);
        }

        public void ReportTileCleared(PianoTilesTile pianoTilesTile)
        {
            // Only counts tiles; this count is what CurrentLevel returns.
            tilesClearedCount++;
        }

        public void DispatchOnTapColumn1(int value)
        {
            // Each column method adds to its analytics counter and dispatches its column event
            // with the same value.
            analyticsMission.IncreaseTilesColumnOneCount(value);
            Minigame.PianoTiles.OnTapColumn1.Dispatch(value);
        }

        public void DispatchOnTapColumn2(int value)
        {
            analyticsMission.IncreaseTilesColumnTwoCount(value);
            Minigame.PianoTiles.OnTapColumn2.Dispatch(value);
        }

        public void DispatchOnTapColumn3(int value)
        {
            analyticsMission.IncreaseTilesColumnThreeCount(value);
            Minigame.PianoTiles.OnTapColumn3.Dispatch(value);
        }

        public void DispatchOnTapColumn4(int value)
        {
            analyticsMission.IncreaseTilesColumnFourCount(value);
            Minigame.PianoTiles.OnTapColumn4.Dispatch(value);
        }
    }
}
