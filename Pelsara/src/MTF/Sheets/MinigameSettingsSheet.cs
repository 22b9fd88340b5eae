/*
 * Holds the tuning values of six minigames in one asset, as a nested serializable group per game.
 * The asset is loaded from Resources under the class name the first time Instance is read, and
 * then cached in a static field. Every static group shortcut reads its group through Instance, so
 * they all share that one loaded asset. If no asset is found, Instance logs a warning and returns
 * null.
 */
using System;
using UnityEngine;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// The tuning of every minigame, one group per game, read as MinigameSettingsSheet.Stack.BaseScore.
	/// </summary>
	[CreateAssetMenu(menuName = "Sheets/MinigameSettingsSheet", fileName = "MinigameSettingsSheet")]
	public class MinigameSettingsSheet : ScriptableObject
	{
		/// <summary>
		/// Marked Serializable so Unity stores the group inside the asset and shows it in the
		/// inspector; its public fields need no SerializeField.
		/// </summary>
		[Serializable]
		public class MatchThreeSettings
		{
			public int CoinPerScore, MaxMoves, ContinueMoves, BaseTargetScore, TargetScoreBracketSize, ScorePerMoveLeft, ScorePerGemClear;
			public int PatternScoreLineClear, PatternScoreCrossClear, PatternScoreTripleLinesClear, PatternScoreBomb, PatternScoreBigBomb, PatternScoreColorBomb;
			public float TargetScoreMultiplier, TimeBetweenHints;
		}

		[Serializable]
		public class DoodlePopSettings
		{
			public int CoinPerScore, StartLivesCount, BasicScore, MaxScoreMultiplier, StartDoodlesCount, SpawnedDoodlesCount, MaxDoodlesCount;
			public int StartPairsCount, StepsToDecreasePairsCount;
			public float StartTimer, TimerDecreaseValue, TimerMinValue, AddComboThreshold, StayComboThreshold;
			public float SpecialCoinsFrequencyTimer, SpecialCoinsTimeOnScreen, ItemDistractionForce;
		}

		[Serializable]
		public class PianoTilesSettings
		{
			public int CoinCooldown, BonusTilesInterval, BonusTilesLength;
			public float MinimumSpeed, MaximumSpeed, TimeTillMaximumSpeed, ChanceForCoin;
		}

		[Serializable]
		public class PlanetHopSettings
		{
			public int CoinPerScore, ScorePerPlanetHop, ScorePerStar, PlanetsTillMaxDifficulty, DifficultPartPerParts;
			public float PlanetScaleLowDifficulty, PlanetScaleHighDifficulty, PlanetRotationSpeedLowDifficulty, PlanetRotationSpeedHighDDifficulty;
			public float RandomizeVariation;
		}

		[Serializable]
		public class StackSettings
		{
			public int CoinPerScore, BaseScore, MaxSpeedMultiplier, InputsPerComboThreshold;
			public float PlatformStartSpeed, PlatformSpeedIncrease, PerfectMargin, CoinPerStack, CoinPerPerfectStack;
		}

		[Serializable]
		public class ARHideAndSeekSettings
		{
			public int CoinPerScore, StartTamasToFind, StartTamasToFindIncreasePerLevel, StartTamasToFindMaximum;
			public int SpawnedCoins, SpawnedCoinsDecreasePerLevel, SpawnedCoinsMinimum, SpawnedClocks, SpawnedClocksDecreasePerLevel, SpawnedClocksMinimum;
			public float StartTime, StartTimeDecreasePerLevel, StartTimeMinimum, AddedTimePerTama, AddedTimePerTamaDecreasePerLevel, AddedTimePerTamaMinimum;
			public float AddedTimePerClock, AddedTimePerClockDecreasePerLevel, AddedTimePerClockMinimum, TimeBeforeHint, ContinueTime;
		}

		/// <summary>
		/// These fields are private but serialized, so their values are set on the asset and read
		/// elsewhere only through the static shortcuts below.
		/// </summary>
		[SerializeField] private MatchThreeSettings matchThree;
		[SerializeField] private DoodlePopSettings doodlePop;
		[SerializeField] private PianoTilesSettings pianoTiles;
		[SerializeField] private PlanetHopSettings planetHop;
		[SerializeField] private StackSettings stack;
		[SerializeField] private ARHideAndSeekSettings arHideAndSeek;

		/// <summary>
		/// Stays null until a load succeeds, so each read of Instance before then calls
		/// Resources.Load again.
		/// </summary>
		private static MinigameSettingsSheet instance;

		public static MinigameSettingsSheet Instance
		{
			get
			{
				if (instance == null)
				{
					// The lookup uses the class name, so the asset must be named
					// MinigameSettingsSheet and sit in a Resources folder.
					instance = Resources.Load<MinigameSettingsSheet>(typeof(MinigameSettingsSheet).Name);
					// The warning is logged on every read of Instance while the asset cannot be
					// found, not just once.
					if (instance == null)
						Debug.LogWarning("There is no MinigameSettingsSheet asset, or it is not located in resources");
				}
				return instance;
			}
		}

		/// <summary>
		/// Reads Instance each time, so with no asset loaded this dereferences null instead of
		/// returning a default group.
		/// </summary>
		public static MatchThreeSettings MatchThree { get { return Instance.matchThree; } }
		public static DoodlePopSettings DoodlePop { get { return Instance.doodlePop; } }
		public static PianoTilesSettings PianoTiles { get { return Instance.pianoTiles; } }
		public static PlanetHopSettings PlanetHop { get { return Instance.planetHop; } }
		public static StackSettings Stack { get { return Instance.stack; } }
		public static ARHideAndSeekSettings ARHideAndSeek { get { return Instance.arHideAndSeek; } }
	}
}
