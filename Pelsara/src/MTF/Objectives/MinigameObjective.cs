/*
 * Ties a minigame objective to the game event that reports its action. The record's action is
 * looked up in a static table of action and event pairs. The general coin action instead uses a
 * coin event that may be filtered by minigame. The objective's progress method is then subscribed
 * to the event found. Subscribing and unsubscribing each look the event up again from the same
 * stored action, and both pick the handler by whether the event carries an int.
 */
using System;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.MTF.Minigames;
using Pelsara.MTF.Tools.TypesToEnums;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
	/// <summary>
	/// Counts one minigame action, such as lines cleared in match three: each report of the action adds the amount it
	/// carries, or one for an action that carries none.
	/// </summary>
	[EnumItem("Minigame")]
	public class MinigameObjective : IncrementalObjective
	{
		/// <summary>
		/// Each entry keeps the action behind a lambda and is compared by calling it, in table
		/// order. A second entry for the same action would never be reached. An action with no
		/// entry here makes ActionEvent throw.
		/// </summary>
		private static readonly (Func<MinigameAction> action, Events.EventBase actionEvent)[] actionEvents =
		{
			(() => MinigameAction.MTLineClear, Events.Minigame.MatchThree.OnLineClear),
			(() => MinigameAction.MTLevelsReached, Events.Minigame.MatchThree.OnLevelCompleted),
			(() => MinigameAction.MTMatchYellowGems, Events.Minigame.MatchThree.OnYellowGemMatch),
			(() => MinigameAction.MTMatchBlueGems, Events.Minigame.MatchThree.OnBlueGemMatch),
			(() => MinigameAction.MTMatchGreenGems, Events.Minigame.MatchThree.OnGreenGemMatch),
			(() => MinigameAction.MTMatchPurpleGems, Events.Minigame.MatchThree.OnPinkGemMatch),
			(() => MinigameAction.MTMatchOrangeGems, Events.Minigame.MatchThree.OnOrangeGemMatch),
			(() => MinigameAction.PTTapTilesColumnOne, Events.Minigame.PianoTiles.OnTapColumn1),
			(() => MinigameAction.PTTapTilesColumnTwo, Events.Minigame.PianoTiles.OnTapColumn2),
			(() => MinigameAction.PTTapTilesColumnThree, Events.Minigame.PianoTiles.OnTapColumn3),
			(() => MinigameAction.PTTapTilesColumnFour, Events.Minigame.PianoTiles.OnTapColumn4),
			(() => MinigameAction.PTEarnScore, Events.Minigame.PianoTiles.OnScoreEarned),
			(() => MinigameAction.PTEarnCoins, Events.Minigame.PianoTiles.OnCoinEarned),
			(() => MinigameAction.PJCollectStars, Events.Minigame.PlanetJump.OnStarCollected),
			(() => MinigameAction.PJBlackHoleSunJumps, Events.Minigame.PlanetJump.OnBlackHoleSunJump),
			(() => MinigameAction.PJDoJumps, Events.Minigame.PlanetJump.OnPlanetJump),
			(() => MinigameAction.ARPlay, Events.Minigame.HideAndSeek.OnLevelCompleted),
			(() => MinigameAction.BBEarnScore, Events.Minigame.Basketball.OnScoreEarned),
			(() => MinigameAction.BBPerfectShots, Events.Minigame.Basketball.OnRinglessShot),
			(() => MinigameAction.BBFloatingCoins, Events.Minigame.Basketball.OnFloatingCoinCollected),
			(() => MinigameAction.DPTapPairs, Events.Minigame.DoodlePop.OnPairTapped),
			(() => MinigameAction.DPEarnScore, Events.Minigame.DoodlePop.OnScoreEarned),
			(() => MinigameAction.DPTapFood, Events.Minigame.DoodlePop.OnFoodTapped),
			(() => MinigameAction.DPTapSports, Events.Minigame.DoodlePop.OnSportsTapped),
			(() => MinigameAction.DPTapDrinks, Events.Minigame.DoodlePop.OnDrinksTapped),
			(() => MinigameAction.STStack, Events.Minigame.Stack.OnStackPlatform),
			(() => MinigameAction.STPerfect, Events.Minigame.Stack.OnStackPerfect),
			(() => MinigameAction.STEarnCoins, Events.Minigame.Stack.OnCoinEarned),
		};

		/// <summary>
		/// Serialized so that a loaded objective still knows its action when OnAfterDeserialize
		/// starts it listening again.
		/// </summary>
		[SerializeField]
		private MinigameAction minigameAction;

		public MinigameObjective(ObjectiveRecord record)
			: base(record)
		{
			minigameAction = record.MinigameAction;
		}

		public MinigameAction MinigameAction => minigameAction;
		/// <summary>
		/// May be null; ActionEvent uses that to tell the minigame-free coin action from a
		/// per-minigame one.
		/// </summary>
		public MinigameID MinigameID => minigameAction.MinigameID;
		public override ILoadableTexture GUITexture => minigameAction.GUITexture;

		/// <summary>
		/// An action named LineClear with 10 required gives MinigameObjective-LineClear-10.
		/// </summary>
		public override string AnalyticsName => nameof(MinigameObjective) + "-" + minigameAction.Name + "-" + RequiredCount;

		/// <summary>
		/// The general coin action counts the coins of its own minigame, or of any minigame when it names none.
		/// </summary>
		private Events.EventBase ActionEvent
		{
			get
			{
				// Checked before the table because the general coin action has no entry in it;
				// only the minigame-specific coin actions do.
				if (minigameAction == MinigameAction.EarnCoins)
					return MinigameID == null ? Events.Minigame.OnEarnCoins.SimplifiedRemoveParam1() : Events.Minigame.OnEarnCoins.Filtered(MinigameID);

				for (int i = 0; i < actionEvents.Length; i++)
				{
					if (actionEvents[i].action() == minigameAction)
						return actionEvents[i].actionEvent;
				}

				// Reached from SubscribeToEvents, so an unlisted action fails as soon as the
				// objective starts listening: from ObjectiveRecord.CreateObjective, or after a
				// load.
				throw new ArgumentOutOfRangeException(nameof(minigameAction), minigameAction, "No minigame event reports this action");
			}
		}

		protected override void SubscribeToEvents()
		{
			Events.EventBase actionEvent = ActionEvent;
			// Events carrying an int get the int-taking IncreaseProgress. Anything else is cast to
			// the parameterless Event, and the cast throws InvalidCastException if the event is
			// neither.
			if (actionEvent is Events.Event<int> amountEvent)
				amountEvent.Subscribe(IncreaseProgress);
			else
				((Events.Event)actionEvent).Subscribe(IncreaseProgress);
		}

		protected override void UnsubscribeFromEvents()
		{
			Events.EventBase actionEvent = ActionEvent;
			// Mirrors SubscribeToEvents, so the same handler comes off the same kind of event.
			if (actionEvent is Events.Event<int> amountEvent)
				amountEvent.Unsubscribe(IncreaseProgress);
			else
				((Events.Event)actionEvent).Unsubscribe(IncreaseProgress);
		}
	}
}
