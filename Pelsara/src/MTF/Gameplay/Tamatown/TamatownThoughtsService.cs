/*
 * Shows recurring thought bubbles about incomplete town memorable moments, either for the main
 * tama or for a random idle town tamagotchi on screen. It keeps a cache of incomplete town moments
 * and rebuilds it whenever a town moment completes. ShowThoughts checks tutorial progress, forgets
 * earlier picks and restarts a looping routine. HideThoughts hides the bubble and stops that
 * routine. Each tama's first found moment is remembered in tamaToThoughtInfo until the next
 * ShowThoughts. When a moment's friends are still locked, the bubble alternates between a locked
 * friend's avatar and the town item.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Camera;
using Pelsara.MTF.General;
using Pelsara.MTF.Memories;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.Sheets;
using Pelsara.MTF.UI.EvolutionTree;
using Pelsara.MTF.UI.Onboarding;
using Pelsara.MTF.UI.TownItemShop;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.Tamatown
{
	[ServiceInterface(Volatile = true)]
	public class TamatownThoughtsService : AutoRegisterService<TamatownThoughtsService>
	{
		/// <summary>
		/// Holds the moment chosen for one tama, plus a flag that flips on each showing to
		/// alternate between friend and item.
		/// </summary>
		class TamaThoughtInfo
		{
			public readonly TamaTownMemorableMoment moment;
			public bool thinkOfFriendToggle;

			public TamaThoughtInfo(TamaTownMemorableMoment moment)
			{
				this.moment = moment;
				this.thinkOfFriendToggle = false;
			}
		}
		
		/// <summary>
		/// The color is applied to the bubble image when it shows a friend's avatar.
		/// </summary>
		[SerializeField] Color friendThoughtColor;
		
		Routine thinkingRoutine;
		WaitForSeconds waitForSecondsBeforeShowingThoughts;
		WaitForSeconds waitForXSecondsBetweenThoughts;
		WaitForSeconds waitFor1Second;
		/// <summary>
		/// ShowMomentThought sets this flag, and it is how the thinking loop learns whether
		/// FindMomentToThinkOfEnumerator found anything.
		/// </summary>
		bool foundMoment;
		/// <summary>
		/// After the main tama fails to find a moment, this flag forces every later pass to pick an
		/// idle town tamagotchi until ShowThoughts resets it.
		/// </summary>
		bool mainTamaThoughtHasNoThought;
		
		readonly List<TamaTownMemorableMoment> incompleteMemorableMomentsCache = new List<TamaTownMemorableMoment>();
		/// <summary>
		/// The list order is the search priority: earlier filters are tried first, and the first
		/// filter that yields a moment wins.
		/// </summary>
		readonly List<TamaTownMemorableMomentFilter.FilterType> PRIORITY_FILTER_TYPES = new List<TamaTownMemorableMomentFilter.FilterType>()
		{
			TamaTownMemorableMomentFilter.FilterType.Placed,
			TamaTownMemorableMomentFilter.FilterType.OwnedNotPlaced,
			TamaTownMemorableMomentFilter.FilterType.AvailableToBuy,
			TamaTownMemorableMomentFilter.FilterType.PlacedOwnedOrAvailableToBuyFriendRequired,
			TamaTownMemorableMomentFilter.FilterType.AvailableWithinXLevels,
			TamaTownMemorableMomentFilter.FilterType.AvailableWithinXLevelsFriendRequired
		};
		
		readonly List<TamatownTamagotchiVisual> tamaVisuals = new List<TamatownTamagotchiVisual>();
		TamatownTamagotchiVisual tamatownTamagotchiVisual;
		/// <summary>
		/// Caches each tama's chosen thought, so later thoughts for that tama skip the search and
		/// keep the toggle state.
		/// </summary>
		Dictionary<TamagotchiID, TamaThoughtInfo> tamaToThoughtInfo = new Dictionary<TamagotchiID, TamaThoughtInfo>();

		protected override void Awake()
		{
			base.Awake();
			
			// The waits are built once from sheet values and reused, so later changes to those
			// sheet values are not picked up.
			waitForXSecondsBetweenThoughts = new WaitForSeconds(GeneralSheet.Tamatown.TimeBetweenThoughts);
			waitForSecondsBeforeShowingThoughts = new WaitForSeconds(GeneralSheet.Tamatown.TimeBeforeShowingThoughts);
			waitFor1Second = new WaitForSeconds(1);

			// These subscriptions are removed in OnDestroy.
			Events.Game.MemorableMoments.OnCompleted.Subscribe(OnMemorableMomentCompleted);
			Events.Game.Tamagotchi.OnWarpedInTown.Subscribe(OnMainTamaWarpedInTown);
			
			UpdateIncompleteMemorableMomentsCache();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			
			Events.Game.MemorableMoments.OnCompleted.Unsubscribe(OnMemorableMomentCompleted);
			Events.Game.Tamagotchi.OnWarpedInTown.Unsubscribe(OnMainTamaWarpedInTown);
		}

		void OnMemorableMomentCompleted(MemorableMoment moment)
		{
			if(moment is TamaTownMemorableMoment)
				UpdateIncompleteMemorableMomentsCache();
		}

		void OnMainTamaWarpedInTown()
		{
			// reset thinking bubble, set default origin and positioning again
			SingletonBehaviour<ThinkingBubbleOverlay>.Instance.Hide();
			SingletonBehaviour<ThinkingBubbleOverlay>.Instance.SetDefaultOrigin();
		}

		/// <summary>
		/// Rebuilds the cache from scratch. Thoughts already stored in tamaToThoughtInfo keep their
		/// moment, even a completed one, until the next ShowThoughts clears them.
		/// </summary>
		void UpdateIncompleteMemorableMomentsCache()
		{
			incompleteMemorableMomentsCache.Clear();
			
			var allTownMoments = MemorableMoments.GetMomentsOfType<TamaTownMemorableMoment>();
			for (int i = 0; i < allTownMoments.Count; i++)
			{
				TamaTownMemorableMoment moment = allTownMoments[i];
				if (!moment.IsComplete)
				{
					incompleteMemorableMomentsCache.Add(moment);
				}
			}
		}

		/// <summary>
		/// Returns the first cached moment that belongs to the tama and passes the filter, or null.
		/// The cache is shuffled before each search, so the winner varies.
		/// </summary>
		TamaTownMemorableMoment GetMomentWithFilter(TamagotchiID tamagotchiID, TamaTownMemorableMomentFilter.FilterType filterType)
		{
			for (int i = 0; i < incompleteMemorableMomentsCache.Count; i++)
			{
				TamaTownMemorableMoment moment = incompleteMemorableMomentsCache[i];
				
				if (moment.TamagotchiID != tamagotchiID)
					continue;
				
				if (TamaTownMemorableMomentFilter.PassesFilter(moment, filterType))
					return moment;
			}
			
			return null;
		}

		public void ShowThoughts()
		{
			// The christmas tutorial gate is waived at level index 2 or below. For example, at
			// level index 5 with that tutorial incomplete, no thoughts start;
			// LastMandatoryTutorial must be complete in every case.
			bool tutorialIsCompleted = TutorialID.GoToChristmasTree2018.IsComplete || PlayerData.Instance.LevelIndex <= 2;
			if (!TutorialID.LastMandatoryTutorial.IsComplete || !tutorialIsCompleted)
				return;

			// Any running loop is stopped first, so only one thinking routine exists and it never
			// reads the picks being cleared.
			StopThinkingRoutine();

			// clear tama to thought info
			tamaToThoughtInfo.Clear();

			mainTamaThoughtHasNoThought = false;
			
			thinkingRoutine = Routine.Start(ThinkingEnumerator());
		}
		
		IEnumerator ThinkingEnumerator()
		{
			yield return waitForSecondsBeforeShowingThoughts;

			while (true)
			{
				// Random.value lies in [0,1], so a fraction of 0.3 makes roughly 30% of passes
				// main-tama thoughts.
				bool mainTamaThought = Random.value < GeneralSheet.Tamatown.MainTamaThoughtFraction;

				if (mainTamaThoughtHasNoThought)
					mainTamaThought = false;
				
				if (mainTamaThought)
				{
					tamatownTamagotchiVisual = null;
				}
				else
				{
					// When no idle visual is on screen, this leaves the visual null, so the pass
					// thinks for the main tama after all.
					SelectIdleTownTamagotchi();
				}
				
				TamagotchiID tamaID = tamatownTamagotchiVisual != null ? 
					tamatownTamagotchiVisual.CurrentTamagotchiID :
					ActiveTamagotchi.Instance.TamagotchiID;
				
				// The main tama always searches, while a town tama that is already in a memorable
				// moment is skipped for this pass.
				if (mainTamaThought || !tamaID.IsInMemorableMoment)
				{
					foundMoment = false;
					// The nested search tries one filter per frame before this pass continues.
					yield return FindMomentToThinkOfEnumerator(tamaID, ShowMomentThought);
					
					if (foundMoment)
					{
						// wait before thinking again
						yield return waitForXSecondsBetweenThoughts;
					}
					else if (mainTamaThought)
					{
						// this is needed so that we don't go and select a visual, then require a new thought again and search for visual
						// if the main tama wanted to think but didn't find anything
						mainTamaThoughtHasNoThought = true;
					}
				}
				
				// Each pass waits at least one second, and the between-thoughts delay is added
				// when a thought was shown.
				yield return waitFor1Second;
			}
		}

		void SelectIdleTownTamagotchi()
		{
			tamatownTamagotchiVisual = null;
			
			tamaVisuals.Clear();
			foreach (TamatownTamagotchiVisual visual in Services.TamatownTamagotchiService.UsedVisuals)
			{
				if(!visual.IsIdle)
					continue;
				
				var viewportPosition = Services.CameraController.CurrentCamera.WorldToViewportPoint(visual.transform.position);
				// Only the pivot position is tested, and both bounds are exclusive. For example, a
				// viewport x of exactly 1.0 counts as off screen.
				bool isVisualOnScreen = 
					viewportPosition.x > 0f && viewportPosition.x < 1f &&
					viewportPosition.y > 0f && viewportPosition.y < 1f;
                  
				if(isVisualOnScreen)
					tamaVisuals.Add(visual);
			}
			
			// Nobody is in view, so we do the fraction
			if(tamaVisuals.Count == 0)
				return;
			
			tamatownTamagotchiVisual = tamaVisuals.Random();
		}
		
		void ShowMomentThought(TamaThoughtInfo tamaThoughtInfo)
		{
			var moment = tamaThoughtInfo.moment;
			foundMoment = true;

			// The bubble is anchored at the chosen town visual; main-tama thoughts use the default
			// origin.
			if (tamatownTamagotchiVisual != null)
			{
				SingletonBehaviour<ThinkingBubbleOverlay>.Instance.SetOrigin(tamatownTamagotchiVisual.TamagotchiBehaviour);
			}
			else
			{
				SingletonBehaviour<ThinkingBubbleOverlay>.Instance.SetDefaultOrigin();
			}

			if (moment.AreFriendsUnlocked())
			{
				SingletonBehaviour<ThinkingBubbleOverlay>.Instance.Show(moment.TownItem.GUITexture.GetTextureInstantly(), GeneralSheet.Tamatown.ThoughtShowDuration, onClickAction: () => OpenTownItemShopWindowWithItem(moment.TownItem));
			}
			else
			{
				// The flag flips before it is read, so the first showing is a friend, the second
				// the item, the third a friend again.
				tamaThoughtInfo.thinkOfFriendToggle = !tamaThoughtInfo.thinkOfFriendToggle;

				if (tamaThoughtInfo.thinkOfFriendToggle)
				{
					// The first locked friend is shown. If no friend is locked, nothing is shown,
					// although foundMoment is already true.
					for (int i = 0; i < moment.FriendIDs.Count; i++)
					{
						if (moment.FriendIDs[i].IsLocked)
						{
							SingletonBehaviour<ThinkingBubbleOverlay>.Instance.Show(moment.FriendIDs[i].AvatarOldSchoolTexture.GetTextureInstantly(), GeneralSheet.Tamatown.ThoughtShowDuration, onClickAction: () => OpenTamagotchiBiography(moment.FriendIDs[i]));

							SingletonBehaviour<ThinkingBubbleOverlay>.Instance.SetImageColor(friendThoughtColor);
							return;
						}
					}
				}
				else
				{
					SingletonBehaviour<ThinkingBubbleOverlay>.Instance.Show(moment.TownItem.GUITexture.GetTextureInstantly(), GeneralSheet.Tamatown.ThoughtShowDuration, onClickAction: () => OpenTownItemShopWindowWithItem(moment.TownItem));
				}
			}
		}
		
		void OpenTamagotchiBiography(TamagotchiID tamagotchiID)
		{
			SingletonBehaviour<EvolutionTreeWindow>.Instance.OpenWithTamagochiBiographyOpen(tamagotchiID);
		}
		
		void OpenTownItemShopWindowWithItem(Items.Town.TownItem townItem)
		{
			Services.WindowService.GetWindow(WindowID.TownItemShop).GetComponent<TownItemShopWindow>().OpenWithTownItem(townItem);
		}


		/// <summary>
		/// Resets the bubble to the default origin as well, so the next thought does not keep a
		/// town visual's anchor.
		/// </summary>
		public void HideThoughts()
		{
			SingletonBehaviour<ThinkingBubbleOverlay>.Instance.Hide();
			
			// return to default
			SingletonBehaviour<ThinkingBubbleOverlay>.Instance.SetDefaultOrigin();
			
			StopThinkingRoutine();
		}

		void StopThinkingRoutine()
		{
			if(thinkingRoutine != null)
			{
				thinkingRoutine.Stop();
				thinkingRoutine = null;
			}
		}
		
		/// <summary>
		/// A cached pick calls back at once without yielding. Otherwise the shared cache is
		/// shuffled in place and each filter is tried in priority order, one per frame. When no
		/// filter matches, nothing is cached or called back, so the next attempt searches again.
		/// </summary>
		IEnumerator FindMomentToThinkOfEnumerator(TamagotchiID tamagotchiID, System.Action<TamaThoughtInfo> onMomentFound)
		{
			// already has found a moment to think of, no need to calculate that again
			if (tamaToThoughtInfo.ContainsKey(tamagotchiID))
			{
				onMomentFound(tamaToThoughtInfo[tamagotchiID]);
				yield break;
			}
			
			incompleteMemorableMomentsCache.Shuffle();
			
			for (int i = 0; i < PRIORITY_FILTER_TYPES.Count; i++)
			{
				var moment = GetMomentWithFilter(tamagotchiID, PRIORITY_FILTER_TYPES[i]);
				if (moment != null)
				{
					var tamaThoughtInfo = new TamaThoughtInfo(moment);
					tamaToThoughtInfo.Add(tamagotchiID, tamaThoughtInfo);
					
					onMomentFound(tamaThoughtInfo);
					
					yield break;
				}

				yield return null;
			}
		}
	}
}
