/*
 * Runs a stacking minigame in which each new platform slides over the one below it, and a tap
 * stops it and is judged as a miss, a hit or a perfect placement. Start builds a column of
 * pre-spawned platforms and then calls AddPlatform, which spawns a platform, moves the current and
 * previous handles up one slot and raises the camera. OnUserTap reads the placement and then
 * updates the score, coins, perfect combo and traversal speed before spawning the next platform. A
 * miss drops the active platform, lowers the camera and tries to end the game; ResumeGame
 * continues from the platform below. EndGame plays a rotating camera sequence and a cherry
 * animation before handing off to the base class.
 */
using System;
using System.Collections;
using DG.Tweening;
using static Pelsara.MTF.Events;
using static Pelsara.MTF.Events.Minigame.Stack;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Routines;
using Pelsara.Framework.TweakPanel;
using Pelsara.Localizations;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Minigames.Stack;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.Pooling;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Pelsara.MTF.Minigames.Stack
{
    using Camera = UnityEngine.Camera;
    /// <summary>
    /// Minigame controller exposed to the tweak panel; it also implements IOnPause so that pausing
    /// freezes the moving platform.
    /// </summary>
    [TweakableClass("General")]
    public class StackManager : MinigameManager<StackManager>, IOnPause
    {
        /// <summary>
        /// Number of successful placements this run, raised by one for each hit or perfect in
        /// OnUserTap and reported through CurrentLevel.
        /// </summary>
        private int currentLevel;
        [SerializeField]
        private Camera gameCamera;
        [SerializeField]
        private StackPlatform[] platforms;
        [SerializeField]
        private GameObject cameraPivot;
        private bool overridePerfectMargin;
        private float perfectMargin;

        private bool overrideSpeedIncrease;
        private float platformSpeedIncrease;

        private Tween endCameraZoomTween;
        private Tween endCameraDownTween;
        /// <summary>
        /// Backing event for OnScorePopupEvent, raised by DisplayMessagePopup with localized text
        /// and a world position.
        /// </summary>
        private Event<string, Vector3> onScorePopupEvent = new Event<string, Vector3>(null);

        /// <summary>
        /// Platform the active one is judged against; AddPlatform sets it to the outgoing current
        /// platform before spawning a new one.
        /// </summary>
        private StackPlatform previousPlatformHandle;
        private StackPlatform currentPlatformHandle;
        private StackPlatform firstPlatformHandle;
        private Tween moveCameraY;

        /// <summary>
        /// Starts true so taps are ignored until a platform has finished its pop-in animation in
        /// one of the two enumerators that clear it.
        /// </summary>
        private bool isInputDisabled = true;
        /// <summary>
        /// Seconds a platform takes to traverse, handed to each new platform; a smaller value means
        /// a faster platform.
        /// </summary>
        private float traversalDuration = 2f;
        /// <summary>
        /// One-based perfect multiplier, used as the index into perfectLanding and
        /// particleStackPerfect, so both arrays need at least MaxSpeedMultiplier entries.
        /// </summary>
        private int speedMultiplier = 1;
        private int currentSpeedCombo;
        /// <summary>
        /// Fractional coin remainder carried between placements so that coin rates below one still
        /// pay out over time.
        /// </summary>
        private float carryOverCoin;
        private Vector3 highscoreBarPosition;
        private bool isIntroPlaying = true;
        /// <summary>
        /// Prefab index of the platform spawned last; SpawnPlatform uses it to choose a different
        /// prefab next time.
        /// </summary>
        private int currentPlatformTextureIndex;
        /// <summary>
        /// Prefab index in use before the last spawn, restored in ResumeGame after a missed
        /// platform is discarded.
        /// </summary>
        private int previousPlatformTextureIndex;
        [SerializeField]
        private float maxPlatformDistanceFromCenter = 0.7f;
        [SerializeField]
        private int amountPrespawnedPlatforms = 5;

        [SerializeField]
        private GameObject sequenceStackCherry;
        [SerializeField]
        private float cherryAnimationTime = 3f;
        [SerializeField]
        private GameObject[] particleStackPerfectPrefab;
        private ParticleSystem[] particleStackPerfect;

        [Header("Camera")]
        [SerializeField]
        private float startGameCameraZoom = 3f;
        [SerializeField]
        private float startGameCameraZoomDuration = 2f;
        [SerializeField]
        private float endGameFovOffset = 16.5f;
        [SerializeField]
        private float endGameFovOffsetDuration = 3f;
        [SerializeField]
        private float endGameCameraYOffset = -1.2f;
        [SerializeField]
        private float endGameCameraYOffsetDuration = 2f;
        [SerializeField]
        private float endGameRotationSpeed = 24f;

        [SerializeField]
        private float maxMultiplierPopupHeightOffset = 0.2f;

        [Header("Score Multiplier Popup")]
        [SerializeField]
        private float minMultiplierPopupHeightOffset;
        [SerializeField]
        private float minSurfaceArea = 0.05f;
        [SerializeField]
        private float maxSurfaceArea = 0.1f;

        [Header("Audio")]
        [SerializeField]
        private AudioKeyReference platformLand;
        [SerializeField]
        private AudioKeyReference platformMove;
        [SerializeField]
        private AudioKeyReference platformCut;
        [SerializeField]
        private AudioKeyReference[] perfectLanding;
        [SerializeField]
        private AudioKeyReference platformSpawn;
        [SerializeField]
        private AudioKeyReference platformMiss;
        [SerializeField]
        private AudioKeyReference cherryJingle;
        [SerializeField]
        private AudioPlayer backgroundMusicPlayer;

        public override MinigameID MinigameID => MinigameID.Stack;
        protected override TutorialID TutorialID => TutorialID.Stack;
        protected override VirtualTransactionEvent.VirtualTransactionType VirtualTransactionType => VirtualTransactionEvent.VirtualTransactionType.stack;
        protected override int CurrentLevel => currentLevel;
        protected override int CoinPerScore => MinigameSettingsSheet.Stack.CoinPerScore;

        private float PlatformStartSpeed => MinigameSettingsSheet.Stack.PlatformStartSpeed;
        private int BaseScore => MinigameSettingsSheet.Stack.BaseScore;
        private int MaxSpeedMultiplier => MinigameSettingsSheet.Stack.MaxSpeedMultiplier;
        private int PerfectComboPerMultiplier => MinigameSettingsSheet.Stack.InputsPerComboThreshold;
        private float CoinPerStack => MinigameSettingsSheet.Stack.CoinPerStack;
        private float CoinPerPerfectStack => MinigameSettingsSheet.Stack.CoinPerPerfectStack;
        /// <summary>
        /// Sheet value, unless the tweak action has switched on the override.
        /// </summary>
        private float PerfectMargin => overridePerfectMargin ? perfectMargin : MinigameSettingsSheet.Stack.PerfectMargin;

        private float PlatformTraversalDurationDecrease => overrideSpeedIncrease ? platformSpeedIncrease : MinigameSettingsSheet.Stack.PlatformSpeedIncrease;

        public Camera GameCamera => gameCamera;
        public Vector3 HighscoreBarPosition => highscoreBarPosition;

        public void SetIsIntroPlaying(bool introPlaying) => isIntroPlaying = introPlaying;

        /// <summary>
        /// Scale factor that maps a surface area to a 0 to 1 range across the min and max fields;
        /// with the defaults 0.05 and 0.1 the range is 0.05, giving 20.
        /// </summary>
        private float MinMaxSurfaceFractal
        {
            get
            {
                float surfaceAreaRange = maxSurfaceArea - minSurfaceArea;
                return 1f / surfaceAreaRange;
            }
        }

        public event Action<string, Vector3> OnScorePopupEvent
        {
            add => onScorePopupEvent += value;
            remove => onScorePopupEvent -= value;
        }

        /// <summary>
        /// Sets the base speed, zooms the camera in, builds the starting column and
        /// pre-instantiates the perfect-landing particles.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // Redundant with ResetComboAndSpeed on the next line, which also sets
            // traversalDuration.
            traversalDuration = PlatformStartSpeed;
            ResetComboAndSpeed();

            Vector3 cameraTargetPos = gameCamera.transform.position;
            // The camera starts pulled back along its forward axis by startGameCameraZoom and then
            // tweens to its scene position.
            gameCamera.transform.position = cameraTargetPos - gameCamera.transform.forward * startGameCameraZoom;
            gameCamera.transform.DOMove(cameraTargetPos, startGameCameraZoomDuration);

            currentPlatformTextureIndex = Random.Range(0, platforms.Length);
            // Previous platform behind
            float prePlatformBackOffset = amountPrespawnedPlatforms;
            // Places the base platform amountPrespawnedPlatforms platform heights below the
            // origin, using the render bounds of the first prefab; the loop below then stacks
            // platforms back up toward the origin.
            prePlatformBackOffset *= platforms[0].gameObject.GetBoundsBasedOnRenderers(true).size.y;
            firstPlatformHandle = SpawnPlatform(new Vector3(0, -prePlatformBackOffset));

            // Middle platform ground
            currentPlatformHandle = firstPlatformHandle;
            // Both handles point to the base platform so that the first AddPlatform call has
            // something to stack on.
            previousPlatformHandle = firstPlatformHandle;

            for (int i = 0; i < amountPrespawnedPlatforms; i++)
                AddPlatform(true);

            // Runs after the pre-spawned column is built, so the bar is measured from the top
            // static platform.
            UpdateHighscoreBarPosition();
            
            // Initial active platform
            AddPlatform();

            // Pre-spawn all needed perfect particles
            particleStackPerfect = new ParticleSystem[particleStackPerfectPrefab.Length];
            for (uint i = 0; i < particleStackPerfectPrefab.Length; i++)
            {
                particleStackPerfect[i] = Instantiate(particleStackPerfectPrefab[i], Vector3.zero, Quaternion.identity, transform).GetComponent<ParticleSystem>();
                // Parked out of view until PerfectPlacementEffect moves a system to a landing
                // spot.
                particleStackPerfect[i].transform.position = new Vector3(0, -10, 0);
            }
        }

        /// <summary>
        /// Schedules the pool cleanup four seconds later through Routine instead of clearing the
        /// pools at once.
        /// </summary>
        protected override void OnDestroy()
        {
            Routine.WaitForSeconds(4f, delegate
            {
                SimplePool.ClearPool(platforms[0].DefaultCutoff);
                
                for (uint i = 0; i < platforms.Length; i++)
                    SimplePool.ClearPool(platforms[i].ParticleCut);
            });

            base.OnDestroy();
        }

        /// <summary>
        /// Places the high-score bar at the current platform, then raises it by one platform height
        /// for each point still missing; for example, with height 0.2, a high score of 10 and a
        /// score of 4 it sits 1.2 higher. With no high score it stays on the current platform.
        /// </summary>
        private void UpdateHighscoreBarPosition()
        {
            int highScore = PlayerData.HighScores.GetHighScore(MinigameID.Stack);
            highscoreBarPosition = currentPlatformHandle.transform.position;
            
            if (highScore != 0)
                highscoreBarPosition.y += currentPlatformHandle.PlatformSize.y * (highScore - Score);
        }

        /// <summary>
        /// Continuing after a miss restores the prefab index of the platform that is now on top,
        /// clears the combo, spawns a fresh moving platform and pops it in.
        /// </summary>
        protected override void ResumeGame()
        {
            base.ResumeGame();

            currentPlatformTextureIndex = previousPlatformTextureIndex;
            ResetComboAndSpeed();
            AddPlatform();
            StartPausableRoutine(ResumeGameEnumerator());
        }

        /// <summary>
        /// Debug shortcut that widens the perfect window to 0.15 and sets the speed step to zero,
        /// so the traversal time never shortens.
        /// </summary>
        [TweakAction]
        public void MakeLayerCakeSuperEasy()
        {
            perfectMargin = 0.15f;
            overridePerfectMargin = true;
            platformSpeedIncrease = 0f;
            overrideSpeedIncrease = true;
        }

        protected override void EndGame()
        {
            StartPausableRoutine(EndGameEnumerator());
        }

        /// <summary>
        /// Holds the new platform paused at zero scale for half a second, bounces it to full size,
        /// and only then enables input and releases the platform.
        /// </summary>
        private IEnumerator ResumeGameEnumerator()
        {
            currentPlatformHandle.Pause();

            Vector3 targetScale = currentPlatformHandle.transform.localScale;
            currentPlatformHandle.transform.localScale = Vector3.zero;

            yield return new WaitForSeconds(0.5f);
            yield return currentPlatformHandle.transform.DOScale(targetScale, 0.35f).SetEase(Ease.OutBounce).WaitForCompletion();

            isInputDisabled = false;

            currentPlatformHandle.Resume();
        }

        /// <summary>
        /// The pivot spins endGameRotationSpeed degrees per second without end, while the camera
        /// drops and widens its field of view; base.EndGame runs only after the cherry sequence has
        /// waited.
        /// </summary>
        private IEnumerator EndGameEnumerator()
        {
            cameraPivot.transform.DORotate(Vector3.up * endGameRotationSpeed, 1f)
                .SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);

            endCameraDownTween = GameCamera.transform.DOLocalMoveY(GameCamera.transform.position.y + endGameCameraYOffset,
                endGameCameraYOffsetDuration).SetEase(Ease.OutQuad);

            float maxZoomValue = GameCamera.fieldOfView + endGameFovOffset;

            // The setter clamps to maxZoomValue, and the OnUpdate callback can stop both camera
            // tweens early.
            endCameraZoomTween = DOTween.To(() => GameCamera.fieldOfView,
                x => GameCamera.fieldOfView = Mathf.Min(x, maxZoomValue), maxZoomValue,
                endGameFovOffsetDuration).OnUpdate(CameraTweenCallback);

            yield return WaitForCherryEnumerator();

            base.EndGame();
        }

        /// <summary>
        /// Spawns the cherry sequence on the top platform, plays the jingle, dips the music for 2.3
        /// seconds and waits cherryAnimationTime before returning.
        /// </summary>
        private IEnumerator WaitForCherryEnumerator()
        {
            GameObject cherry = Instantiate(sequenceStackCherry, transform);
            cherry.transform.position = currentPlatformHandle.transform.position;
            
            cherryJingle.Play(this);

            StartPausableRoutine(FadeOutInBackgroundMusicEnumerator(2.3f));
            yield return new WaitForSeconds(cherryAnimationTime);
        }

        /// <summary>
        /// Fades the music out over 0.3 seconds, waits, rewinds the track to the start and fades it
        /// back to its earlier volume over 0.1 seconds.
        /// </summary>
        private IEnumerator FadeOutInBackgroundMusicEnumerator(float duration)
        {
            AudioSource audioSource = backgroundMusicPlayer.AudioSource;
            float originalVolume = audioSource.volume;
            
            audioSource.DOFade(0, 0.3f);
            yield return new WaitForSeconds(duration);

            audioSource.time = 0;
            audioSource.DOFade(originalVolume, 0.1f);
        }

        /// <summary>
        /// Once the base platform reaches the bottom edge of the viewport (viewport y of 0 or
        /// more), the zoom and descent stop so the whole tower stays framed.
        /// </summary>
        private void CameraTweenCallback()
        {
            if (GameCamera.WorldToViewportPoint(firstPlatformHandle.transform.position).y >= 0f)
            {
                endCameraZoomTween.Kill();
                endCameraDownTween.Kill();
            }
        }

        /// <summary>
        /// Ignored while input is disabled, after the game has ended or while paused; the platform
        /// is stopped before the placement is judged.
        /// </summary>
        public void OnUserTap()
        {
            if (isInputDisabled || MinigameState == MinigameState.Ended || MinigameState == MinigameState.Paused) return;

            currentPlatformHandle.KillMovement();
            StackPlatform.Placement placement = currentPlatformHandle.PlacementStatus(PerfectMargin);
            switch (placement)
            {
                case StackPlatform.Placement.Miss:
                    // The platform below becomes current again; the missed one falls 15 platform
                    // heights over 0.7 seconds and is then destroyed.
                    StackPlatform platformToDestroyHandle = currentPlatformHandle;
                    currentPlatformHandle = previousPlatformHandle;
                    float platformYPosition = platformToDestroyHandle.transform.position.y;
                    
                    float yTarget = platformYPosition - platformToDestroyHandle.PlatformSize.y * 15;
                    platformToDestroyHandle.transform.DOMoveY(yTarget, 0.7f).SetEase(Ease.InSine).OnComplete(()=> Destroy(platformToDestroyHandle.gameObject));

                    platformMiss.Play(this);

                    UpdateCameraHeight(false);
                    TryToEndGame();

                    // Stays disabled until ResumeGameEnumerator runs after a continue.
                    isInputDisabled = true;
                    break;
                case StackPlatform.Placement.Hit:
                    // A plain hit breaks the perfect streak, returning the multiplier and speed to
                    // their start values.
                    ResetComboAndSpeed();
                    currentPlatformHandle.CutPlatform();
                    platformCut.Play(this);

                    AddCoinsIfPossible(CoinPerStack);
                    break;
                case StackPlatform.Placement.Perfect:
                    // The multiplier is raised before the sound and particle are chosen, so both
                    // match the new multiplier.
                    IncreaseMultiplier();
                    PerfectPlacementEffect();
                    perfectLanding[speedMultiplier - 1].Play(this);

                    AddCoinsIfPossible(CoinPerPerfectStack);
                    break;
                default:
                    Debug.LogError("Invalid Placement Status");
                    break;
            }

            // Shared success path: the high-score bar is updated while the placed platform is
            // still current, and then AddPlatform moves it to the previous slot.
            if (placement != StackPlatform.Placement.Miss)
            {
                AddScore(BaseScore, true);
                currentLevel++;
                OnStackPlatform.Dispatch(1);

                UpdateHighscoreBarPosition();

                // Spawn new platform
                AddPlatform();

                platformLand.Play(this);

                if (placement == StackPlatform.Placement.Perfect)
                {
                    OnStackPerfect.Dispatch(1);
                    analyticsMission.IncreasePerfectStackCount(1);
                }
            }
        }

        private void SetAnalyticsPlatformSize()
        {
            var sizeX = currentPlatformHandle.PlatformSize.x;
            var sizeZ = currentPlatformHandle.PlatformSize.z;
            var actualSurfaceArea = sizeX * sizeZ;

            var firstSizeX = firstPlatformHandle.PlatformSize.x;
            var firstSizeZ = firstPlatformHandle.PlatformSize.z;

            var firstSurfaceArea = firstSizeX * firstSizeZ;
            var amountPercentageBasedOnFirst = ((float)actualSurfaceArea / (float)firstSurfaceArea) * 100;

            analyticsMission.SetLastPlatformSizePecentage(Mathf.RoundToInt(amountPercentageBasedOnFirst));
        }

        /// <summary>
        /// Adds to the remainder and pays out only the whole part; for example, at 0.5 per stack
        /// the first call pays nothing and the second pays one coin and leaves zero.
        /// </summary>
        private void AddCoinsIfPossible(float addedCoin)
        {
            carryOverCoin += addedCoin;
            int carryOverCoinFloored = Mathf.FloorToInt(carryOverCoin);

            if (carryOverCoinFloored == 0) return;
            AddCoins(carryOverCoinFloored);
            OnCoinEarned.Dispatch(carryOverCoinFloored);
            carryOverCoin -= carryOverCoinFloored;
        }
        
        /// <summary>
        /// Counts perfect placements; on reaching the threshold it raises the multiplier up to the
        /// cap and shows a popup. The step to multiplier 2 restarts the count at 1 and skips the
        /// speed increase. With a threshold of 3 after a reset, the first perfect gives x2, two
        /// more give x3 and a faster platform, and three more give x4.
        /// </summary>
        private void IncreaseMultiplier()
        {
            currentSpeedCombo++;
            if (currentSpeedCombo == PerfectComboPerMultiplier)
            {
                bool incremented = speedMultiplier < MaxSpeedMultiplier;
                if (incremented) speedMultiplier++;
                bool skippedIncreasingSpeed = speedMultiplier == 2;
                currentSpeedCombo = skippedIncreasingSpeed ? 1 : 0;
                if (incremented && !skippedIncreasingSpeed) IncreaseSpeed();
                DisplayMessagePopup();
            }
        }

        /// <summary>
        /// Shifts the popup lower on small platforms: with the defaults, an area of 0.1 gives the
        /// min offset and 0.05 gives the max offset. Areas below the minimum are clamped, and
        /// Mathf.Lerp clamps larger areas to the min offset.
        /// </summary>
        private void DisplayMessagePopup()
        {
            Vector3 scale = currentPlatformHandle.transform.localScale;
            float surfaceArea = Mathf.Max(scale.x * scale.z, minSurfaceArea);
            float minMaxLerp = Mathf.Lerp(minMultiplierPopupHeightOffset, maxMultiplierPopupHeightOffset, 1f - (surfaceArea - minSurfaceArea) * MinMaxSurfaceFractal);
            Vector3 popupPivot = currentPlatformHandle.transform.position;
            popupPivot.y += -minMaxLerp;

            string text = LocalizationKeys.StackMessagePerfect.Localized;
            // Multipliers above 3 switch the message text.
            if (speedMultiplier > 3) text = LocalizationKeys.StackMessageDelicious.Localized;

            onScorePopupEvent.Dispatch(text, popupPivot);
        }

        /// <summary>
        /// Spawns one platform height above the current one and shifts the handles. Platforms from
        /// the initial setup stay static, while a live platform is initialized against the one
        /// below, paused, and released either at once or after the tutorial and intro finish.
        /// </summary>
        private void AddPlatform(bool isInitialSetup = false)
        {
            Vector3 positionOffset = currentPlatformHandle.transform.position;
            positionOffset.y += currentPlatformHandle.PlatformSize.y;
            
            previousPlatformHandle = currentPlatformHandle;
            currentPlatformHandle = SpawnPlatform(positionOffset);

            if (!isInitialSetup)
            {
                currentPlatformHandle.InitializePlatform(previousPlatformHandle, maxPlatformDistanceFromCenter,
                    traversalDuration, delegate
                    {
                        platformMove.Play(this);
                    });

                currentPlatformHandle.Pause();
                
                if (TutorialID.IsActive || isIntroPlaying)
                {
                    StartCoroutine(WaitForTutorialAndIntroEnumerator());
                }
                else
                {
                    platformSpawn.Play(this);
                    currentPlatformHandle.Resume();
                }

                UpdateCameraHeight();
            }
        }

        /// <summary>
        /// Keeps the new platform at zero scale while the tutorial or intro is active, then pops it
        /// in. It resumes movement only when the game is not paused, leaving IOnPause to resume it
        /// later.
        /// </summary>
        private IEnumerator WaitForTutorialAndIntroEnumerator()
        {
            Vector3 targetScale = currentPlatformHandle.transform.localScale;
            currentPlatformHandle.transform.localScale = Vector3.zero;
            yield return new WaitWhile(() => TutorialID.IsActive || isIntroPlaying);
            yield return currentPlatformHandle.transform.DOScale(targetScale, 0.35f).SetEase(Ease.OutBounce).WaitForCompletion();
            
            isInputDisabled = false;
            if (MinigameState != MinigameState.Paused) currentPlatformHandle.Resume();
        }

        /// <summary>
        /// Adds an offset from 1 to Length minus 1 so the next prefab differs from the current one;
        /// for example, with 4 prefabs, current index 2 and a roll of 3, the next index is 1.
        /// </summary>
        private StackPlatform SpawnPlatform(Vector3 positionOffset)
        {
            int randomIndexOffset = (currentPlatformTextureIndex + Random.Range(1, platforms.Length)) % platforms.Length;
            GameObject platformObject = Instantiate(platforms[randomIndexOffset].gameObject, transform);
            previousPlatformTextureIndex = currentPlatformTextureIndex;
            currentPlatformTextureIndex = randomIndexOffset;

            platformObject.transform.position = positionOffset;

            return platformObject.GetComponent<StackPlatform>();
        }

        private void UpdateCameraHeight(bool isMoveUp = true)
        {
            // Completing the running tween first makes each step start from the previous target,
            // so quick taps still move the camera exactly one platform height per step.
            moveCameraY.Kill(true);
            float yOffset = currentPlatformHandle.PlatformSize.y * (isMoveUp ? 1 : -1);
            float targetY = GameCamera.transform.position.y + yOffset;
            moveCameraY = GameCamera.transform.DOLocalMoveY(targetY, 0.4f);
        }

        /// <summary>
        /// Snaps the placed platform onto the x and z of the one below and plays the particle
        /// system for the current multiplier at that spot.
        /// </summary>
        private void PerfectPlacementEffect()
        {
            Vector3 movePosition = currentPlatformHandle.transform.position;
            movePosition.x = previousPlatformHandle.transform.position.x;
            movePosition.z = previousPlatformHandle.transform.position.z;

            currentPlatformHandle.transform.position = movePosition;
            particleStackPerfect[speedMultiplier - 1].transform.position = currentPlatformHandle.transform.position;
            particleStackPerfect[speedMultiplier - 1].Play();
        }

        private void IncreaseSpeed()
        {
            traversalDuration -= PlatformTraversalDurationDecrease;
        }

        /// <summary>
        /// Puts the combo one short of the threshold, so the next perfect raises the multiplier
        /// straight to 2.
        /// </summary>
        private void ResetComboAndSpeed()
        {
            traversalDuration = PlatformStartSpeed;
            currentSpeedCombo = PerfectComboPerMultiplier - 1;
            speedMultiplier = 1;
        }

        /// <summary>
        /// Freezes or resumes only the active platform's movement; the game state itself is handled
        /// elsewhere.
        /// </summary>
        void IOnPause.OnPause(bool isPaused)
        {
            if (isPaused) currentPlatformHandle.Pause();
            else currentPlatformHandle.Resume();
        }
    }
}
