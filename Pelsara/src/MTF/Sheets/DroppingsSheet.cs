using System;
using UnityEngine;
using Pelsara.Framework.Sheets;
using Pelsara.MTF.Gameplay.Evolution;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// When one dropping slot shows in one phase; a slot has one row per phase.
	/// </summary>
	[Serializable]
	public class DroppingsRecord
	{
		[SerializeField, Column(Name = "DroppingID", IsPrimaryKey = true)]
		int droppingID;
		[SerializeField, Column(Name = "PhaseID")]
		EvolutionPhaseID phaseID;
		[SerializeField, Column(Name = "Show Threshold")]
		float showThreshold;

		public int DroppingID { get { return this.droppingID; } }
		public EvolutionPhaseID PhaseID { get { return this.phaseID; } }
		/// <summary>
		/// The slot shows while the urgency stat is below this value.
		/// </summary>
		public float ShowThreshold { get { return this.showThreshold; } }
	}

	[CreateAssetMenu(menuName = "Sheets/DroppingsSheet", fileName = "DroppingsSheet")]
	public class DroppingsSheet : Sheet<DroppingsRecord>
	{
		private static DroppingsSheet instance;

		public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/edit#export=csv"; } }
		public override string WorksheetName { get { return "Droppings"; } }
		public override bool IsTransposed { get { return false; } }

		public static DroppingsSheet Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Resources.Load<DroppingsSheet>(typeof(DroppingsSheet).Name);
					if (instance == null)
						Debug.LogWarning("There is no DroppingsSheet asset, or it is not located in resources");
				}
				return instance;
			}
		}

		/// <summary>
		/// All rows of the slot, one per phase; empty for an unknown slot.
		/// </summary>
		public new DroppingsRecord[] this[int droppingID] { get { return FindRecords(droppingID); } }
	}
}
