/*
 * Runs a match-three board held in a column-by-row Gem array and plays it through coroutines. A
 * click pair or a swipe swaps two neighbours. Special combinations or pattern matches then mark
 * gems as triggered, and a loop runs until no new match appears: clear triggered gems, spawn
 * earned specials, refill from above, collapse, recheck the whole board. Four collections tie the
 * steps together: dirtyList holds gems that may need to fall or be checked, and triggerList holds
 * gems due for clearing along with the bonus each leaves behind. possibleFutureMatches feeds
 * hints, and inBetweenRoutineList holds gem replacements that must finish first. isInteractable
 * gates all input. After each move the round ends on reaching the target score, the game ends when
 * moves run out, or the board is shuffled if no swap can match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Routines;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.Audio.Library;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Animations;
using Pelsara.MTF.Minigames;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Attributes;
using Pelsara.Pooling;

namespace Pelsara.MTF.Minigames.MatchThree
{
    using Camera = UnityEngine.Camera;
    [TweakableClass("Cheats", TitleProperty = "MatchThree")]
    public class MatchThreeManager : MinigameManager<MatchThreeManager>
    {
        /// <summary>
        /// The minigame's current level comes from currentGameLevel, which starts at 1 and rises by
        /// one per finished round.
        /// </summary>
        public override MinigameID MinigameID { get { return MinigameID.MatchThree; } }
        protected override TutorialID TutorialID { get { return TutorialID.MatchThree; } }
        protected override VirtualTransactionEvent.VirtualTransactionType VirtualTransactionType { get { return VirtualTransactionEvent.VirtualTransactionType.match_three; } }
        protected override int CurrentLevel
        {
            get { return CurrentGameLevel; }
        }
        protected override int CoinPerScore
        {
            get { return MinigameSettingsSheet.MatchThree.CoinPerScore; }
        }

        /// <summary>
        /// Each public event forwards subscriptions to a private Events.Event field, so outside
        /// code can listen while only this class dispatches.
        /// </summary>
        public event Action OnMoveFinishedEvent 
        { 
            add { onMoveFinishedEvent += value; } 
            remove { onMoveFinishedEvent -= value; } 
        }

        public event Action OnRoundScoreChangedEvent 
        { 
            add { onRoundScoreChangedEvent += value; } 
            remove { onRoundScoreChangedEvent -= value; } 
        }

        public event Action OnRoundFinishedEvent 
        { 
            add { onRoundFinishedEvent += value; } 
            remove { onRoundFinishedEvent -= value; } 
        }

        /// <summary>
        /// Raised with the awarded amount and the world position of the gem that earned it, through
        /// AddRoundScoreWithPopup.
        /// </summary>
        public event Action<int, Vector3> OnScorePopupEvent 
        { 
            add { onScorePopupEvent += value; } 
            remove { onScorePopupEvent -= value; } 
        }

        [SerializeField] private Camera gameCamera;

        /// <summary>
        /// Each prefab array is indexed by the integer value of GemColor, so every colour needs an
        /// entry in each array that can be spawned for it.
        /// </summary>
        [SerializeField, EnumAsIndex(typeof(GemColor))] GameObject[] gemPrefabs;
        [SerializeField, EnumAsIndex(typeof(GemColor))] GameObject[] lineClearHorizontalGemPrefabs;
        [SerializeField, EnumAsIndex(typeof(GemColor))] GameObject[] lineClearVerticalGemPrefabs;
        [SerializeField, EnumAsIndex(typeof(GemColor))] GameObject[] bombGemPrefabs;

        /// <summary>
        /// Indexed by GemBonus and exposed through TriggerAudio, together with the AudioPlayer
        /// found on this object in Awake.
        /// </summary>
        [SerializeField, EnumAsIndex(typeof(GemBonus))] private AudioKeyReference[] triggerAudio;
        private AudioPlayer triggerAudioPlayer;
        [SerializeField] GameObject colorBombGemPrefab;

        /// <summary>
        /// space is the gap added between tiles and tileSize the tile extent; GridToWorldPosition
        /// combines both. gridSize.x is the column count and gridSize.y the row count.
        /// </summary>
        [SerializeField] Vector2 space;
        [SerializeField] Vector2 tileSize;
        [SerializeField] Point gridSize;

        /// <summary>
        /// normalGrid[x, y] is the live board with row 0 at the bottom; a null cell is empty.
        /// tempGrid is pointed at the same array by CheckForPossibleFutureMatches, so trial swaps
        /// on it write to the live board and must be undone.
        /// </summary>
        Gem[,] normalGrid;
        Gem[,] tempGrid;
        [SerializeField] bool showDebugGrid;

        [SerializeField] float collapseTime;
        /// <summary>
        /// Passed to gems together with each gem's collapse order, so later gems in the sorted
        /// dirty list start falling slightly later.
        /// </summary>
        [SerializeField] private float collapseDelayPerIndex = .01f;
        [SerializeField] private AudioKeyReference collapseAudio;
        [SerializeField] float swapTime;
        [SerializeField] Ease swapGemEase;
        [SerializeField] private AudioKeyReference swapAudio;


        /// <summary>
        /// Indexed by GemBonus. The LineClearVertical entry serves both row and column clears, and
        /// the ColorBomb entry is tinted per gem with gemsColor, which is indexed by GemColor.
        /// </summary>
        [SerializeField, EnumAsIndex(typeof(GemBonus))] ParticleSystem[] triggerEffects;
        [SerializeField] ParticleSystem newSpecialBombEffect;
        [SerializeField, EnumAsIndex(typeof(GemColor))] Color[] gemsColor;

        [SerializeField] private TamagotchiBehaviour tamagotchiBehaviour;
        /// <summary>
        /// Index 0 plays for matches of four or more gems, index 1 for line clears and bomb blasts,
        /// and index 2 for colour-wide clears. PlayCelebrateAnimation refuses to start any of them
        /// while one of the three is already playing.
        /// </summary>
        private TamagotchiAnimatorState[] celebrationStates = { TamagotchiAnimatorStates.CheerIdle, TamagotchiAnimatorStates.CheerShort, TamagotchiAnimatorStates.Cheer };

        /// <summary>
        /// currentMove counts approved moves in the current round and roundScore the score toward
        /// currentTargetScore. rawTargetScore keeps the unrounded target so that bracket rounding
        /// does not compound from round to round.
        /// </summary>
        int currentMove;
        int roundScore;
        int currentTargetScore;
        int rawTargetScore;
        /// <summary>
        /// lastClickedGem is the first gem of a click pair. entryGem is the gem the player acted on
        /// first; combinations are centred on its cell after the swap.
        /// </summary>
        Gem lastClickedGem;
        Gem entryGem;

        bool isInteractable = false;

        /// <summary>
        /// Set to false at the start of every swap attempt and to true only by ApproveMove;
        /// MoveFinished reads it to tell approved moves from rejected ones.
        /// </summary>
        bool isValidMove;

        int currentGameLevel = 1;

        Routine hintsRoutine;
        /// <summary>
        /// When set, DoSwipe ignores swipes in any other direction. swiping goes true on an
        /// accepted swipe and false in MoveFinished, and WaitForPlayerMovement polls it.
        /// </summary>
        SwipeDirection? allowedDirection;
        private bool swiping;

        /// <summary>
        /// Colours for the tutorial board in column order: the entry for column x, row i sits at x
        /// * gridSize.y + i.
        /// </summary>
        GemColor[] tutorialGrid;

        Events.Event onMoveFinishedEvent = new Events.Event();
        Events.Event onRoundScoreChangedEvent = new Events.Event();
        Events.Event onRoundFinishedEvent = new Events.Event();
        Events.Event<int, Vector3> onScorePopupEvent = new Events.Event<int, Vector3>();

        /// <summary>
        /// dirtyList holds gems whose cell may change or that need a match check; SetDirty keeps
        /// out duplicates and triggered gems. triggerList holds gems to be cleared and the bonus to
        /// spawn where each stood. It is filled by SetTriggered, consumed by
        /// TriggerGemsInListEnumerator, and cleared by SpawnSpecialGemsInListEnumerator.
        /// </summary>
        readonly List<Gem> dirtyList = new List<Gem>();
        readonly List<MatchThreeTriggerInfo> triggerList = new List<MatchThreeTriggerInfo>();
        readonly List<MatchThreeMatchGroup> possibleFutureMatches = new List<MatchThreeMatchGroup>();
        /// <summary>
        /// Holds the replacement routines started by a colour bomb combined with a special gem;
        /// TrySwapEnumerator waits for them all, then empties the list, before running the action
        /// loop.
        /// </summary>
        private List<Routine> inBetweenRoutineList = new List<Routine>();

        public Camera GameCamera
        {
            get { return gameCamera; }
        }
        public AudioKeyReference[] TriggerAudio
        {
            get { return triggerAudio; }
        }

        public AudioPlayer TriggerAudioPlayer
        {
            get { return triggerAudioPlayer; }
        }

        public Vector2 TileSize
        {
            get { return tileSize; }
        }
        public Point GridSize
        {
            get { return gridSize; }
        }

        /// <summary>
        /// Highest valid row and column indices, used by IsWithinBounds.
        /// </summary>
        int GridTop { get { return gridSize.y - 1; } }
        int GridRight { get { return gridSize.x - 1; } }
        public float CollapseTime { get { return collapseTime; } }
        public float SwapTime { get { return swapTime; } }
        public Ease SwapGemEase { get { return swapGemEase; } }

        int ContinueMoves { get { return MinigameSettingsSheet.MatchThree.ContinueMoves; } }
        public int MaxMoves { get { return MinigameSettingsSheet.MatchThree.MaxMoves; } }

        public int CurrentMove { get { return currentMove; } }
        /// <summary>
        /// Can grow after ResumeGame lowers currentMove. For example, with MaxMoves 20, currentMove
        /// 20 and ContinueMoves 5, currentMove becomes 15 and five moves are left.
        /// </summary>
        public int MovesLeft { get { return MaxMoves - currentMove; } }

        public int RoundScore { get { return roundScore; } }
        int baseTargetScore { get { return MinigameSettingsSheet.MatchThree.BaseTargetScore; } }
        float scoreTargetMultiplier { get { return MinigameSettingsSheet.MatchThree.TargetScoreMultiplier; } }
        public int CurrentTargetScore { get { return currentTargetScore; } }

        public int CurrentGameLevel { get { return currentGameLevel; } }

        public bool IsInteractable { get { return isInteractable; } }

        float timeBetweenHints { get { return MinigameSettingsSheet.MatchThree.TimeBetweenHints; } }

        public float CollapseDelayPerIndex { get { return collapseDelayPerIndex; } }

        protected override void Awake()
        {
            base.Awake();

            // Cached once here so that gems can play their trigger sounds through
            // TriggerAudioPlayer.
            triggerAudioPlayer = GetComponent<AudioPlayer>();
        }

        protected override void Start()
        {
            base.Start();

            isInteractable = false;
            // The grid starts empty. The start-up loop then fills every null cell, either with
            // random gems or with tutorial colours.
            normalGrid = new Gem[gridSize.x, gridSize.y];

            // Without a finished tutorial, nothing fills the board until the tutorial code calls
            // StartWithTutorial.
            if (TutorialID.MatchThree.IsComplete)
            {
                StartWaitForSecondsRoutine(1f, () => StartPausableRoutine(StartUpEnumerator(false)));
            }
            
            currentTargetScore = baseTargetScore;
            rawTargetScore = baseTargetScore;

            // Puts one pooled instance of each trigger effect and of the new-special effect in the
            // pool up front. Null effect slots are skipped.
            PreloadEffects();
        }

        void PreloadEffects()
        {
            foreach (ParticleSystem particle in triggerEffects)
            {
                if(particle == null) continue;
                SimplePool.AddObjectsToPool(particle, 1);
            }
            SimplePool.AddObjectsToPool(newSpecialBombEffect, 1);
        }
        /// <summary>
        /// rawTargetScore is multiplied and truncated to an int, and the shown target is rounded
        /// down to a bracket. For example, raw 1000, multiplier 1.3 and bracket 250 give raw 1300
        /// and target floor(5.2) * 250 = 1250. The next round grows from 1300, not from 1250.
        /// </summary>
        void RaiseTargetScore()
        {
            rawTargetScore = (int) (rawTargetScore * scoreTargetMultiplier);
            var bracketSize = MinigameSettingsSheet.MatchThree.TargetScoreBracketSize;
            currentTargetScore = (Mathf.FloorToInt(rawTargetScore / (float)bracketSize) * bracketSize);
        }

        /// <summary>
        /// The array must hold gridSize.x * gridSize.y colours in the column order described at
        /// tutorialGrid.
        /// </summary>
        public void StartWithTutorial(GemColor[] tutorialGrid)
        {
            this.tutorialGrid = tutorialGrid;
            StartPausableRoutine(StartUpEnumerator(true));

        }
        /// <summary>
        /// On the empty start-up grid, the normal loop finds no triggers, spawns a random gem for
        /// every empty cell, collapses them into place and clears any starting matches through the
        /// cascade. Input is enabled only after the board is full. The possible-move check then
        /// either starts hints or shuffles.
        /// </summary>
        IEnumerator StartUpEnumerator(bool withTutorial)
        {

            if(withTutorial)
            {
                yield return TutorialSingleActionLoopEnumerator();
            }
            else
            {
                yield return SingleActionLoopEnumerator();
            }

            isInteractable = true;
            entryGem = null;
            if (!CheckForPossibleFutureMatches())
            {
                StartPausableRoutine(ShuffleEnumerator());
            }
        }
        /// <summary>
        /// A zero amount returns early, so listeners get no change event when nothing was earned.
        /// roundScore feeds the round target, while AddScore adds to the base manager's score.
        /// </summary>
        void AddRoundScore(int amount)
        {
            if (amount == 0) return;

            roundScore += amount;
            onRoundScoreChangedEvent.Dispatch();
            AddScore(amount, true);
        }
        void AddRoundScoreWithPopup(int amount, Vector3 position)
        {
            if (amount == 0) return;

            AddRoundScore(amount);
            onScorePopupEvent.Dispatch(amount, position);
        }

        /// <summary>
        /// The level and target are raised before the leftover-move bonus is added, and MovesLeft
        /// is read before currentMove is reset. For example, MaxMoves 20 and currentMove 12 give 8
        /// * ScorePerMoveLeft. That bonus goes only to AddScore, not to roundScore. The 4-second
        /// wait keeps input off while the round-end listeners run, and the board is checked for a
        /// possible move before input returns.
        /// </summary>
        IEnumerator OnRoundEndEnumerator()
        {
            isInteractable = false;

            currentGameLevel++;
            RaiseTargetScore();
            AddScore(MovesLeft * MinigameSettingsSheet.MatchThree.ScorePerMoveLeft, false);
            roundScore = 0;
            currentMove = 0;
            onRoundFinishedEvent.Dispatch();
            DispatchOnLevelCompleted();

            yield return new WaitForSeconds(4);

            if (!CheckForPossibleFutureMatches())
            {
                yield return ShuffleEnumerator();
            }

            isInteractable = true;
        }

        /// <summary>
        /// Needs every cell filled, since each cell's gem and a randomly picked gem have their X
        /// and Y read. Each cell swaps coordinates and grid slots with a random cell, possibly
        /// itself, and both gems are marked dirty. The outer index runs over columns despite its
        /// name.
        /// </summary>
        IEnumerator ShuffleEnumerator()
        {
            if (hintsRoutine != null) hintsRoutine.Stop();
            isInteractable = false;

            for (int y = 0; y < gridSize.x; y++)
            {
                for (int x = 0; x < gridSize.y; x++)
                {
                    Gem gem = normalGrid[y, x];
                    var randomGem = normalGrid[UnityEngine.Random.Range(0, GridSize.x), UnityEngine.Random.Range(0, GridSize.y)];

                    // The gem takes the random gem's cell and the random gem takes the gem's. If
                    // both are the same gem, nothing changes.
                    Point gemCoords = new Point(randomGem.X, randomGem.Y);
                    Point randomGemCoords = new Point(gem.X, gem.Y);

                    gem.SetCoordinates(gemCoords.x, gemCoords.y);
                    randomGem.SetCoordinates(randomGemCoords.x, randomGemCoords.y);
                    normalGrid[gemCoords.x, gemCoords.y] = gem;
                    normalGrid[randomGemCoords.x, randomGemCoords.y] = randomGem;
                    SetDirty(gem);
                    SetDirty(randomGem);
                }
            }

            // Only after all logical swaps is each gem animated to its final cell. The wait of one
            // swapTime lets the moves finish before the match check, which may cascade into a full
            // action loop.
            for (int y = 0; y < gridSize.x; y++)
            {
                for (int x = 0; x < gridSize.y; x++)
                {
                    normalGrid[y, x].MoveTo(y, x);
                }
            }
            yield return new WaitForSeconds(swapTime);

            yield return CheckDirtyForMatchesEnumerator();
            isInteractable = true;
        }

        /// <summary>
        /// Same as the normal loop but with fixed colours. There are no triggers or specials to
        /// process on the start-up board.
        /// </summary>
        IEnumerator TutorialSingleActionLoopEnumerator()
        {
            yield return SpawnTutorialGemsEnumerator();
            yield return CollapseDirtyEnumerator();
            yield return CheckDirtyForMatchesEnumerator();
        }
        /// <summary>
        /// The order matters. Triggering empties cells and marks the gems above as dirty. Specials
        /// then fill the triggering gems' cells, refills stack above each column, collapse drops
        /// everything into the holes, and the match check re-enters this loop whenever it finds a
        /// match, so cascades repeat until the board is quiet.
        /// </summary>
        IEnumerator SingleActionLoopEnumerator()
        {
            yield return TriggerGemsInListEnumerator();
            yield return SpawnSpecialGemsInListEnumerator();
            yield return SpawnRandomGemAtEmptyEnumerator();
            yield return CollapseDirtyEnumerator();
            yield return CheckDirtyForMatchesEnumerator();
        }
        /// <summary>
        /// Runs when moves are exhausted: fires every bonus gem on the board and settles the
        /// result. While the score is still below target, it repeats as long as the cascades left
        /// new bonus gems behind.
        /// </summary>
        IEnumerator EndActionLoopEnumerator()
        {
            TriggerAllBonusPieces();
            yield return TriggerGemsInListEnumerator();
            yield return SpawnSpecialGemsInListEnumerator();
            yield return SpawnRandomGemAtEmptyEnumerator();
            yield return CollapseDirtyEnumerator();
            yield return CheckDirtyForMatchesEnumerator();
            if (roundScore < currentTargetScore)
            {
                if (ContainsBonusPieces())
                {
                    yield return EndActionLoopEnumerator();
                }
            }
        }


        /// <summary>
        /// The first click only selects. The second click, on any gem, attempts a move between the
        /// two. A non-neighbour or the same gem is rejected inside TrySwapEnumerator, and
        /// MoveFinished then clears the selection and re-enables input.
        /// </summary>
        public void SetClicked(Gem clickedGem)
        {
            if (!isInteractable) return;

            if (lastClickedGem == null)
            {
                entryGem = clickedGem;
                lastClickedGem = clickedGem;
                lastClickedGem.SetAsSelected();
            }
            else
            {
                if (hintsRoutine != null) hintsRoutine.Stop();

                isInteractable = false;
                lastClickedGem.Deselect();
                StartPausableRoutine(TryMoveEnumerator(clickedGem, lastClickedGem));
            }
        }
        /// <summary>
        /// Picks the dominant axis. A tie in magnitude counts as vertical, and a zero vector yields
        /// Down.
        /// </summary>
        private SwipeDirection GetDirection(Vector2 direction)
        {
            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
            {
                if (direction.x > 0)
                {
                    return SwipeDirection.Right;
                }
                else
                {
                    return SwipeDirection.Left;
                }
            }
            else
            {
                if (direction.y > 0)
                {
                    return SwipeDirection.Up;
                }
                else
                {
                    return SwipeDirection.Down;
                }
            }
        }
        /// <summary>
        /// The allowed-direction check applies only to swipes; clicks ignore allowedDirection.
        /// </summary>
        public void DoSwipe(Gem startGem, Vector2 targetDirection)
        {
            var targetSwipeDirection = GetDirection(targetDirection);

            if (!isInteractable) return;

            if (allowedDirection != null && allowedDirection != targetSwipeDirection) return;
            // Set before the edge check, so a swipe off the board still ends WaitForPlayerMovement
            // even though no move starts.
            swiping = true;

            Gem targetGem = null;
            switch (targetSwipeDirection)
            {
                case SwipeDirection.Left:
                    // Up means +Y because row 0 is the bottom row, the direction gems collapse
                    // toward.
                    targetGem = GetGridGem(normalGrid, startGem.X - 1, startGem.Y);
                    break;

                case SwipeDirection.Up:
                    targetGem = GetGridGem(normalGrid, startGem.X, startGem.Y + 1);
                    break;

                case SwipeDirection.Right:
                    targetGem = GetGridGem(normalGrid, startGem.X + 1, startGem.Y);
                    break;

                case SwipeDirection.Down:
                    targetGem = GetGridGem(normalGrid, startGem.X, startGem.Y - 1);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("targetSwipeDirection", targetSwipeDirection, null);
            }

            if (targetGem == null) return;

            // A swipe cancels any pending click selection so that the next click starts a new
            // pair.
            if (lastClickedGem != null)
            {
                lastClickedGem.Deselect();
                lastClickedGem = null;
            }

            entryGem = startGem;
            isInteractable = false;
            if (hintsRoutine != null) hintsRoutine.Stop();
            StartPausableRoutine(TryMoveEnumerator(startGem, targetGem));
        }

        IEnumerator TryMoveEnumerator(Gem a, Gem b)
        {
            yield return TrySwapEnumerator(a, b);
            MoveFinished();
        }

        /// <summary>
        /// Runs after every attempt. It re-enables input and clears selection state before deciding
        /// what happens next. A rejected attempt only makes sure some swap can still match. For an
        /// approved move, reaching the target is checked before the move limit, so a target reached
        /// on the last move wins the round. CheckForPossibleFutureMatches also restarts hints when
        /// it succeeds.
        /// </summary>
        void MoveFinished()
        {
            isInteractable = true;
            entryGem = null;
            lastClickedGem = null;
            swiping = false;

            if (!isValidMove)
            {
                if (!CheckForPossibleFutureMatches())
                {
                    Routine.Start(ShuffleEnumerator(), this);
                }
                return;
            }
            if (roundScore >= currentTargetScore)
            {
                StartPausableRoutine(OnRoundEndEnumerator());
            }
            else if (MaxMoves == currentMove)
            {
                StartPausableRoutine(GameFinishedEnumerator());
            }
            else if (!CheckForPossibleFutureMatches())
            {
                StartPausableRoutine(ShuffleEnumerator());
            }
        }
        /// <summary>
        /// The end loop can lift the score past the target. In that case the round is won and play
        /// continues at the next level instead of ending the game.
        /// </summary>
        IEnumerator GameFinishedEnumerator()
        {
            isInteractable = false;
            yield return EndActionLoopEnumerator();

            if (roundScore >= currentTargetScore)
            {
                isInteractable = true;
                yield return OnRoundEndEnumerator();
                yield break;
            }
            TryToEndGame();
        }

        protected override void EndGame()
        {
            base.EndGame();

            roundScore = 0;
            onRoundScoreChangedEvent.Dispatch();
        }

        /// <summary>
        /// The granted moves are taken off currentMove. MoveFinished then re-evaluates with
        /// isValidMove still holding the value left by the last move.
        /// </summary>
        protected override void ResumeGame()
        {
            base.ResumeGame();

            currentMove -= ContinueMoves;
            onMoveFinishedEvent.Dispatch();

            MoveFinished();
        }

        /// <summary>
        /// Runs after the swap animation, so entryGem already sits in the other gem's old cell, and
        /// opposite is whichever of the pair is not entryGem. Colour bomb is checked first, then
        /// bomb, then horizontal and vertical line clear. Returns true when a combination was
        /// handled. Returns false when the special gem was swapped with a plain gem, or when
        /// neither gem has a bonus, so that normal pattern matching applies.
        /// </summary>
        bool CheckForSpecialCombinations(Gem a, Gem b)
        {
            /// ------------------------ color bomb combination check ------------------------
            Gem specialGem;
            Gem otherGem;
            Gem opposite = a;
            if(entryGem == opposite) opposite = b;

            if (CheckIfEitherHasBonus(a, b, GemBonus.ColorBomb, out specialGem, out otherGem))
            {
                // Two colour bombs clear every cell. A colour bomb with a plain gem clears all
                // gems of that colour. With a special gem, every gem of that colour is turned into
                // that special and then triggered. The colour bomb itself is triggered with
                // ignoreBonus, so its own effect does not fire a second time.
                switch (otherGem.GemBonus)
                {
                    case GemBonus.ColorBomb:
                        TriggerAllPieces();
                        break;
                    case GemBonus.None:
                        TriggerGemsWithColor(otherGem.GemColor);
                        SetTriggered(specialGem, GemBonus.None, true);
                        break;
                    default:
                        ReplaceAndTriggerGemsWithColor(otherGem.GemColor, otherGem.GemBonus);
                        SetTriggered(specialGem, GemBonus.None, true);
                        break;
                }
                AddRoundScoreWithPopup(MinigameSettingsSheet.MatchThree.PatternScoreColorBomb, specialGem.transform.position);
                return true;
            }
            /// ------------------------ normal bomb combination check ------------------------
            if (CheckIfEitherHasBonus(a, b, GemBonus.Bomb, out specialGem, out otherGem))
            {
                switch (otherGem.GemBonus)
                {
                    // A bomb with a line clear clears three lines (range 1) centred on entryGem's
                    // row or column, depending on the line gem's direction. opposite is flagged to
                    // ignore its bonus so its single-line effect is not added when it is cleared.
                    case GemBonus.LineClearHorizontal:
                        AddRoundScoreWithPopup(MinigameSettingsSheet.MatchThree.PatternScoreTripleLinesClear, entryGem.transform.position);
                        TriggerRow(entryGem.Y, 1);
                        opposite.IgnoreBonus = true;
                        DispatchOnLineClear(3);
                        break;
                    case GemBonus.LineClearVertical:
                        AddRoundScoreWithPopup(MinigameSettingsSheet.MatchThree.PatternScoreTripleLinesClear, entryGem.transform.position);
                        TriggerColumn(entryGem.X, 1);
                        opposite.IgnoreBonus = true;
                        DispatchOnLineClear(3);
                        break;
                    // Two bombs clear a 5 x 5 square (range 2) around entryGem; opposite is
                    // triggered without its own blast.
                    case GemBonus.Bomb:
                        AddRoundScoreWithPopup(MinigameSettingsSheet.MatchThree.PatternScoreBigBomb, entryGem.transform.position);
                        TriggerSurroundingGems(entryGem, 2);
                        SetTriggered(opposite, GemBonus.None, true);
                        break;
                    case GemBonus.None:
                        return false;
                }
                return true;
            }

            /// ------------------------ lc h combination check ------------------------
            if (CheckIfEitherHasBonus(a, b, GemBonus.LineClearHorizontal, out specialGem, out otherGem))
            {
                switch (otherGem.GemBonus)
                {
                    // Any two line-clear gems produce a cross through entryGem's cell, one full
                    // row and one full column, whichever directions they had.
                    case GemBonus.LineClearHorizontal:
                        TriggerRow(entryGem.Y);
                        TriggerColumn(entryGem.X);
                        opposite.IgnoreBonus = true;
                        break;
                    case GemBonus.LineClearVertical:
                        TriggerRow(entryGem.Y);
                        TriggerColumn(entryGem.X);
                        opposite.IgnoreBonus = true;
                        break;
                    case GemBonus.None:
                        return false;
                }

                AddRoundScoreWithPopup(MinigameSettingsSheet.MatchThree.PatternScoreCrossClear, entryGem.transform.position);
                DispatchOnLineClear(2);
                return true;
            }

            /// ------------------------ lc v combination check ------------------------
            if (CheckIfEitherHasBonus(a, b, GemBonus.LineClearVertical, out specialGem, out otherGem))
            {
                switch (otherGem.GemBonus)
                {
                    case GemBonus.LineClearHorizontal:
                        TriggerRow(entryGem.Y);
                        TriggerColumn(entryGem.X);
                        opposite.IgnoreBonus = true;
                        break;
                    case GemBonus.LineClearVertical:
                        TriggerRow(entryGem.Y);
                        TriggerColumn(entryGem.X);
                        opposite.IgnoreBonus = true;
                        break;
                    case GemBonus.None:
                        return false;
                }

                AddRoundScoreWithPopup(MinigameSettingsSheet.MatchThree.PatternScoreCrossClear, entryGem.transform.position);
                DispatchOnLineClear(2);
                return true;
            }
            return false;
        }
        bool CheckIfBothHaveBonus(Gem a, Gem b)
        {
            return a.GemBonus != GemBonus.None && b.GemBonus != GemBonus.None;
        }
        /// <summary>
        /// When both gems carry the bonus, a is reported as the special one. Both out values are
        /// null when neither does.
        /// </summary>
        bool CheckIfEitherHasBonus(Gem a, Gem b, GemBonus bonus, out Gem special, out Gem other)
        {
            if (a.GemBonus == bonus || b.GemBonus == bonus)
            {
                if (a.GemBonus == bonus)
                {
                    special = a;
                    other = b;
                }
                else
                {
                    special = b;
                    other = a;
                }

                return true;
            }
            special = null;
            other = null;
            return false;
        }

        /// <summary>
        /// A non-neighbour pair returns with isValidMove false and no animation. Otherwise the gems
        /// are swapped first, then checked.
        /// </summary>
        IEnumerator TrySwapEnumerator(Gem a, Gem b)
        {
            isValidMove = false;
            if(!IsNeighbour(a, b))
            {
                yield break;
            }

            yield return SwapCoordinatesAnimationEnumerator(a, b);

            if (CheckForSpecialCombinations(a, b))
            {
                ApproveMove();
                yield return new WaitForRoutines(inBetweenRoutineList);
                inBetweenRoutineList.Clear();
                yield return SingleActionLoopEnumerator();
            }
            else
            {
                // Only a pair of plain gems of the same colour is swapped back and rejected. Any
                // other neighbour swap is approved and left in place, even when neither gem forms
                // a match.
                if (a.GemBonus == GemBonus.None && b.GemBonus == GemBonus.None && a.GemColor == b.GemColor)
                {
                    yield return SwapCoordinatesAnimationEnumerator(a, b);
                    yield break;
                }
                // The gems are looked up at their new cells after the swap. Each group marks its
                // gems, and the pattern's bonus is assigned to the gem the group was searched
                // from.
                var groupA = CheckForMatches(normalGrid, normalGrid[a.X, a.Y]);
                var groupB = CheckForMatches(normalGrid, normalGrid[b.X, b.Y]);

                if (groupA != null) SetTriggeredFromMatchGroup(groupA);
                if (groupB != null) SetTriggeredFromMatchGroup(groupB);

                ApproveMove();
                yield return SingleActionLoopEnumerator();
            }
        }
        private void ApproveMove()
        {
            isValidMove = true;
            currentMove++;
            onMoveFinishedEvent.Dispatch();
        }

        /// <summary>
        /// Columns refill in parallel. Each column gets one new gem per empty cell, and the routine
        /// waits until all of them have finished initialising.
        /// </summary>
        IEnumerator SpawnRandomGemAtEmptyEnumerator()
        {
            var routines = new List<Routine>();

            for (int i = 0; i < gridSize.x; i++)
            {
                int emptyCounter = 0;
                for (int j = 0; j < gridSize.y; j++)
                {
                    if (normalGrid[i, j] == null) emptyCounter++;
                }
                routines.Add(StartPausableRoutine(SpawnRandomGemAtEnumerator(i, emptyCounter)));
            }

            yield return new WaitForRoutines(routines);
        }
        /// <summary>
        /// New gems are stacked above the board, starting at row gridSize.y. For two empties they
        /// go to rows gridSize.y and gridSize.y + 1. Being dirty, they are dropped into the holes
        /// by CollapseDirtyEnumerator.
        /// </summary>
        IEnumerator SpawnRandomGemAtEnumerator(int x, int amount)
        {
            Routine[] routines = new Routine[amount];
            for (int i = 0; i < amount; i++)
            {
                // Unity's overloaded null check ends spawning if the manager was destroyed in the
                // meantime.
                if (this == null) yield break;

                // The colour range comes from the number of GemColor names, so gemPrefabs needs an
                // entry for every colour value.
                int gemIndex = UnityEngine.Random.Range(0, System.Enum.GetNames(typeof(GemColor)).Length);
                var spawned = SimplePool.Spawn(gemPrefabs[gemIndex], transform);
                spawned.transform.position = GridToWorldPosition(x, GridSize.y + i);

                var gem = spawned.GetComponent<Gem>();
                SetDirty(gem);
                routines[i] = StartPausableRoutine(gem.InitializeEnumerator(x, GridSize.y + i));
            }
            yield return new WaitForRoutines(routines);
        }
        IEnumerator SpawnTutorialGemsEnumerator()
        {
            var routines = new List<Routine>();

            for (int i = 0; i < gridSize.x; i++)
            {
                int emptyCounter = 0;
                for (int j = 0; j < gridSize.y; j++)
                {
                    if (normalGrid[i, j] == null) emptyCounter++;
                }
                routines.Add(StartPausableRoutine(SpawnTutorialGemAtEnumerator(i, emptyCounter)));
            }

            yield return new WaitForRoutines(routines);
        }
        /// <summary>
        /// Column x's i-th new gem takes tutorialGrid[x * gridSize.y + i]. For example, with 7
        /// rows, column 2 and i = 3 read index 17. Spawning bottom to top and collapsing in the
        /// same order lands entry i in row i of an empty column.
        /// </summary>
        IEnumerator SpawnTutorialGemAtEnumerator(int x, int amount)
        {

            Routine[] routines = new Routine[amount];

            for (int i = 0; i < amount; i++)
            {
                if (this == null) yield break;

                int tutorialGemIndex = (int)tutorialGrid[x * gridSize.y + i];
                var spawned = SimplePool.Spawn(gemPrefabs[tutorialGemIndex], transform);
                spawned.transform.position = GridToWorldPosition(x, GridSize.y + i);

                var gem = spawned.GetComponent<Gem>();
                SetDirty(gem);
                routines[i] = StartPausableRoutine(gem.InitializeEnumerator(x, GridSize.y + i));
            }
            yield return new WaitForRoutines(routines);
        }
        /// <summary>
        /// The special gem is written directly into the cell its triggering gem vacated instead of
        /// falling from above. It is marked dirty so that the collapse can still lower it into
        /// holes beneath it and the match check sees it. bonus is never None here, because the
        /// caller skips those entries.
        /// </summary>
        IEnumerator SpawnSpecialGemEnumerator(GemBonus bonus, GemColor color, Point position)
        {
            GameObject obj = null;
            switch (bonus)
            {
                case GemBonus.LineClearHorizontal:
                    obj = SimplePool.Spawn(lineClearHorizontalGemPrefabs[(int)color], transform);
                    break;
                case GemBonus.LineClearVertical:
                    obj = SimplePool.Spawn(lineClearVerticalGemPrefabs[(int) color], transform);
                    break;
                case GemBonus.Bomb:
                    obj = SimplePool.Spawn(bombGemPrefabs[(int) color], transform);
                    break;
                case GemBonus.ColorBomb:
                    obj = SimplePool.Spawn(colorBombGemPrefab, transform);
                    break;
            }
            


            ParticleSystem bombEffect = SimplePool.Spawn(newSpecialBombEffect);
            bombEffect.transform.SetParent(obj.transform);
            bombEffect.transform.ResetLocal();
            bombEffect.Play();

            obj.transform.position = GridToWorldPosition(position.x, position.y);
            var gem = obj.GetComponent<Gem>();
            normalGrid[position.x, position.y] = gem;
            SetDirty(gem);

            yield return gem.InitializeEnumerator(position.x, position.y);
        }


        /// <summary>
        /// Triggered gems are kept out because they are about to be removed, and already-dirty gems
        /// are skipped to avoid duplicate entries.
        /// </summary>
        void SetDirty(Gem gem)
        {
            if(gem.IsDirty || gem.IsTriggered) return;

            gem.IsDirty = true;
            dirtyList.Add(gem);
        }
        void ResetDirty()
        {
            for (int i = 0; i < dirtyList.Count; i++)
            {
                dirtyList[i].IsDirty = false;
            }
            dirtyList.Clear();
        }
        /// <summary>
        /// Every gem above a cleared cell in the same column may fall, so all of them are queued
        /// for the collapse.
        /// </summary>
        void SetAllGemsAboveDirty(Gem gem)
        {
            if (gem.Y == GridTop) return;

            int yOffset = gem.Y + 1;
            Gem temp;

            while (yOffset < GridSize.y)
            {
                temp = normalGrid[gem.X, yOffset];
                if (temp != null)
                {
                    SetDirty(temp);
                }
                yOffset++;
            }
        }

        /// <summary>
        /// Dirty gems are sorted bottom-up, so a lower gem leaves its old cell before the higher
        /// gems count empty cells beneath them. Gems above the board come last. Every gem moves at
        /// once in the grid array, and only the fall animations run over time.
        /// </summary>
        IEnumerator CollapseDirtyEnumerator()
        {
            if (dirtyList.Count == 0) yield break;

            dirtyList.Sort((a, b) =>
            {
                return a.Y.CompareTo(b.Y);
            });

            int maxCollapseDistance = 0;
            int savedDirtyListCount = dirtyList.Count;
            var routines = new Routine[dirtyList.Count];

            for (int i = 0; i < dirtyList.Count; i++)
            {
                Gem gem = dirtyList[i];

                if(gem.X < 0 || gem.X > gridSize.x - 1)
                {
                    Debug.LogFormat("ERROR - gem.X = {0}, savedDirtyListCount = {1}, currentDirtyListCount = {2}", new object[] { gem.X, savedDirtyListCount, dirtyList.Count });
                }
                // Example in one column: the cells at rows 0 and 1 are empty and gems sit at rows
                // 2 and 3. The gem at 2 counts two empties and moves to row 0. The gem at 3 then
                // sees rows 2 and 1 empty and moves to row 1.
                int collapseDistance = GetCollapseDistance(gem);
                maxCollapseDistance = Mathf.Max(collapseDistance, maxCollapseDistance);

                var resultingPosY = gem.Y - collapseDistance;

                if(resultingPosY < 0 || resultingPosY > gridSize.y - 1)
                {
                    Debug.LogFormat("ERROR - y is not within normalGrid range, gem.Y = {0}, collapseDistance = {1}, savedDirtyListCount = {2}, currentDirtyListCount = {3}", new object[] { gem.Y, collapseDistance, savedDirtyListCount, dirtyList.Count });
                }

                // Gems spawned above the board have no old cell to clear.
                if (gem.Y < gridSize.y)
                {
                    if (gem.Y < 0)
                    {
                        Debug.LogFormat("ERROR - gem.Y = {0}, savedDirtyListCount = {1}, currentDirtyListCount = {2}", new object[] { gem.Y, savedDirtyListCount, dirtyList.Count });
                    }
                    normalGrid[gem.X, gem.Y] = null;
                }

                normalGrid[gem.X, resultingPosY] = gem;

                if(i > routines.Length - 1)
                {
                    Debug.LogFormat("ERROR - i = bigger than routines.Length, i = {0}, routines.Length = {1}, savedDirtyListCount = {2}, currentDirtyListCount = {3}", new object[] { i, routines.Length, savedDirtyListCount, dirtyList.Count });
                }

                routines[i] = StartPausableRoutine(gem.CollapseEnumerator(collapseDistance, i));
            }
            // The collapse sound is delayed to roughly when the longest fall lands. For example, a
            // maximum distance of 3 and a collapseTime of 0.1 start it after 0.2 s.
            StartWaitForSecondsRoutine((maxCollapseDistance - 1) * collapseTime, () =>
            {
                collapseAudio.Play(this);
            });
            
            yield return new WaitForRoutines(routines);
        }

        /// <summary>
        /// Counts every empty cell below the gem, not just the contiguous run. Rows at or above
        /// gridSize.y count as empty; the check is done first, so the array is never indexed out of
        /// range. For a refill gem at row gridSize.y + 1, row gridSize.y counts as one, because its
        /// gem has already been placed lower.
        /// </summary>
        int GetCollapseDistance(Gem gem)
        {
            int collapseDistance = 0;
            for (int y = gem.Y - 1; y >= 0; y--)
            {
                if (y >= gridSize.y || normalGrid[gem.X, y] == null)
                {
                    collapseDistance++;
                    continue;
                }
            }
            return collapseDistance;
        }

        /// <summary>
        /// The dirty list only decides whether to check at all; the scan then covers every cell.
        /// The dirty list is reset before a found match re-enters the action loop, so the next pass
        /// starts with only the gems that pass marks.
        /// </summary>
        IEnumerator CheckDirtyForMatchesEnumerator()
        {
            if (dirtyList.Count == 0) yield break;
            bool matchFound = false;
            for (int i = 0; i < gridSize.x; i++)
            {
                for (int j = 0; j < gridSize.y; j++)
                {
                    Gem gem = normalGrid[i, j];
                    if (gem == null)
                    {
                        continue;
                    }
                    var matchGroup = CheckForMatches(normalGrid, normalGrid[gem.X, gem.Y]);

                    if (matchGroup != null)
                    {
                        SetTriggeredFromMatchGroup(matchGroup);
                        matchFound = true;
                    }
                }
            }
            ResetDirty();
            if (matchFound)
            {
                yield return SingleActionLoopEnumerator();
            }
            else
            {
                yield return null;
            }
        }


        /// <summary>
        /// Both targets are copied before either MoveTo, so moving a cannot change the cell b is
        /// sent to. Calling this twice on the same pair swaps the gems back.
        /// </summary>
        IEnumerator SwapCoordinatesAnimationEnumerator(Gem a, Gem b)
        {
            Point tempA = new Point(b.X, b.Y);
            Point tempB = new Point(a.X, a.Y);
            a.MoveTo(tempA.x, tempA.y);
            b.MoveTo(tempB.x, tempB.y);
            normalGrid[tempA.x, tempA.y] = a;
            normalGrid[tempB.x, tempB.y] = b;
            swapAudio.Play(this);
            yield return new WaitForSeconds(swapTime);
        }
        /// <summary>
        /// Writes into tempGrid, which aliases normalGrid during the possible-move scan. Calling it
        /// twice restores the live board.
        /// </summary>
        void TempSwap(Gem a, Gem b)
        {
            Point tempA = new Point(b.X, b.Y);
            Point tempB = new Point(a.X, a.Y);
            a.MoveTo(tempA.x, tempA.y, true);
            b.MoveTo(tempB.x, tempB.y, true);
            tempGrid[tempA.x, tempA.y] = a;
            tempGrid[tempB.x, tempB.y] = b;
        }
        /// <summary>
        /// True only for orthogonal neighbours, where the Manhattan distance is 1. Diagonals score
        /// 2 and the same gem scores 0.
        /// </summary>
        bool IsNeighbour(Gem a, Gem b)
        {
            return (Mathf.Abs(a.X - b.X) + Mathf.Abs(a.Y - b.Y)) == 1;
        }

        /// <summary>
        /// Tries each gem against its four neighbours, so every pair is tested from both sides.
        /// Found groups are kept for the hints. A true result also starts the hint routine, and
        /// callers shuffle on false.
        /// </summary>
        bool CheckForPossibleFutureMatches()
        {
            tempGrid = normalGrid;

            possibleFutureMatches.Clear();
            for (int x = 0; x < gridSize.x; x++)
            {
                for (int y = 0; y < gridSize.y; y++)
                {
                    Gem gem = tempGrid[x, y];
                    if (gem == null) continue;

                    MatchThreeMatchGroup mgA;
                    MatchThreeMatchGroup mgB;
                    CheckForMatchOnTempGrid(x - 1, y, gem, out mgA, out mgB);
                    if (mgA != null) possibleFutureMatches.Add(mgA);
                    if (mgB != null) possibleFutureMatches.Add(mgB);

                    CheckForMatchOnTempGrid(x + 1, y, gem, out mgA, out mgB);
                    if (mgA != null) possibleFutureMatches.Add(mgA);
                    if (mgB != null) possibleFutureMatches.Add(mgB);

                    CheckForMatchOnTempGrid(x, y - 1, gem, out mgA, out mgB);
                    if (mgA != null) possibleFutureMatches.Add(mgA);
                    if (mgB != null) possibleFutureMatches.Add(mgB);

                    CheckForMatchOnTempGrid(x, y + 1, gem, out mgA, out mgB);
                    if (mgA != null) possibleFutureMatches.Add(mgA);
                    if (mgB != null) possibleFutureMatches.Add(mgB);
                }
            }

            if (possibleFutureMatches.Count > 0)
            {
                ToggleHints(true);
                return true;
            }

            return false;
        }

        /// <summary>
        /// While input is enabled, it waits timeBetweenHints, picks one stored group at random and
        /// highlights its gems 0.2 s apart. It clears hintsRoutine once input is disabled.
        /// </summary>
        IEnumerator ShowHintsEnumerator()
        {
            while (isInteractable)
            {
                yield return new WaitForSeconds(timeBetweenHints);
                int randomGroup = UnityEngine.Random.Range(0, possibleFutureMatches.Count);
                for (int i = 0; i < possibleFutureMatches[randomGroup].gems.Count; i++)
                {
                    possibleFutureMatches[randomGroup].gems[i].ShowHighlight();
                    yield return new WaitForSeconds(0.2f);
                }
            }

            hintsRoutine = null;
        }

        public void ToggleHints(bool isOn)
        {
            if (isOn)
            {
                if (possibleFutureMatches.Count > 0)
                {
                    hintsRoutine = StartPausableRoutine(ShowHintsEnumerator());
                }
            }
            else
            {
                if (hintsRoutine != null) hintsRoutine.Stop();
            }
        }

        /// <summary>
        /// Toggles each gem's own interactable state. The board-level isInteractable flag is left
        /// as it is.
        /// </summary>
        public void ToggleInteraction(bool interactable)
        {
            for (int x = 0; x < gridSize.x; x++)
            {
                for (int y = 0; y < gridSize.y; y++)
                {
                    Gem gem = normalGrid[x, y];
                    if (gem == null) continue;
                    gem.ToggleInteractable(interactable);
                }
            }
        }

        /// <summary>
        /// A colour bomb with any neighbour, or two bonus gems together, counts as a possible move
        /// without a colour test. A swap like that is resolved as a special combination regardless
        /// of colour. The group then holds just the two gems. Otherwise the pair is swapped on the
        /// grid, both gems are searched for a pattern, and the swap is undone.
        /// </summary>
        void CheckForMatchOnTempGrid(int x, int y, Gem gem, out MatchThreeMatchGroup matchGroupA, out MatchThreeMatchGroup matchGroupB)
        {
            matchGroupA = null;
            matchGroupB = null;

            var opposite = GetGridGem(tempGrid, x, y);
            if (opposite == null) return;

            Gem colorBomb;
            Gem randomBonus;
            if (CheckIfEitherHasBonus(gem, opposite, GemBonus.ColorBomb, out colorBomb, out randomBonus))
            {
                matchGroupA = new MatchThreeMatchGroup(new List<Gem> {gem, opposite}, gem, GemBonus.None);
                matchGroupB = null;
                return;
            }
            else if (CheckIfBothHaveBonus(gem, opposite))
            {
                matchGroupA = new MatchThreeMatchGroup(new List<Gem> { gem, opposite }, gem, GemBonus.None);
                matchGroupB = null;
                return;
            }

            TempSwap(gem, opposite);
            matchGroupA = CheckForMatches(tempGrid, gem);
            matchGroupB = CheckForMatches(tempGrid, opposite);
            TempSwap(gem, opposite);
        }

        /// <summary>
        /// Patterns are tried from the last entry of MatchThreePattern.Values to the first, and the
        /// first hit wins, so later entries take precedence. Each pattern is tried at every offset
        /// that puts the trigger piece inside its bounding box. A 3 x 1 pattern, for example, is
        /// tried at x offsets 0, -1 and -2.
        /// </summary>
        MatchThreeMatchGroup CheckForMatches(Gem[,] grid, Gem triggerPiece)
        {
            if (triggerPiece == null) return null;

            for (int k = MatchThreePattern.Values.Count-1; k >= 0 ; k--)
            {
                var pattern = MatchThreePattern.Values[k];
                for (int i = 0; i < pattern.size.x; i++)
                {
                    for (int j = 0; j < pattern.size.y; j++)
                    {
                        var result = CheckPatternMatch(grid, pattern, triggerPiece, -i, -j);
                        if (result != null) return result;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Every set cell of the pattern must hold a gem of the trigger piece's colour that is not
        /// a colour bomb. An off-board cell or any mismatch rejects the whole placement. The group
        /// carries the pattern's bonus.
        /// </summary>
        MatchThreeMatchGroup CheckPatternMatch(Gem[,] grid, MatchThreePattern pattern, Gem triggerPiece, int offsetX, int offsetY)
        {
            var matchGroup = new MatchThreeMatchGroup(new List<Gem>(), triggerPiece,pattern.Bonus);
            for (int i = 0; i < pattern.size.x; i++)
            {
                for (int j = 0; j < pattern.size.y; j++)
                {
                    if (!pattern[i, j]) continue;

                    var gem = GetGridGem(grid, i + offsetX + triggerPiece.X, j + offsetY + triggerPiece.Y);
                    if (gem == null) return null;
                    if (gem.GemColor != triggerPiece.GemColor || gem.GemBonus == GemBonus.ColorBomb) return null;

                    matchGroup.gems.Add(gem);
                }
            }
            return matchGroup;
        }
        /// <summary>
        /// Only the group's trigger gem carries the bonus, so a single special spawns in its cell.
        /// Groups of four or more gems also start the first celebration state.
        /// </summary>
        void SetTriggeredFromMatchGroup(MatchThreeMatchGroup matchGroup)
        {
            for (int i = 0; i < matchGroup.gems.Count; i++)
            {
                var gem = matchGroup.gems[i];
                SetTriggered(gem, matchGroup.triggerGem == gem ? matchGroup.bonus: GemBonus.None);
            }

            if (IsBigMatch(matchGroup))
            {
                PlayCelebrateAnimation(celebrationStates[0]);
            }
        }
        /// <summary>
        /// A gem already triggered is ignored, so the first bonus assigned to it stays. A triggered
        /// gem leaves the dirty list so the collapse does not move it. ignoreBonus stops its own
        /// bonus effect from firing when it is cleared.
        /// </summary>
        void SetTriggered(Gem gem, GemBonus bonus, bool ignoreBonus = false)
        {
            if(gem.IsTriggered) return;
            if(gem.IsDirty)
            {
                gem.IsDirty = false;
                dirtyList.Remove(gem);
            }
            if (ignoreBonus)
            {
                gem.IgnoreBonus = true;
            }
            gem.IsTriggered = true;
            triggerList.Add(new MatchThreeTriggerInfo(gem, bonus));
        }

        /// <summary>
        /// The loop bound is re-read on every pass. Gems that bonus effects add while the list is
        /// walked are therefore cleared in the same pass, which makes chain reactions resolve at
        /// once. Each gem frees its cell, marks the gems above as dirty and starts its trigger
        /// animation with its list index. It then reports its colour, applies its bonus unless
        /// flagged to ignore it, and adds the per-gem score.
        /// </summary>
        IEnumerator TriggerGemsInListEnumerator()
        {
            if (triggerList.Count == 0) yield break;

            List<Routine> routines = new List<Routine>();

            for (int i = 0; i < triggerList.Count; i++)
            {
                Gem gem = triggerList[i].gem;
                SetAllGemsAboveDirty(gem);
                if (dirtyList.Contains(gem))
                {
                    dirtyList.Remove(gem);
                }
                normalGrid[gem.X, gem.Y] = null;

                routines.Add(StartPausableRoutine(gem.TriggerEnumerator(i)));

                // Colour bombs are left out of the per-colour gem counts.
                if (gem.GemBonus != GemBonus.ColorBomb)
                {
                    switch (gem.GemColor)
                    {
                        case GemColor.Yellow:
                            DispatchOnYellowGemMatch(1);
                            break;
                        case GemColor.Blue:
                            DispatchOnBlueGemMatch(1);
                            break;
                        case GemColor.Green:
                            DispatchOnGreenGemMatch(1);
                            break;
                        case GemColor.Pink:
                            DispatchOnPinkGemMatch(1);
                            break;
                        case GemColor.Orange:
                            DispatchOnOrangeGemMatch(1);
                            break;
                    }
                }

                if (!gem.IgnoreBonus)
                {
                    switch (gem.GemBonus)
                    {
                        case GemBonus.LineClearHorizontal:
                            AddRoundScoreWithPopup(MinigameSettingsSheet.MatchThree.PatternScoreLineClear, gem.transform.position);
                            DispatchOnLineClear(1);
                            TriggerRow(gem.Y);
                            break;
                        case GemBonus.LineClearVertical:
                            AddRoundScoreWithPopup(MinigameSettingsSheet.MatchThree.PatternScoreLineClear, gem.transform.position);
                            DispatchOnLineClear(1);
                            TriggerColumn(gem.X);
                            break;
                        case GemBonus.Bomb:
                            AddRoundScoreWithPopup(MinigameSettingsSheet.MatchThree.PatternScoreBomb, gem.transform.position);
                            TriggerSurroundingGems(gem);
                            break;
                        case GemBonus.ColorBomb:
                            AddRoundScoreWithPopup(MinigameSettingsSheet.MatchThree.PatternScoreColorBomb, gem.transform.position);
                            TriggerGemsWithColor(gem.GemColor);
                            break;
                    }
                }
                AddRoundScore(MinigameSettingsSheet.MatchThree.ScorePerGemClear);
            }

            yield return new WaitForRoutines(routines);
        }
        /// <summary>
        /// Non-None entries spawn a special at the cell their gem was cleared from. Clearing
        /// triggerList here is what empties it for the next pass of the loop.
        /// </summary>
        IEnumerator SpawnSpecialGemsInListEnumerator()
        {
            if (triggerList.Count == 0) yield break;
            Routine[] routines = new Routine[triggerList.Count];

            for (int i = 0; i < triggerList.Count; i++)
            {
                var trigger = triggerList[i];
                if(trigger.bonus != GemBonus.None)
                {
                    routines[i] = StartPausableRoutine(SpawnSpecialGemEnumerator(trigger.bonus, trigger.gem.GemColor, new Point(trigger.gem.X, trigger.gem.Y)));
                }
            }
            triggerList.Clear();
            yield return new WaitForRoutines(routines);
        }

        /// <summary>
        /// Returns the lowest (x) and highest (y) row of the unbroken run of the gem's colour
        /// through its cell. With matching gems at rows 2 to 4 and the gem at 3, it returns (2, 4).
        /// </summary>
        Point CheckColumn(Gem gem)
        {
            Point matchPattern = new Point(gem.Y, gem.Y);

            int yOffset = gem.Y - 1;
            while (yOffset >= 0)
            {
                Gem temp = normalGrid[gem.X, yOffset];
                if (!CompareGemColor(gem, temp)) break;
                matchPattern.x = temp.Y;
                yOffset--;
            }
            yOffset = gem.Y + 1;
            while (yOffset < GridSize.y)
            {
                Gem temp = normalGrid[gem.X, yOffset];
                if (!CompareGemColor(gem, temp)) break;
                matchPattern.y = temp.Y;
                yOffset++;
            }

            return matchPattern;
        }
        /// <summary>
        /// Same as CheckColumn along the row: x is the leftmost and y the rightmost column of the
        /// run.
        /// </summary>
        Point CheckRow(Gem gem)
        {
            Point matchPattern = new Point(gem.X, gem.X);
            int xOffset = gem.X - 1;
            while (xOffset >= 0)
            {
                Gem temp = normalGrid[xOffset, gem.Y];
                if (!CompareGemColor(gem, temp)) break;
                matchPattern.x = temp.X;
                xOffset--;
            }
            xOffset = gem.X + 1;
            while (xOffset < GridSize.x)
            {
                Gem temp = normalGrid[xOffset, gem.Y];
                if (!CompareGemColor(gem, temp)) break;
                matchPattern.y = temp.X;
                xOffset++;
            }
            return matchPattern;
        }

        bool CompareGemColor(Gem a, Gem b)
        {
            if (a == null || b == null) return false;
            return a.GemColor == b.GemColor;
        }

        /// <summary>
        /// range adds that many lines on each side: 0 clears one row and 1 clears three. Lines off
        /// the board find no gems.
        /// </summary>
        void TriggerRow(int y, int range = 0)
        {
            TriggerLine(y, range, false, gridSize.x);
        }
        void TriggerColumn(int x, int range = 0)
        {
            TriggerLine(x, range, true, gridSize.y);
        }

        /// <summary>
        /// coordinate is the row for horizontal lines and the column for vertical ones, and
        /// relativeGridSize is the line length. The effect is placed at the line's midpoint, for
        /// example column 3 on a 7-wide board, and turned 90 degrees for columns.
        /// </summary>
        void TriggerLine(int coordinate, int range, bool isVertical, int relativeGridSize)
        {
            PlayCelebrateAnimation(celebrationStates[1]);

            int middleCoordinateOfRelativeAxis = relativeGridSize / 2;

            for (int j = -range; j <= range; j++)
            {
                for (int i = 0; i < relativeGridSize; i++)
                {
                    Gem gem = null;

                    if (isVertical)
                    {
                        gem = GetGridGem(normalGrid, coordinate + j, i);
                    }
                    else
                    {
                        gem = GetGridGem(normalGrid, i, coordinate + j);
                    }

                    if (gem != null) SetTriggered(gem, GemBonus.None);
                }
            
                ParticleSystem particle = SimplePool.Spawn(triggerEffects[(int) GemBonus.LineClearVertical]);
                Vector3 position = GridToWorldPosition(middleCoordinateOfRelativeAxis, coordinate + j);

                if (isVertical)
                {
                    position = GridToWorldPosition(coordinate + j, middleCoordinateOfRelativeAxis);
                    particle.transform.localEulerAngles = new Vector3(0, 0, 90);
                }
                particle.transform.position = position;
                particle.Play();
            }
        }
        /// <summary>
        /// Colour bombs of that colour are skipped. Each cleared gem gets its own effect, tinted
        /// with gemsColor for the colour.
        /// </summary>
        void TriggerGemsWithColor(GemColor color)
        {
            PlayCelebrateAnimation(celebrationStates[2]);

            for (int i = 0; i < gridSize.x; i++)
            {
                for (int j = 0; j < gridSize.y; j++)
                {
                    Gem gem = normalGrid[i, j];
                    if (gem == null || gem.GemColor != color || gem.GemBonus == GemBonus.ColorBomb) continue;
                    SetTriggered(gem, GemBonus.None);
                    
                    ParticleSystem particle = SimplePool.Spawn(triggerEffects[(int)GemBonus.ColorBomb]);
                    var main = particle.main;
                    main.startColor = gemsColor[(int) color];
                    particle.transform.position = gem.transform.position;
                    particle.Play();

                }
            }
        }
        /// <summary>
        /// Clears the square of side 2 * range + 1 around the centre, without the centre itself.
        /// range is clamped to at least 1, so 0 still clears a 3 x 3 area. The effect is parented
        /// to the centre gem.
        /// </summary>
        void TriggerSurroundingGems(Gem centerGem, int range = 1)
        {
            PlayCelebrateAnimation(celebrationStates[1]);

            ParticleSystem particle = SimplePool.Spawn(triggerEffects[(int)GemBonus.Bomb]);
            particle.transform.SetParent(centerGem.transform);
            particle.transform.ResetLocal();
            particle.Play();

            range = Math.Max(range, 1);
            for (int i = -range; i <= range; i++)
            {
                for (int j = -range; j <= range; j++)
                {
                    Gem gem = GetGridGem(normalGrid, centerGem.X + i, centerGem.Y + j);
                    if (gem != null && gem != centerGem)
                        SetTriggered(gem, GemBonus.None);
                }
            }
        }

        /// <summary>
        /// Does nothing while any celebration state is playing, so a running cheer is never cut
        /// off.
        /// </summary>
        void PlayCelebrateAnimation(TamagotchiAnimatorState animatorState)
        {
            for (int i = 0; i < celebrationStates.Length; i++)
            {
                if (tamagotchiBehaviour.Animator.IsCurrentState(celebrationStates[i]))
                {
                    return;
                }
            }
            tamagotchiBehaviour.Animator.Play(animatorState.StateName);
        }
        bool IsBigMatch(MatchThreeMatchGroup matchGroup)
        {
            return matchGroup.gems.Count >= 4;
        }

        /// <summary>
        /// The other gem of the swap also has this colour and is replaced too. The routines are
        /// collected so that TrySwapEnumerator waits for every replacement and trigger before the
        /// action loop runs.
        /// </summary>
        void ReplaceAndTriggerGemsWithColor(GemColor color, GemBonus bonus)
        {
            for (int i = 0; i < gridSize.x; i++)
            {
                for (int j = 0; j < gridSize.y; j++)
                {
                    Gem gem = normalGrid[i, j];
                    if (gem == null || gem.GemColor != color) continue;

                    inBetweenRoutineList.Add(StartPausableRoutine(ReplaceGemEnumerator(gem, color, bonus, true, true)));
                }
            }
        }

        /// <summary>
        /// Reads every cell, so the board must be full when a double colour bomb is swapped.
        /// </summary>
        void TriggerAllPieces()
        {
            for (int i = 0; i < gridSize.x; i++)
            {
                for (int j = 0; j < gridSize.y; j++)
                {
                    Gem gem = normalGrid[i, j];
                    SetTriggered(gem, GemBonus.None);
                }
            }
        }
        void TriggerAllBonusPieces()
        {
            for (int i = 0; i < gridSize.x; i++)
            {
                for (int j = 0; j < gridSize.y; j++)
                {
                    Gem gem = normalGrid[i, j];
                    if(gem.GemBonus != GemBonus.None) SetTriggered(gem, GemBonus.None);
                }
            }
        }

        bool ContainsBonusPieces()
        {
            for (int i = 0; i < gridSize.x; i++)
            {
                for (int j = 0; j < gridSize.y; j++)
                {
                    var gem = normalGrid[i, j];
                    if (gem == null) continue;
                    if (gem.GemBonus != GemBonus.None) return true;
                }
            }
            return false;
        }

        bool ContainsEmptyCells()
        {
            for (int i = 0; i < gridSize.x; i++)
            {
                for (int j = 0; j < gridSize.y; j++)
                {
                    var gem = normalGrid[i, j];
                    if (gem == null) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The old gem goes back to the pool and a new one of the requested colour and bonus is
        /// spawned in the same cell. lastClickedGem is cleared because it may refer to the returned
        /// object. Line clears can be randomised to horizontal or vertical with equal odds. The
        /// trigger happens only after initialisation finishes; it also takes the gem back out of
        /// the dirty list.
        /// </summary>
        IEnumerator ReplaceGemEnumerator(Gem gemToReplace, GemColor color, GemBonus bonus, bool trigger = false, bool randomizeLineClears = false)
        {
            Point position = new Point(gemToReplace.X, gemToReplace.Y);

            lastClickedGem = null;

            SimplePool.Despawn(gemToReplace);

            GameObject obj = null;

            if (randomizeLineClears && (bonus == GemBonus.LineClearHorizontal || bonus == GemBonus.LineClearVertical))
            {
                if(UnityEngine.Random.value < .5f) bonus = GemBonus.LineClearVertical;
                else bonus = GemBonus.LineClearHorizontal;
            }
            switch (bonus)
            {
                case GemBonus.None:
                    obj = SimplePool.Spawn(gemPrefabs[(int)color], transform);
                    break;
                case GemBonus.LineClearHorizontal:
                    obj = SimplePool.Spawn(lineClearHorizontalGemPrefabs[(int)color], transform);
                    break;
                case GemBonus.LineClearVertical:
                    obj = SimplePool.Spawn(lineClearVerticalGemPrefabs[(int)color], transform);
                    break;
                case GemBonus.Bomb:
                    obj = SimplePool.Spawn(bombGemPrefabs[(int)color], transform);
                    break;
                case GemBonus.ColorBomb:
                    obj = SimplePool.Spawn(colorBombGemPrefab, transform);
                    break;
            }

            obj.transform.position = GridToWorldPosition(position.x, position.y);
            var gem = obj.GetComponent<Gem>();
            normalGrid[position.x, position.y] = gem;
            SetDirty(gem);
            yield return gem.InitializeEnumerator(position.x, position.y);

            if(trigger)
            {
                SetTriggered(gem, GemBonus.None);
            }
        }

        /// <summary>
        /// Returns null off the board, so callers can probe neighbours and patterns without their
        /// own bounds checks.
        /// </summary>
        public Gem GetGridGem(int x, int y)
        {
            return GetGridGem(normalGrid, x, y);
        }
        public Gem GetGridGem(Gem[,] grid, int x, int y)
        {
            if (!IsWithinBounds(x, y))
            {
                return null;
            }
            return grid[x, y];
        }
        bool IsWithinBounds(int x, int y)
        {
            if (x < 0 || x > GridRight || y < 0 || y > GridTop)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Tiles are spaced by size plus gap per index, with row 0 at the bottom. For example,
        /// tileSize (1, 1) and space (0.1, 0.1) put cell (3, 2) at (3.3, 2.2, 0). Rows at or above
        /// gridSize.y fall above the board.
        /// </summary>
        public Vector3 GridToWorldPosition(int x, int y)
        {
            return new Vector3(x * tileSize.x + space.x * x, y * tileSize.y + space.y * y, 0);
        }

        /// <summary>
        /// Leaves one move in the round and notifies the move listeners.
        /// </summary>
        [TweakAction]
        void SetMovesToOne()
        {
            currentMove = MaxMoves - 1;
            onMoveFinishedEvent.Dispatch();
        }
        /// <summary>
        /// Empty cells draw white and filled cells red. Before Start allocates the grid, the
        /// default gizmo colour is used.
        /// </summary>
        void OnDrawGizmos()
        {
            if (!showDebugGrid) return;
            for (int x = 0; x < GridSize.x; x++)
            {
                for (int y = 0; y < GridSize.y; y++)
                {
                    if (normalGrid != null)
                    {
                        if (normalGrid[x, y] == null)
                        {
                            Gizmos.color = Color.white;
                        }
                        else
                        {
                            Gizmos.color = Color.red;
                        }
                    }
                    Gizmos.DrawWireCube(GridToWorldPosition(x, y), new Vector3(tileSize.x, tileSize.y));
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            DestroyPools();
        }

        /// <summary>
        /// Empties the pools for the plain gem prefabs and the effect prefabs when the manager is
        /// destroyed.
        /// </summary>
        void DestroyPools()
        {
            // COMMON CASE
            for (int i = 0; i < gemPrefabs.Length; i++)
            {
                GameObject obj = gemPrefabs[i];
                if (obj != null)
                {
                    SimplePool.ClearPool(obj);
                }
            }

            // SPECIAL CASES
            for (int i = 0; i < triggerEffects.Length; i++)
            {
                ParticleSystem behaviour = triggerEffects[i];
                if (behaviour != null)
                {
                    SimplePool.ClearPool(behaviour);
                }
            }

            if (newSpecialBombEffect != null)
            {
                SimplePool.ClearPool(newSpecialBombEffect);
            }
        }

        /* TUTORIAL */
        public Gem[,] GetGrid()
        {
            // Returns the live board array itself, so changes made through it affect play.
            return normalGrid;
        }
        public void SetSwipeConstraint(SwipeDirection targetDirection)
        {
            allowedDirection = targetDirection;
        }
        public void ClearSwipeConstraint()
        {
            allowedDirection = null;
        }

        /// <summary>
        /// Completes on the next accepted swipe; clicks never set the flag.
        /// </summary>
        public IEnumerator WaitForPlayerMovement()
        {
            while (!swiping)
            {
                yield return null;
            }
        }
        public IEnumerator WaitForBonusGem()
        {
            while (!ContainsBonusPieces())
            {
                yield return null;
            }
        }
        /// <summary>
        /// Scans column by column from cell (0, 0) and returns the first bonus gem, or null when
        /// there is none.
        /// </summary>
        public Gem GetFirstBonusGem()
        {
            for (int i = 0; i < gridSize.x; i++)
            {
                for (int j = 0; j < gridSize.y; j++)
                {
                    Gem gem = normalGrid[i, j];
                    if (gem.GemBonus != GemBonus.None)
                    {
                        return gem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Cells are assigned when the collapse starts, so this can finish before the fall
        /// animations end.
        /// </summary>
        public IEnumerator WaitUntilBoardHasSettled()
        {
            while (ContainsEmptyCells())
            {
                yield return null;
            }
        }

        /// <summary>
        /// Each dispatch helper adds to the analytics mission counter and then raises the matching
        /// global match-three event. Pink gems are counted with the purple counter.
        /// </summary>
        private void DispatchOnLineClear(int value)
        {
            analyticsMission.IncreaseLinesClearedCount(value);
            Events.Minigame.MatchThree.OnLineClear.Dispatch(value);
        }

        private void DispatchOnLevelCompleted()
        {
            analyticsMission.IncreaseLevelsReachedCount(1);
            Events.Minigame.MatchThree.OnLevelCompleted.Dispatch();
        }

        private void DispatchOnYellowGemMatch(int value)
        {
            analyticsMission.IncreaseYellowGemsCount(value);
            Events.Minigame.MatchThree.OnYellowGemMatch.Dispatch(value);
        }

        private void DispatchOnBlueGemMatch(int value)
        {
            analyticsMission.IncreaseBlueGemsCount(value);
            Events.Minigame.MatchThree.OnBlueGemMatch.Dispatch(value);
        }

        private void DispatchOnGreenGemMatch(int value)
        {
            analyticsMission.IncreaseGreenGemsCount(value);
            Events.Minigame.MatchThree.OnGreenGemMatch.Dispatch(value);
        }

        private void DispatchOnPinkGemMatch(int value)
        {
            analyticsMission.IncreasePurpleGemsCount(value);
            Events.Minigame.MatchThree.OnPinkGemMatch.Dispatch(value);
        }

        private void DispatchOnOrangeGemMatch(int value)
        {
            analyticsMission.IncreaseOrangeGemsCount(value);
            Events.Minigame.MatchThree.OnOrangeGemMatch.Dispatch(value);
        }
    }
}
