/*
 * Tests that build each minigame's scene in code, run the engine's frame loop and drive the game
 * through pointer events and manager calls, then check state, score, coins, high scores and window
 * panels. Prefabs hang under inactive holders, and scene objects stay inactive until the
 * statically imported Set has filled their private fields by name. Engine.RunFrame, Run and
 * RunUntil then advance time until a condition holds. Every test first calls StartGameCore,
 * directly or through HideAndSeekScene, except the AR setup test, which builds its core scene
 * through CoreScene. Window tests then add OpenedWindow, which registers the environment, bundle
 * and scene services and the loading overlay it needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Graphics;
using Pelsara.Localizations;
using Pelsara.MTF.AR;
using Pelsara.MTF.AssetBundles;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Environments;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Initialization.Scenes;
using Pelsara.MTF.Minigames;
using Pelsara.MTF.Minigames.AR.HideAndSeek;
using Pelsara.MTF.Minigames.DoodlePop;
using Pelsara.MTF.Minigames.MatchThree;
using Pelsara.MTF.Minigames.MatchThree.UI;
using Pelsara.MTF.Minigames.PianoTiles;
using Pelsara.MTF.Minigames.PianoTiles.UI;
using Pelsara.MTF.Minigames.PlanetHop;
using Pelsara.MTF.Minigames.PlanetHop.UI;
using Pelsara.MTF.Minigames.Stack;
using Pelsara.MTF.Minigames.Stack.UI;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.Timelines;
using Pelsara.MTF.UI.AR;
using Pelsara.MTF.UI.Generic;
using Pelsara.MTF.UI.Minigames;
using Pelsara.MTF.UI.WindowManager;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;
using Object = UnityEngine.Object;
using static TestGame;

/// <summary>
/// Each test starts a new game core and scene, so no objects or services from one test are meant to
/// carry into the next.
/// </summary>
public class MinigameGameTests
{
    /// Data, a ready save file with its player, and an onboarding with no tutorial running. Boards and levels are
    /// drawn at random (a refill may cascade up to the round's target): a fixed seed makes each run the same.
    static void StartGameCore()
    {
        TestGame.Start();
        // Seeded after TestGame.Start and before any manager exists, so boards, rows and levels
        // come from the same sequence on every run.
        UnityEngine.Random.InitState(1);
        // Added after the seed, so any draws made while it sets up also come from the seeded
        // sequence.
        new GameObject("Onboarding").AddComponent<OnboardingService>();
    }

    /// Like a prefab asset: active itself, under an inactive holder so it takes no part in the scene.
    static GameObject Prefab(string name)
    {
        // Each call makes its own inactive holder, so no two prefabs share a parent.
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var go = new GameObject(name);
        // With worldPositionStays false the prefab keeps its zero local position under the holder.
        // Its own activeSelf stays true, so copies made from it carry that flag.
        go.transform.SetParent(holder.transform, false);
        return go;
    }

    /// The scene object of a game: filled in while inactive, then started.
    static GameObject SceneObject(string name)
    {
        // The caller fills its components with Set, then calls SetActive(true) and
        // Engine.RunFrame, so the components first run with their fields already in place.
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The position is set after parenting with worldPositionStays false, so it is relative to the
    /// parent. For example, FriendsAndHideSpots puts hint 2 of spot 1 at (1, 0, 2) in the spot's
    /// space.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 localPosition = default)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = localPosition;
        return child;
    }

    /// <summary>
    /// Every entry is a new AudioKeyReference. new AudioKeyReference[5], used for the match three
    /// trigger audio, holds nulls instead.
    /// </summary>
    static AudioKeyReference[] Audio(int count)
    {
        var audio = new AudioKeyReference[count];
        for (int i = 0; i < count; i++)
            audio[i] = new AudioKeyReference();
        return audio;
    }

    /// A minigame window as its prefab holds it (the score texts, the continue and game over panels, the rest filled in)
    /// in the UI, opened through the window manager once its game's scene is there: its environment loads behind the
    /// loading overlay, then the window takes up the scene and shows.
    static T OpenedWindow<T>(WindowID id) where T : Window
    {
        // These three services go through ReportInstanceReady before the window opens, because
        // opening it loads its environment through them.
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Environment").AddComponent<EnvironmentService>());
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Bundles").AddComponent<AssetBundleService>());
        ServiceLocator.Instance.ReportInstanceReady(new GameObject("Scenes").AddComponent<SceneLoader>());
        var overlay = new GameObject("LoadingOverlay");
        // The overlay gets its CanvasGroup through Set, because the private field is not filled on
        // its own.
        Set(overlay.AddComponent<LoadingOverlay>(), "canvasGroup", overlay.AddComponent<CanvasGroup>());
        // UI stays inactive while the window and its parts are built, so the window manager and
        // window first run fully filled when ui.SetActive(true) is called.
        var ui = SceneObject("UI");
        ui.AddComponent<Canvas>();
        // The window is named after its type, for example "PlanetHopWindow". Tests reach its parts
        // by path from it.
        var window = Child(ui, typeof(T).Name).AddComponent<T>();
        // The names built here give the paths that Part uses. "Score/Score", "Score/Coins" and
        // "Score/HighScore" lead to the three texts, and "Continue" and "GameOver" to the panels.
        var score = Child(window.gameObject, "Score").AddComponent<MinigameScoreGUI>();
        Set(score, "scoreText", Child(score.gameObject, "Score").AddComponent<StyledText>());
        Set(score, "coinsText", Child(score.gameObject, "Coins").AddComponent<StyledText>());
        Set(score, "highScoreText", Child(score.gameObject, "HighScore").AddComponent<StyledText>());
        Set(window, "minigameScore", score);
        Set(window, "continuePanel", Child(window.gameObject, "Continue"));
        Set(window, "gameOverPanel", Child(window.gameObject, "GameOver"));
        // The id is set before ScreenTests.Fill runs and before the manager is added, so the
        // window already belongs to its WindowID when the manager starts.
        ScreenTests.Fill(Set(window, "id", id));
        ui.AddComponent<TamagotchiWindowManager>();
        ui.SetActive(true);
        window.Open();
        // Opening runs through the loading overlay and the environment switch. The test waits up
        // to 5 seconds of game time for Shown, then checks that the window's environment is the
        // active one.
        RunUntil(() => window.State == WindowState.Shown, 5f);
        Assert.True(id.Environment.IsActive);
        return window;
    }

    /// <summary>
    /// The path is resolved from the window with slashes, so "Score/HighScore" gives the high score
    /// text. If no child matches, Find gives null and the test stops here with an exception.
    /// </summary>
    static GameObject Part(Component window, string path) => window.transform.Find(path).gameObject;

    /// <summary>
    /// Only the position is set and no event system is attached, which is enough for the handlers
    /// these tests call through ExecuteEvents.
    /// </summary>
    static PointerEventData Pointer(Vector2 position) => new PointerEventData(null) { position = position };

    /// <summary>
    /// The live coin balance. Tests read it before play and compare after payout.
    /// </summary>
    static int Coins => PlayerData.Instance.Currencies[CurrencyID.Coins].Value;

    // ---------------------------------------------------------------- match three

    static MatchThreeManager MatchThree()
    {
        // One gem prefab for each of the first five GemColor values, cast from 0 to 4, each with a
        // renderer on a Sprite child and its own color set.
        var gems = new GameObject[5];
        for (int i = 0; i < gems.Length; i++)
        {
            gems[i] = Prefab("Gem" + (GemColor)i);
            Child(gems[i], "Sprite").AddComponent<MeshRenderer>();
            Set(gems[i].AddComponent<Gem>(), "gemColor", (GemColor)i);
        }
        var go = SceneObject("MatchThree");
        var manager = go.AddComponent<MatchThreeManager>();
        Set(manager, "gemPrefabs", gems);
        // Five empty slots each for audio and effects, matching the five gem colors.
        Set(manager, "triggerAudio", new AudioKeyReference[5]);
        Set(manager, "triggerEffects", new ParticleSystem[5]);
        Set(manager, "newSpecialBombEffect", Prefab("NewBomb").AddComponent<ParticleSystem>());
        // A 4 by 4 board of one-unit tiles. The short collapse and swap times let moves and
        // refills settle in few frames.
        Set(manager, "gridSize", new Point(4, 4));
        Set(manager, "tileSize", Vector2.one);
        Set(manager, "collapseTime", 0.02f);
        Set(manager, "swapTime", 0.05f);
        go.SetActive(true);
        // This frame starts the manager before StartWithTutorial lays out the fixed board.
        Engine.RunFrame();
        // Columns from the left, each from the bottom: swapping the blue and orange gems of row 1
        // makes the only line of three, blue.
        manager.StartWithTutorial(new[]
        {
            GemColor.Orange, GemColor.Blue, GemColor.Green, GemColor.Pink,
            GemColor.Yellow, GemColor.Blue, GemColor.Orange, GemColor.Green,
            GemColor.Green, GemColor.Orange, GemColor.Yellow, GemColor.Orange,
            GemColor.Green, GemColor.Blue, GemColor.Pink, GemColor.Yellow,
        });
        // Waits until the fixed board is laid out and accepts input.
        RunUntil(() => manager.IsInteractable);
        return manager;
    }

    static void Swipe(Gem gem, Vector2 direction)
    {
        // Both events go straight to the gem: a begin-drag at the origin, then a drag 50 units
        // along the direction. For (-1, 0) that drag lands at (-50, 0).
        ExecuteEvents.Execute(gem.gameObject, Pointer(Vector2.zero), ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(gem.gameObject, Pointer(direction * 50f), ExecuteEvents.dragHandler);
    }

    [Fact]
    public void MatchThreeSwipeThatMakesALineScoresClearsAndRefillsTheBoard()
    {
        StartGameCore();
        var manager = MatchThree();
        // Column 3, row 1 is the blue gem on the right of the fixed board's row 1.
        Gem blue = manager.GetGridGem(3, 1);
        Assert.Equal(GemColor.Blue, blue.GemColor);

        // Moving it left swaps it with the orange gem in column 2. Row 1 becomes blue, blue, blue
        // in columns 0 to 2, the board's only line.
        Swipe(blue, new Vector2(-1f, 0f));
        // IsInteractable alone could hold before the swap starts. Adding CurrentMove == 1 waits
        // until the move has counted and the clear, refill and any cascade have settled.
        RunUntil(() => manager.IsInteractable && manager.CurrentMove == 1);

        Assert.Equal(manager.MaxMoves - 1, manager.MovesLeft);
        // At least the three blue gems clear. A cascade can only add more, so the score is checked
        // as a lower bound.
        Assert.True(manager.RoundScore >= 3 * MinigameSettingsSheet.MatchThree.ScorePerGemClear);
        // Score and RoundScore match here because this is the first round.
        Assert.Equal(manager.RoundScore, manager.Score);
        Assert.Equal(MinigameState.Playing, manager.MinigameState);
        // After the refill every cell holds a gem again.
        foreach (Gem gem in manager.GetGrid())
            Assert.NotNull(gem);
    }

    [Fact]
    public void MatchThreeOutOfMovesOffersOneContinueThenPaysTheCoinsForTheScore()
    {
        StartGameCore();
        var manager = MatchThree();
        int coins = Coins;
        // One move short of the limit, so the swipe below uses the last move and ends the round.
        Set(manager, "currentMove", manager.MaxMoves - 1);

        Swipe(manager.GetGridGem(3, 1), new Vector2(-1f, 0f));
        RunUntil(() => manager.MinigameState == MinigameState.EndedAndWaitingToContinue);
        // A continue adds ContinueMoves on top of the zero moves left, so MovesLeft equals it
        // exactly.
        manager.ContinueGame();
        Assert.Equal(MinigameSettingsSheet.MatchThree.ContinueMoves, manager.MovesLeft);

        manager.DeclineContinue();
        Assert.Equal(MinigameState.Ended, manager.MinigameState);
        // Coins are paid as the score divided by 50 in integer steps, so a score of 120 pays 2
        // coins and 49 pays none.
        Assert.Equal(coins + manager.Score / 50, Coins);
        // On a new save the first score is also the best, so the high score equals it.
        Assert.Equal(manager.Score, PlayerData.HighScores.GetHighScore(MinigameID.MatchThree));
    }

    [Fact]
    public void MatchThreeReachingTheTargetStartsTheNextLevelAndReportsItOnce()
    {
        StartGameCore();
        // Analytics has to exist before the manager, so the mission event is recorded.
        new GameObject("Analytics").AddComponent<Pelsara.MTF.Analytics.AnalyticsService>();
        var manager = MatchThree();
        // A target of 1 means the first match reaches it and the next level starts with a higher
        // target.
        Set(manager, "currentTargetScore", 1);

        Swipe(manager.GetGridGem(3, 1), new Vector2(-1f, 0f));
        // CurrentTargetScore rising above 1 shows that the next level has begun.
        RunUntil(() => manager.IsInteractable && manager.CurrentTargetScore > 1);
        manager.TryToEndGame();
        manager.DeclineContinue();

        // The last missionCompleted event recorded: the run ended on level 2 after one level was
        // completed.
        var sent = DeltaDNA.DDNA.Instance.RecordedEvents.Last(e => e.Name == "missionCompleted").Parameters;
        Assert.Equal(2, sent["finalLevelReached"]);
        Assert.Equal(1, sent["levels"]);
    }

    /// The match three window opened on its loaded scene (its environment is switched to before it shows) starts
    /// the first round at level 1 with the round's target.
    [Fact]
    public void MatchThreeWindowOpenedOnItsSceneShowsLevelOneAndTheTarget()
    {
        StartGameCore();
        var manager = MatchThree();
        var window = OpenedWindow<MatchThreeWindow>(WindowID.MinigameWindowIDs.MatchThree);
        // The level and target texts are looked up by name among the window's children.
        var level = Part(window, "currentGameLevelText").GetComponent<StyledText>();
        var target = Part(window, "startWindowTargetScoreText").GetComponent<StyledText>();

        // The texts must equal the localized format strings filled with 1 and the current target.
        Assert.Equal(LocalizationKeys.MatchThreeLevel.FormatLocalized(1), level.Text);
        Assert.Equal(LocalizationKeys.MatchThreeTargetScoreAmount.FormatLocalized(manager.CurrentTargetScore), target.Text);
    }


    // ---------------------------------------------------------------- piano tiles

    static PianoTilesManager PianoTiles()
    {
        var tile = Prefab("Tile");
        tile.AddComponent<PianoTilesTile>();
        var go = SceneObject("PianoTiles");
        var manager = go.AddComponent<PianoTilesManager>();
        // The drum machine is already on the object once the manager is added, so GetComponent
        // finds it instead of adding one.
        var drums = go.GetComponent<PianoTilesDrumMachine>();
        Set(drums, "audioMixer", new AudioMixer());
        // One beat flag per instrument, all false. The track length is one beat.
        Set(drums, "beats", new bool[PianoTilesDrumMachine.INSTRUMENT_COUNT]);
        drums.BeatTrackLength = 1;
        Set(manager, "tilePrefab", tile.GetComponent<PianoTilesTile>());
        Set(manager, "gridSize", new Point(4, 4));
        go.SetActive(true);
        Engine.RunFrame();
        return manager;
    }

    [Fact]
    public void PianoTilesTapScoresAWrongTileOffersTheContinueAndAMissedTileEndsTheRun()
    {
        StartGameCore();
        var manager = PianoTiles();

        // A pointer-down on the first tile starts the run and scores 1.
        ExecuteEvents.Execute(manager.GetFirstTile().gameObject, Pointer(Vector2.zero), ExecuteEvents.pointerDownHandler);
        Assert.Equal(MinigameState.Playing, manager.MinigameState);
        Assert.Equal(1, manager.Score);

        // Lets the rows move on before the next tap.
        Run(1.2f);
        PianoTilesTile next = manager.GetFirstUnclearedTile();
        // The neighbour column in the same row wraps, so a tile in column 3 picks column 0. The
        // chosen tile is therefore never the correct one.
        PianoTilesTile wrong = next.TileRow.Tiles[(next.Column + 1) % 4];
        wrong.Tap();
        RunUntil(() => manager.MinigameState == MinigameState.EndedAndWaitingToContinue);

        manager.ContinueGame();
        // The continue finishes over a few frames; HasContinued marks that play has resumed.
        RunUntil(() => manager.HasContinued);
        manager.GetFirstUnclearedTile().Tap();
        Assert.Equal(MinigameState.Playing, manager.MinigameState);
        Assert.Equal(2, manager.Score);

        bool ended = false;
        // Subscribed only after the continue, so it catches the second end: with no more taps, a
        // tile goes by untapped.
        manager.OnGameEndedEvent += () => ended = true;
        RunUntil(() => ended, 60f);
        // The run's best score was 2, and it is saved as the high score.
        Assert.Equal(2, PlayerData.HighScores.GetHighScore(MinigameID.PianoTiles));
    }

    /// Ten notes in turn, worth a coin (new rows come as the cleared ones scroll out), then a wrong tile.
    static void TenNotesThenAWrongTile(PianoTilesManager manager)
    {
        while (manager.Score < 10)
        {
            // There may be no uncleared tile on screen while new rows come in, so ?. skips the tap
            // and the frame lets rows advance.
            manager.GetFirstUnclearedTile()?.Tap();
            Engine.RunFrame();
        }
        // After the tenth note, waits for a new row before choosing the wrong tile beside its next
        // tile.
        RunUntil(() => manager.GetFirstUnclearedTile() != null);
        PianoTilesTile next = manager.GetFirstUnclearedTile();
        // The same wrap as (Column + 1) % 4 above, so the tap always misses.
        next.TileRow.Tiles[(next.Column + 1) % 4].Tap();
    }

    [Fact]
    public void PianoTilesWindowAnswersAWrongTileWithTheContinueWhoseDeclineEndsTheGamePaysAndSavesTheHighScore()
    {
        StartGameCore();
        var manager = PianoTiles();
        var window = OpenedWindow<PianoTilesWindow>(WindowID.MinigameWindowIDs.PianoTiles);
        int coins = Coins;
        TenNotesThenAWrongTile(manager);
        // The continue panel shows only after the wrong tile's delay, so the test waits for it.
        RunUntil(() => Part(window, "Continue").activeSelf);

        // Declining through the window ends the game, shows GameOver, pays the run's coins and
        // writes the high score.
        window.DeclineContinue();
        Assert.Equal(MinigameState.Ended, manager.MinigameState);
        Assert.True(Part(window, "GameOver").activeSelf);
        Assert.True(manager.TotalCoins >= 1);
        Assert.Equal(coins + manager.TotalCoins, Coins);
        Assert.Equal(10, PlayerData.HighScores.GetHighScore(MinigameID.PianoTiles));
        // The high score text shows the saved 10.
        Assert.Equal("10", Part(window, "Score/HighScore").GetComponent<StyledText>().Text);
    }

    /// Back in the half second between a wrong tile and the continue offer still ends the game.
    [Fact]
    public void PianoTilesBackRightAfterAWrongTileEndsTheGamePaysAndSavesTheHighScore()
    {
        StartGameCore();
        var manager = PianoTiles();
        var window = OpenedWindow<PianoTilesWindow>(WindowID.MinigameWindowIDs.PianoTiles);
        int coins = Coins;
        TenNotesThenAWrongTile(manager);

        // Back is pressed before the continue panel appears. The checks below show the game still
        // pays and saves as a declined continue does.
        window.OnWindowBackPressed();
        Assert.True(manager.TotalCoins >= 1);
        Assert.Equal(coins + manager.TotalCoins, Coins);
        Assert.Equal(10, PlayerData.HighScores.GetHighScore(MinigameID.PianoTiles));
    }

    /// Rows past the coin cooldown carry a coin at the sheet's chance.
    [Fact]
    public void PianoTilesRowsPastTheCooldownCarryACoinAtTheSheetsChance()
    {
        StartGameCore();
        var manager = PianoTiles();
        // Reseeded after setup, so the 200 spawns below draw from a fixed sequence.
        UnityEngine.Random.InitState(7);
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        MethodInfo spawn = typeof(PianoTilesManager).GetMethod("SpawnSingleTileRow", flags);
        // The private row list. The newest spawned row is its last entry.
        var rows = (List<PianoTilesTileRow>)typeof(PianoTilesManager).GetField("tileRows", flags).GetValue(manager);
        int withCoin = 0;
        for (int i = 0; i < 200; i++)
        {
            // Before each spawn the cooldown is set past CoinCooldown, so every row is eligible
            // and only the chance decides.
            Set(manager, "currentCoinCooldown", MinigameSettingsSheet.PianoTiles.CoinCooldown + 1);
            // The private spawner is called by reflection with seven arguments, in the order its
            // signature takes them.
            spawn.Invoke(manager, new object[] { 0, false, false, 1, false, false, null });
            if (rows[rows.Count - 1].NumberOfCoins > 0)
                withCoin++;
        }
        // The share of coin rows must lie within 0.1 of the sheet's chance. With a chance of 0.25,
        // anything from 30 to 70 coin rows in 200 passes.
        Assert.InRange(withCoin / 200f, MinigameSettingsSheet.PianoTiles.ChanceForCoin - 0.1f, MinigameSettingsSheet.PianoTiles.ChanceForCoin + 0.1f);
    }

    // ---------------------------------------------------------------- planet hop

    static GameObject Planet(bool first)
    {
        var planet = Prefab(first ? "FirstPlanet" : "Planet");
        // The planet's collider is a trigger, so the player enters it instead of bouncing off.
        planet.AddComponent<CircleCollider2D>().isTrigger = true;
        var behaviour = planet.AddComponent<PlanetHopPlanet>();
        Set(behaviour, "attractor", Child(planet, "Attractor"));
        Set(behaviour, "graphic", Child(planet, "Graphic").transform);
        // Only the planet in the manager's first part gets this flag; the repeating part's planet
        // does not.
        Set(behaviour, "firstPlanet", first);
        return planet;
    }

    static GameObject LevelPart(GameObject planet, Vector3 planetPosition)
    {
        var part = Prefab("Part");
        var levelPart = part.AddComponent<PlanetHopLevelPart>();
        Set(levelPart, "spawnPoints", new[]
        {
            new PlanetHopLevelPart.SpawnPoint { point = Child(part, "Point", planetPosition).transform, prefab = planet, linkedPrefabs = new GameObject[0] }
        });
        return part;
    }

    /// The pet lands on the first planet; each part holds one planet six units up.
    static PlanetHopManager PlanetHop(out PlanetHopPlayer hopper)
    {
        var part = LevelPart(Planet(false), new Vector3(0f, 6f, 0f));
        var player = Prefab("Player");
        // With no gravity the pet moves only under the game's own forces. The 0.3 radius is its
        // collider.
        player.AddComponent<Rigidbody2D>().gravityScale = 0f;
        player.AddComponent<CircleCollider2D>().radius = 0.3f;
        player.AddComponent<PlanetHopPlayer>();
        var pivot = new GameObject("Pivot");
        // The camera sits 10 units back from its pivot, which the manager gets as cameraPivot.
        var camera = Child(pivot, "Camera", new Vector3(0f, 0f, -10f)).AddComponent<Camera>();

        var go = SceneObject("PlanetHop");
        var manager = go.AddComponent<PlanetHopManager>();
        Set(manager, "firstPlanet", LevelPart(Planet(true), Vector3.zero));
        // The same part serves as normal, difficult and starter part, so every next planet is the
        // same kind of planet 6 units further up.
        Set(manager, "normalLevelParts", new[] { part });
        Set(manager, "difficultLevelParts", new[] { part });
        Set(manager, "starterLevelParts", new[] { part });
        Set(manager, "cameraPivot", pivot.transform);
        Set(manager, "gameCamera", camera);
        Set(manager, "playerObject", player);
        Set(manager, "pickupParticle", Prefab("Particle"));
        go.SetActive(true);
        Engine.RunFrame();

        // The spawned player is a copy of the Player prefab, found once the first frame has run.
        var found = Object.FindObjectOfType<PlanetHopPlayer>();
        RunUntil(() => found.AttachedPlanet != null);
        // An extra second lets the pet settle on the first planet before the test taps.
        Run(1f);
        hopper = found;
        return manager;
    }

    [Fact]
    public void PlanetHopJumpReachesTheNextPlanetAFallOffersTheContinueWhichPutsThePetBack()
    {
        StartGameCore();
        PlanetHopPlayer hopper;
        var manager = PlanetHop(out hopper);
        PlanetHopPlanet start = hopper.AttachedPlanet;

        manager.OnUserTap();
        Assert.Equal(MinigameState.Playing, manager.MinigameState);
        // The jump ends when the pet attaches to a planet other than the start one, which scores
        // 1.
        RunUntil(() => hopper.AttachedPlanet != null && hopper.AttachedPlanet != start);
        Assert.Equal(1, manager.Score);
        PlanetHopPlanet reached = hopper.AttachedPlanet;

        // Straight after landing the pet stands on the planet's lower side: jumping falls away.
        Run(1f);
        manager.OnUserTap();
        RunUntil(() => manager.MinigameState == MinigameState.EndedAndWaitingToContinue);
        Assert.True(hopper.IsDead);

        // The continue puts the pet back on the last planet reached and resumes play.
        manager.ContinueGame();
        Assert.Same(reached, hopper.AttachedPlanet);
        Assert.Equal(MinigameState.Playing, manager.MinigameState);
        manager.OnUserTap();
        // After the continue a new jump still scores, taking the score to 2.
        RunUntil(() => hopper.AttachedPlanet != null && hopper.AttachedPlanet != reached);
        Assert.Equal(2, manager.Score);
    }

    [Fact]
    public void MinigameWindowTapPlaysPauseOnBackContinueForDiamondsAndExitEndsTheGame()
    {
        StartGameCore();
        PlanetHopPlayer hopper;
        var manager = PlanetHop(out hopper);
        var window = OpenedWindow<PlanetHopWindow>(WindowID.MinigameWindowIDs.PlanetHop);
        var windowObject = window.gameObject;
        var scoreText = Part(window, "Score/Score").GetComponent<StyledText>();
        var continuePanel = Part(window, "Continue");
        var gameOverPanel = Part(window, "GameOver");

        // A pointer-down on the window acts as a tap on the game.
        ExecuteEvents.Execute(windowObject, Pointer(Vector2.zero), ExecuteEvents.pointerDownHandler);
        RunUntil(() => manager.Score == 1);
        Assert.Equal("1", scoreText.Text);
        // The first Back pauses the game and the second resumes it.
        window.OnWindowBackPressed();
        Assert.True(manager.IsPaused);
        window.OnWindowBackPressed();
        Assert.Equal(MinigameState.Playing, manager.MinigameState);

        Run(1f);
        ExecuteEvents.Execute(windowObject, Pointer(Vector2.zero), ExecuteEvents.pointerDownHandler);
        RunUntil(() => continuePanel.activeSelf);
        // With too few diamonds the continue is refused.
        window.ContinueWithDiamonds();
        Assert.True(continuePanel.activeSelf);
        Assert.Equal(MinigameState.EndedAndWaitingToContinue, manager.MinigameState);
        // Exactly the price is added, so paying it leaves 0. This also shows the balance was 0
        // before.
        PlayerData.Instance.Currencies[CurrencyID.Diamonds].Add(window.ContinuePrice.Amount);
        window.ContinueWithDiamonds();
        Assert.False(continuePanel.activeSelf);
        Assert.Equal(0, PlayerData.Instance.Currencies[CurrencyID.Diamonds].Value);

        // Exiting while playing ends the game and shows GameOver.
        window.Exit();
        Assert.Equal(MinigameState.Ended, manager.MinigameState);
        Assert.True(gameOverPanel.activeSelf);
    }

    // ---------------------------------------------------------------- stack

    static StackPlatform StackPlatformPrefab()
    {
        var cutoff = Prefab("Cutoff");
        cutoff.AddComponent<MaterialProperties>();
        cutoff.AddComponent<StackCutoff>();
        var go = Prefab("Platform");
        var mesh = Child(go, "Mesh");
        // The mesh bounds are 0.5 by 0.1 by 0.5. With the platform's scale of 2 on x and z, each
        // platform covers 1 by 1 units.
        mesh.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(0.5f, 0.1f, 0.5f)) };
        mesh.AddComponent<MeshRenderer>();
        mesh.AddComponent<MaterialProperties>();
        go.transform.localScale = new Vector3(2f, 1f, 2f);
        var platform = go.AddComponent<StackPlatform>();
        // The cutoff prefab is used as the platform's defaultCutoff, and the cut particle prefab
        // is set alongside it.
        Set(platform, "defaultCutoff", cutoff);
        Set(platform, "particleCut", Prefab("CutParticle"));
        return platform;
    }

    static StackManager Stack()
    {
        var go = SceneObject("Stack");
        var manager = go.AddComponent<StackManager>();
        var perfect = new GameObject[4];
        // Four perfect-landing particle prefabs, matching the four perfect-landing audio entries
        // set below.
        for (int i = 0; i < perfect.Length; i++)
        {
            perfect[i] = Prefab("Perfect" + i);
            perfect[i].AddComponent<ParticleSystem>();
        }
        var music = new GameObject("Music");
        music.AddComponent<AudioSource>();
        Set(manager, "platforms", new[] { StackPlatformPrefab() });
        Set(manager, "cameraPivot", new GameObject("Pivot"));
        Set(manager, "gameCamera", new GameObject("Camera").AddComponent<Camera>());
        Set(manager, "particleStackPerfectPrefab", perfect);
        Set(manager, "perfectLanding", Audio(4));
        Set(manager, "sequenceStackCherry", Prefab("Cherry"));
        Set(manager, "backgroundMusicPlayer", music.AddComponent<Pelsara.Framework.Audio.AudioPlayer>());
        // Two platforms are spawned ahead. The 1.5 limit sets the sweep from 1.5 to -1.5.
        Set(manager, "amountPrespawnedPlatforms", 2);
        Set(manager, "maxPlatformDistanceFromCenter", 1.5f);
        go.SetActive(true);
        Engine.RunFrame();
        return manager;
    }

    [Fact]
    public void StackTapsStackPlatformsUntilOneMissesWhichEndsTheGame()
    {
        StartGameCore();
        var manager = Stack();

        // The platform scales in, then sweeps from 1.5 to -1.5 in two seconds: a second later it is
        // about over the one below.
        manager.SetIsIntroPlaying(false);
        Run(1.35f);
        manager.OnUserTap();
        Assert.Equal(MinigameState.Playing, manager.MinigameState);
        // One stacked platform scores BaseScore.
        Assert.Equal(MinigameSettingsSheet.Stack.BaseScore, manager.Score);

        // The next platform starts at the far end of its path: stopped at once it misses.
        manager.OnUserTap();
        Assert.Equal(MinigameState.EndedAndWaitingToContinue, manager.MinigameState);
        // After declining, the end runs over several frames; the test allows up to 10 seconds for
        // Ended.
        manager.DeclineContinue();
        RunUntil(() => manager.MinigameState == MinigameState.Ended, 10f);
        Assert.Equal(manager.Score, PlayerData.HighScores.GetHighScore(MinigameID.Stack));
    }

    [Fact]
    public void StackWindowTapsStackPlatformsAfterTheIntroAndADeclinedContinueEndsTheGamePaysAndSavesTheHighScore()
    {
        StartGameCore();
        // A player who has played before: the save holds the Stack tutorial done.
        Pelsara.Framework.Services.Services.SaveFileService.SetBool("TutorialID/Played/" + TutorialID.Stack.EnumItemGuid, true);
        var manager = Stack();
        var window = OpenedWindow<StackWindow>(WindowID.MinigameWindowIDs.Stack);
        int coins = Coins;
        Action tap = () => ExecuteEvents.Execute(window.gameObject, Pointer(Vector2.zero), ExecuteEvents.pointerDownHandler);

        // After the intro the platform scales in, then sweeps its three units in two seconds: dropped a
        // little before it is over the one below, each platform stacks, cut.
        RunUntil(() => !window.IsGameIntroRunning);
        // These 0.35 seconds plus the first 0.9 below match the 1.25 seconds the test after this
        // one waits before its first drop.
        Run(0.35f);
        for (int i = 0; i < 6; i++)
        {
            // The sweep covers 3 units in 2 seconds, 1.5 units a second. After 0.9 seconds a
            // platform has moved 1.35 units, so it stops about 0.15 from the centre, inside the
            // one-unit platform below, and is cut.
            Run(0.9f);
            tap();
        }
        // Six cut platforms each score BaseScore.
        Assert.Equal(6 * MinigameSettingsSheet.Stack.BaseScore, manager.Score);

        // The next platform starts at the far end of its path: dropped at once it misses.
        tap();
        RunUntil(() => Part(window, "Continue").activeSelf);
        window.DeclineContinue();
        RunUntil(() => Part(window, "GameOver").activeSelf, 10f);
        Assert.True(manager.TotalCoins >= 1);
        Assert.Equal(coins + manager.TotalCoins, Coins);
        Assert.Equal(manager.Score, PlayerData.HighScores.GetHighScore(MinigameID.Stack));
        // The high score text shows the saved score as a number.
        Assert.Equal(manager.Score.ToString(), Part(window, "Score/HighScore").GetComponent<StyledText>().Text);
    }

    /// "No thanks" pressed twice on the continue offer ends the game once: one cherry.
    [Fact]
    public void StackNoThanksPressedTwiceEndsTheGameOnce()
    {
        StartGameCore();
        Pelsara.Framework.Services.Services.SaveFileService.SetBool("TutorialID/Played/" + TutorialID.Stack.EnumItemGuid, true);
        var manager = Stack();
        var window = OpenedWindow<StackWindow>(WindowID.MinigameWindowIDs.Stack);
        // A No Thanks button is added under the Continue panel, and each click calls
        // DeclineContinue.
        var noThanks = Child(Part(window, "Continue"), "NoThanks").AddComponent<UnityEngine.UI.Button>();
        noThanks.onClick.AddListener(window.DeclineContinue);

        // The first platform stacks when dropped over the one below; the next, at the far end of its path, misses.
        RunUntil(() => !window.IsGameIntroRunning);
        Run(1.25f);
        ExecuteEvents.Execute(window.gameObject, Pointer(Vector2.zero), ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(window.gameObject, Pointer(Vector2.zero), ExecuteEvents.pointerDownHandler);
        RunUntil(() => Part(window, "Continue").activeSelf);
        ExecuteEvents.Execute(noThanks.gameObject, Pointer(Vector2.zero), ExecuteEvents.pointerClickHandler);
        // Clicked twice. The single Cherry clone checked below shows the end sequence ran only
        // once.
        ExecuteEvents.Execute(noThanks.gameObject, Pointer(Vector2.zero), ExecuteEvents.pointerClickHandler);
        RunUntil(() => Part(window, "GameOver").activeSelf, 10f);
        // Instantiate names copies with "(Clone)", so this counts cherry sequences created under
        // the manager.
        Assert.Single(manager.transform.Cast<Transform>(), child => child.name == "Cherry(Clone)");
    }

    // ---------------------------------------------------------------- doodle pop

    [Fact]
    public void DoodlePopPairTapScoresAndWrongTapsCostTheLivesUntilTheContinueIsOffered()
    {
        StartGameCore();
        var sprites = new SpriteInfo[6];
        for (int i = 0; i < sprites.Length; i++)
            sprites[i] = new SpriteInfo((Sprite)Activator.CreateInstance(typeof(Sprite), true), SpriteInfo.Type.Food);
        var item = Prefab("Doodle");
        var box = item.AddComponent<BoxCollider2D>();
        item.AddComponent<SpriteRenderer>();
        item.AddComponent<Rigidbody2D>().gravityScale = 0f;
        // The item's box collider is set on its own private field.
        Set(item.AddComponent<DoodlePopItem>(), "boxCollider2D", box);
        var effect = Prefab("Effect");
        effect.AddComponent<ParticleSystem>();
        // One effect controller is used for match, explosion and coin pick-up effects.
        var effectController = effect.AddComponent<ParticleSystemController>();

        var go = SceneObject("DoodlePop");
        var controllerObject = Child(go, "Items");
        var controller = controllerObject.AddComponent<DoodlePopItemController>();
        Set(controller, "spriteInfos", sprites);
        Set(controller, "itemTemplate", item.GetComponent<DoodlePopItem>());
        Set(controller, "doodlePopItemMaterial", new Material());
        Set(controller, "glowHintObject", Prefab("Glow"));
        Set(controller, "matchPairEffectPrefab", effectController);
        Set(controller, "explosionEffectPrefab", effectController);
        var manager = go.AddComponent<DoodlePopManager>();
        Set(manager, "coinSprite", (Sprite)Activator.CreateInstance(typeof(Sprite), true));
        var camera = Child(go, "Camera").AddComponent<Camera>();
        Set(manager, "gameCamera", camera);
        // The same camera object is both the game camera and the minigame camera.
        Set(manager, "minigameCamera", camera.gameObject.AddComponent<MinigameCamera>());
        Set(manager, "doodlePopItemController", controller);
        Set(manager, "coinPickUpEffectPrefab", effectController);
        var spiral = Child(go, "Spiral");
        spiral.AddComponent<Animation>();
        // Set returns the component it filled, so the spiral controller gets its Animation and is
        // then passed to the manager.
        Set(manager, "spiralEffectController", Set(spiral.AddComponent<SpiralEffectController>(), "animation", spiral.GetComponent<Animation>()));
        go.SetActive(true);
        Engine.RunFrame();

        bool started = false;
        // StartEnumerator runs as a routine; Wait sets the flag once it has finished.
        Pelsara.Framework.Routines.Routine.Start(Wait(manager.StartEnumerator(), () => started = true));
        RunUntil(() => started);
        Assert.Equal(MinigameState.Playing, manager.MinigameState);

        // Looks for an active item that forms a pair, leaving out the template prefab's own item.
        DoodlePopItem pair = Array.Find(Object.FindObjectsOfType<DoodlePopItem>(), d => d.gameObject.activeSelf && d != item.GetComponent<DoodlePopItem>() && controller.IsPair(d));
        ExecuteEvents.Execute(pair.gameObject, Pointer(Vector2.zero), ExecuteEvents.pointerDownHandler);
        RunUntil(() => manager.PairsFound == 1);
        Assert.Equal(MinigameSettingsSheet.DoodlePop.BasicScore, manager.Score);

        // The bonus coin (its countdown run short here) leaves after its time on screen; a pair tapped meanwhile counts.
        FieldInfo coinField = typeof(DoodlePopManager).GetField("coinItem", BindingFlags.Instance | BindingFlags.NonPublic);
        // The coin countdown is cut to 0.01 seconds, so the coin appears within a frame or two.
        Set(manager, "timeTillCoinSpawn", 0.01f);
        RunUntil(() => coinField.GetValue(manager) != null);
        var coin = (DoodlePopItem)coinField.GetValue(manager);
        // The coin's scale is used to follow its life: at least 0.149 means it has grown in, and
        // below 0.149 again means it is leaving.
        RunUntil(() => coin.transform.localScale.x >= 0.149f);
        // Allows a quarter more than SpecialCoinsTimeOnScreen, plus one second.
        RunUntil(() => coin.transform.localScale.x < 0.149f, MinigameSettingsSheet.DoodlePop.SpecialCoinsTimeOnScreen * 1.25f + 1f);
        // The coin is left out, so only a real pair is tapped while the coin is leaving.
        pair = Array.Find(Object.FindObjectsOfType<DoodlePopItem>(), d => d.gameObject.activeSelf && d != item.GetComponent<DoodlePopItem>() && d != coin && controller.IsPair(d));
        ExecuteEvents.Execute(pair.gameObject, Pointer(Vector2.zero), ExecuteEvents.pointerDownHandler);
        RunUntil(() => manager.PairsFound == 2);
        // The coin field empties once the coin has gone.
        RunUntil(() => coinField.GetValue(manager) == null);

        while (manager.Lives > 0)
        {
            int lives = manager.Lives;
            // Each pass taps an active item that is not a pair, which costs one life.
            DoodlePopItem single = Array.Find(Object.FindObjectsOfType<DoodlePopItem>(), d => d.gameObject.activeSelf && d != item.GetComponent<DoodlePopItem>() && !controller.IsPair(d));
            single.OnPointerDown(Pointer(Vector2.zero));
            RunUntil(() => manager.Lives < lives);
            // A pause of 1.5 seconds between wrong taps before the next one.
            Run(1.5f);
        }
        // With no lives left, the game offers the continue.
        RunUntil(() => manager.MinigameState == MinigameState.EndedAndWaitingToContinue);
    }

    // ---------------------------------------------------------------- hide and seek

    static GameObject MeshPrefab(string name)
    {
        var go = Prefab(name);
        // Coin and clock share this shape: a 0.2-unit cube mesh with a renderer.
        go.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f)) };
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// The AR hide-and-seek scene: the camera, the main pet's start, five item spots in view (one behind a wall) and
    /// the manager with its hint marks and prefabs.
    static (HideAndSeekManager, HiddenItem[]) HideAndSeekScene()
    {
        StartGameCore();
        var cameraObject = SceneObject("Camera");
        cameraObject.AddComponent<Camera>();
        // The camera object stays inactive until its controller has its aspect camera.
        Set(cameraObject.AddComponent<CameraController>(), "aspectCamera", cameraObject.AddComponent<AspectCamera>());
        cameraObject.SetActive(true);
        var locator = new GameObject("Locator").AddComponent<LocatorService>();
        var mainTama = Child(new GameObject("MainTamaStart"), "MainTama");
        Set(mainTama.AddComponent<WalkingController>(), "navMeshAgent", mainTama.AddComponent<NavMeshAgent>());
        // The main pet is registered where the game looks for its start location.
        locator.RegisterLocation(LocationID.ARMainTamaInHideAndSeek, mainTama.transform);
        var items = new HiddenItem[5];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new GameObject("Spot" + i).AddComponent<HiddenItem>();
            // The five spots are at x = -1, -0.5, 0, 0.5 and 1, all at z = 4.
            items[i].transform.position = new Vector3(-1f + 0.5f * i, 0f, 4f);
        }
        // The wall is on the hiding-blocker layer at z = 2 and spans x 0.4 to 0.6. A straight line
        // from the camera at the origin to spot 4 (x = 1) crosses z = 2 at x = 0.5, inside the
        // wall. The line to spot 3 crosses at x = 0.25, clear of it.
        var blocker = new GameObject("Wall") { layer = Layers.HIDING_BLOCKER }.AddComponent<BoxCollider>();
        blocker.transform.position = new Vector3(0.5f, 0f, 2f);
        blocker.size = new Vector3(0.2f, 1f, 0.2f);

        var go = SceneObject("HideAndSeek");
        var manager = go.AddComponent<HideAndSeekManager>();
        // The hint marks animate themselves in and out.
        Set(manager, "questionMark", Child(go, "?").AddComponent<Animator>().gameObject);
        Set(manager, "exclamationMark", Child(go, "!").AddComponent<Animator>().gameObject);
        Set(manager, "coinPrefab", MeshPrefab("Coin"));
        Set(manager, "clockPrefab", MeshPrefab("Clock"));
        Set(manager, "coinFoundParticlesPrefab", Prefab("CoinParticles"));
        Set(manager, "clockFoundParticlesPrefab", Prefab("ClockParticles"));
        go.SetActive(true);
        Engine.RunFrame();
        return (manager, items);
    }

    [Fact]
    public void HideAndSeekTapFindsWhatIsInViewTheClockRunsAndOneContinueGivesTimeBack()
    {
        var (manager, items) = HideAndSeekScene();
        int found = 0;
        manager.OnFindableFoundEvent += findable => found++;

        // Initialize, set up the level, then start it, in this order, as the tests do before play.
        manager.InitializeGame();
        manager.SetupStartOfNewLevel();
        manager.StartLevel();
        Assert.Equal(MinigameState.Playing, manager.MinigameState);
        // The clock starts at StartingTime, less at most 0.1 seconds of elapsed frames.
        Assert.InRange(manager.TotalSecondsLeft, manager.StartingTime - 0.1f, manager.StartingTime);

        ExecuteEvents.Execute(items[0].gameObject, Pointer(Vector2.zero), ExecuteEvents.pointerClickHandler);
        // Spot 4 is behind the wall, so this click finds nothing and only one find is reported.
        ExecuteEvents.Execute(items[4].gameObject, Pointer(Vector2.zero), ExecuteEvents.pointerClickHandler);
        Assert.True(items[0].Found && (items[0].IsCoin || items[0].IsClock));
        Assert.False(items[4].Found);
        Assert.Equal(1, found);

        Run(1f);
        // After one second the clock is about 1 second lower; the window allows 0.9 to 1.2.
        Assert.InRange(manager.TotalSecondsLeft, manager.StartingTime - 1.2f, manager.StartingTime - 0.9f);
        manager.TryToEndGame();
        Assert.Equal(MinigameState.EndedAndWaitingToContinue, manager.MinigameState);
        float left = manager.TotalSecondsLeft;
        manager.ContinueGame();
        // The continue adds more than 10 seconds to the time left at the end.
        manager.ContinuePlaying();
        Assert.Equal(MinigameState.Playing, manager.MinigameState);
        Assert.True(manager.TotalSecondsLeft > left + 10f);

        manager.TryToEndGame();
        // A second end offers no continue and ends the game.
        Assert.Equal(MinigameState.Ended, manager.MinigameState);
    }

    /// The AR setup's always-show tutorial ends with its window: placing the town opens hide-and-seek, whose tutorial
    /// then starts.
    [Fact]
    public void PlacingTheTownInTheARSetupOpensHideAndSeekWithItsTutorial()
    {
        ARSetupWindow setup = null;
        // CoreScene's callback puts an ARSetupWindow on the ARSetup window's object, and Fill
        // returns it for the test. The types listed are the services the scene gets.
        CoreScene(windows => setup = ScreenTests.Fill(windows.First(window => window.ID == WindowID.ARSetup).gameObject.AddComponent<ARSetupWindow>()),
            typeof(SceneLoader), typeof(AssetBundleService), typeof(EnvironmentService), typeof(OnboardingService), typeof(ARService));
        // The AR town's scene holds the anchor.
        new GameObject("PlaneAnchor").AddComponent<PlaneAnchorService>();
        WindowID.ARSetup.Window.Open();
        // Waits until the overlay has gone and the setup window is shown, so its tutorial has
        // started.
        RunUntil(() => !LoadingOverlay.Instance.IsShowing && WindowID.ARSetup.Window.State == WindowState.Shown, 5f);
        Assert.True(TutorialID.SetupAR.IsActive);

        ((TextGenericButtonSubprefab)typeof(ARSetupWindow).GetField("placeButtonSubprefab", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(setup)).Instance.OnPointerClick(null);
        RunUntil(() => WindowID.MinigameWindowIDs.HideAndSeek.Window.State == WindowState.Shown, 5f);
        Assert.True(TutorialID.HideAndSeek.IsActive);
    }

    /// The window opened on the loaded scene runs the game loop: level 1 counts down, then plays.
    [Fact]
    public void HideAndSeekWindowOpenedOnItsSceneCountsDownLevelOneThenPlays()
    {
        var (manager, _) = HideAndSeekScene();
        var window = OpenedWindow<HideAndSeekWindow>(WindowID.MinigameWindowIDs.HideAndSeek);

        Assert.Equal(1, manager.Level);
        // Right after the window shows, level 1's countdown reads "3".
        Assert.Equal("3", Part(window, "countdownText").GetComponent<StyledText>().Text);
        RunUntil(() => manager.MinigameState == MinigameState.Playing, 5f);
    }

    /// Friends and their hide spots, each spot with its hint spots for 1 to 3 stars and its sequences.
    static void FriendsAndHideSpots(int friends, int spots)
    {
        var art = Prefab("Pet");
        art.AddComponent<TamagotchiBehaviour>();
        // Every TamagotchiID uses the same pet art prefab.
        SetPetArt(Array.ConvertAll(TamagotchiID.Values.ToArray(), id => ((TamagotchiID)id, art)));
        for (int i = 0; i < friends; i++)
        {
            var friend = new GameObject("Friend" + i).AddComponent<HidingTamagotchiBehaviour>();
            Set(friend, "tamagotchiVisual", Child(friend.gameObject, "Visual").AddComponent<TamagotchiVisual>());
        }
        for (int i = 0; i < spots; i++)
        {
            var spot = new GameObject("HideSpot" + i).AddComponent<ARHideSpot>();
            var hints = new List<Transform>();
            for (int stars = 1; stars <= 3; stars++)
                hints.Add(Child(spot.gameObject, "Hint" + stars, new Vector3(i, 0f, 4f - stars)).transform);
            Set(spot, "hintTransforms", hints);
            var sequence = Prefab("Sequence");
            sequence.AddComponent<PlayableDirector>().playableAsset = ScriptableObject.CreateInstance<TimelineAsset>();
            sequence.AddComponent<HiddenTamagotchiSequenceController>();
            sequence.AddComponent<TamagotchiInSequence>();
            // The same sequence prefab serves as both the hidden and the found sequence.
            Set(Set(spot, "hiddenSequencePrefab", sequence), "foundSequencePrefab", sequence);
        }
    }

    [Fact]
    public void HideAndSeekHintsLeadThePetToTheHiddenFriendUpToTheExclamationMark()
    {
        var (manager, _) = HideAndSeekScene();
        FriendsAndHideSpots(2, 2);
        bool exclamation = false;
        manager.OnMarkExclamationShowEvent += () => exclamation = true;

        manager.InitializeGame();
        manager.SetupStartOfNewLevel();
        manager.StartLevel();
        // A hint each TimeBeforeHint seconds: three stars, then "?" at two, then "!" at one.
        RunUntil(() => exclamation, 3 * MinigameSettingsSheet.ARHideAndSeek.TimeBeforeHint);
    }

    /// Level 1 looks for two friends, but a town with few placed items has one hide spot: one friend is looked for.
    [Fact]
    public void HideAndSeekWithFewerHideSpotsThanFriendsLooksForTheFriendsThatFit()
    {
        var (manager, _) = HideAndSeekScene();
        FriendsAndHideSpots(2, 1);

        manager.InitializeGame();
        manager.SetupStartOfNewLevel();
        // The window lists the friends before the level starts.
        Assert.Single(manager.FindableTamagotchis);
        manager.StartLevel();
        Assert.Equal(MinigameState.Playing, manager.MinigameState);
    }

    /// <summary>
    /// Yielding the enumerator hands it to the routine runner. The callback runs when this wrapper
    /// resumes, which the DoodlePop test uses as its sign that StartEnumerator has finished.
    /// </summary>
    static System.Collections.IEnumerator Wait(System.Collections.IEnumerator enumerator, Action done)
    {
        yield return enumerator;
        done();
    }
}
