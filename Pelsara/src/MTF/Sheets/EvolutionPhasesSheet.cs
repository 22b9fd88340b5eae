using System;
using System.Linq;
using UnityEngine;
using Pelsara.Framework.Sheets;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Evolution;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// Time a phase takes and the form a pet grows into when it enters the phase without a better match.
	/// </summary>
	[Serializable]
	public class EvolutionPhasesRecord
	{
		[SerializeField, Column(Name = "EvolutionPhaseID", IsPrimaryKey = true)]
		EvolutionPhaseID evolutionPhaseID;
		[SerializeField, Column(Name = "Time Required Start")]
		float timeRequiredStart;
		[SerializeField, Column(Name = "Time Required Increase")]
		float timeRequiredIncrease;
		[SerializeField, Column(Name = "Time Required Max")]
		float timeRequiredMax;
		[SerializeField, Column(Name = "Default Evolution")]
		TamagotchiID defaultEvolution;

		public EvolutionPhaseID EvolutionPhaseID { get { return this.evolutionPhaseID; } }
		/// <summary>
		/// Hours the first time; each completed evolution of the phase adds the increase, up to the max.
		/// </summary>
		public float TimeRequiredStart { get { return this.timeRequiredStart; } }
		public float TimeRequiredIncrease { get { return this.timeRequiredIncrease; } }
		public float TimeRequiredMax { get { return this.timeRequiredMax; } }
		public TamagotchiID DefaultEvolution { get { return this.defaultEvolution; } }
	}

	[CreateAssetMenu(menuName = "Sheets/EvolutionPhasesSheet", fileName = "EvolutionPhasesSheet")]
	public class EvolutionPhasesSheet : Sheet<EvolutionPhasesRecord>
	{
		private static EvolutionPhasesSheet instance;

		public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/edit#export=csv"; } }
		public override string WorksheetName { get { return "EvolutionPhases"; } }
		public override bool IsTransposed { get { return false; } }

		public static EvolutionPhasesSheet Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Resources.Load<EvolutionPhasesSheet>(typeof(EvolutionPhasesSheet).Name);
					if (instance == null)
						Debug.LogWarning("There is no EvolutionPhasesSheet asset, or it is not located in resources");
				}
				return instance;
			}
		}

		/// <summary>
		/// Logs an error and gives null for a phase without a row.
		/// </summary>
		public EvolutionPhasesRecord this[EvolutionPhaseID key]
		{
			get
			{
				EvolutionPhasesRecord record = FindRecords(key).FirstOrDefault();
				if (record == null)
					Debug.LogErrorFormat("Item named '{0}' has no data in the EvolutionPhasesSheet sheet", key);
				return record;
			}
		}

		public static TamagotchiID GetDefaultEvolution(EvolutionPhaseID key)
		{
			return Instance[key].DefaultEvolution;
		}
	}
}
