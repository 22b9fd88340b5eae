/*
 * Holds the active tamagotchi's id, stats, evolution, droppings, costume, career path and
 * food-request data in one object saved under a single save-file key. Once its dependencies are
 * ready, it either reads the saved object back into itself or, with no save, sets up the initial
 * tamagotchi and starts a career path. In both cases it then reports itself ready to the service
 * locator. Before every save the whole object is written under the key. On application quit, stats
 * are notified and a save is forced.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.General;
using Pelsara.MTF.Gameplay.Statistics;
using Pelsara.MTF.Gameplay.Eating;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Player;
using Pelsara.MTF.Raygun;
using UnityEngine;
using UnityEngine.Serialization;
using Pelsara.Framework.Core;
using Pelsara.Framework.TweakPanel;
using Pelsara.MTF.Gameplay.Poop;

namespace Pelsara.MTF.Gameplay
{
	[TweakableClass("General")]
	[DependsOn(typeof(PlayerData))]
	[ServiceInterface]
	public class ActiveTamagotchi : Singleton<ActiveTamagotchi>, ITamagotchiWithCostume, IRaygunAddCustomData, ISaveListener, IAsyncService
	{
		private const string SAVE_KEY = "Tamagotchi";

		public TamagotchiID TamagotchiID => tamagotchiID;
		public Stats Stats => stats;
		public EvolutionData Evolution => evolutionData;
		public DroppingsData Droppings => droppingsData;
		public CostumeItem CostumeItem => wearingCostume;
		public RequestFoodData RequestFoodData => requestFoodData;

		[SerializeField] private TamagotchiID tamagotchiID;
		[SerializeField] private Stats stats = new Stats();
		[SerializeField] [FormerlySerializedAs("evolution")] private EvolutionData evolutionData = new EvolutionData();
		[SerializeField] private DroppingsData droppingsData = new DroppingsData();
		[SerializeField] private CostumeItem wearingCostume;
		[SerializeField] private CareerPathData careerPathData = new CareerPathData();
		[SerializeField] private RequestFoodData requestFoodData = new RequestFoodData();
		
		private bool isServiceReady;

		/// <summary>
		/// Becomes true only at the end of Initialize, after loading or first-time setup has
		/// finished.
		/// </summary>
		bool IAsyncService.IsServiceReady => isServiceReady;

		protected override void OnCreated()
		{
			Services.SaveFileService.AddSaveListener(this);

			WaitForDependencies(Initialize);

			ApplicationServices.OnApplicationQuitEvent += OnApplicationQuit;

			TweakPanel.RegisterTweakableObject(evolutionData);
			TweakPanel.RegisterTweakableObject(droppingsData);
			TweakPanel.RegisterTweakableObject(stats);
		}

		private void Initialize()
		{
			//we load the serialized ActiveTamagotchi object
			ActiveTamagotchi myself = this;
			if (Services.SaveFileService.HasKey(SAVE_KEY))
			{
				// C# cannot pass this by ref, so a local holding the same reference is passed
				// instead. The career data is initialized after loading so that it sees the loaded
				// tamagotchi id and requirements.
				Services.SaveFileService.GetObject(SAVE_KEY, ref myself);
				careerPathData.Initialize();
			}
			else
			{
				// First run with no save: the career data is initialized inside CreateNewPlayer
				// instead, after the tamagotchi id has been set.
				SetNewTamagotchi(TamagotchiID.InitialTamagotchi);
				CreateNewPlayer();
			}

			isServiceReady = true;
			ServiceLocator.Instance.ReportInstanceReady<ActiveTamagotchi>(this);
		}

		private void CreateNewPlayer()
		{
			// Give the starting objective to the player
			careerPathData.Initialize();
			careerPathData.StartCareerPath(CareerPaths.CareerPath.MametchiPirate);

			Services.SaveFileService.Save();
		}

		private void OnApplicationQuit()
		{
			Stats.OnBeforeQuit();
			Services.SaveFileService.Save();
		}

		public void SetNewTamagotchi(TamagotchiID tamagotchiID)
		{
			this.tamagotchiID = tamagotchiID;

			UnlockedTamagotchi tamagotchiData = Singleton<PlayerData>.Instance.GetUnlockedTamagotchi(tamagotchiID);

			// A non-adult with an unlock entry gets back the costume stored on that entry. Adults,
			// and ids without an entry, end up with no costume, and an adult's stored costume is
			// cleared as well.
			if (tamagotchiData != null && tamagotchiID.EvolutionPhaseID != EvolutionPhaseID.Adult)
			{
				wearingCostume = Singleton<PlayerData>.Instance.GetUnlockedTamagotchi(tamagotchiID).CostumeItem;
			}
			else
			{
				if(tamagotchiData != null)
					tamagotchiData.SetCostume(CostumeItem.None);
				
				SetCostume(CostumeItem.None);
			}

			requestFoodData.Reset();
			Services.SaveFileService.Save();
		}

		/// <summary>
		/// Resets to the starter id with fresh stats and evolution data, then dispatches
		/// OnNewStarted. CareerPathData handles that event by resetting the career.
		/// </summary>
		public void StartNewTamagotchi()
		{
			SetNewTamagotchi(TamagotchiID.StarterTamagotchi);
			stats.ResetAll();
			evolutionData.Clear();

			Events.Game.Tamagotchi.OnNewStarted.Dispatch(tamagotchiID);
			Services.SaveFileService.Save();
		}

		[TweakableField] private System.Collections.Generic.Dictionary<TamagotchiID, float> EvoPoints => Evolution.TamagotchiEvolutionPoints;
		
		public void SendToTown()
		{
            // Dispatched before the reset, so listeners still receive the id of the tamagotchi
            // that is leaving. CareerPathData resets on this event and again on the OnNewStarted
            // that follows.
            Events.Game.Tamagotchi.OnSentToTown.Dispatch(tamagotchiID);
			StartNewTamagotchi();
		}

		/// <summary>
		/// The event carries both the previous and the new costume. Writing the costume onto the
		/// unlock entry lets SetNewTamagotchi restore it later. This only marks the save dirty and
		/// does not save at once.
		/// </summary>
		public void SetCostume(CostumeItem to)
		{
			CostumeItem previousCostume = wearingCostume;
			wearingCostume = to;
			
			Events.Game.Tamagotchi.OnActiveTamaCostumeChanged.Dispatch(previousCostume, to);

			UnlockedTamagotchi activeTama = Singleton<PlayerData>.Instance.GetUnlockedTamagotchi(tamagotchiID);
			if(activeTama != null)
				activeTama.SetCostume(to);

			Services.SaveFileService.SetDirty();
		}
	
		public void CheatSwitchTo(TamagotchiID tamagotchiID)
		{
			if (this.tamagotchiID == tamagotchiID)
				return;

			// An open careers window is closed first, and the switch is retried once it is fully
			// hidden.
			if (WindowID.Careers.Window.State == WindowState.Shown)
			{
				WindowID.Careers.Window.Close().WaitForHidden(() => CheatSwitchTo(tamagotchiID));
				return;
			}
			evolutionData.EvolveTo(tamagotchiID);
			Services.SaveFileService.SetDirty();
		}

		void IRaygunAddCustomData.AddCustomData(System.Collections.Generic.Dictionary<string, string> customData)
		{
			// Attaches the current serialized state under the same key used for saving.
			customData.Add(SAVE_KEY, Services.SaveFileService.GetSerializedObject(this));
		}
		
		void ISaveListener.OnBeforeSave()
		{
			Services.SaveFileService.SetObject(SAVE_KEY, this);	
		}
	}
}
