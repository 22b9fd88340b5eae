/*
 * Holds one sheet row's objective columns, filled through the Column attributes, and turns them
 * into a live objective. CreateObjective hands this record to the objective type, whose objective
 * constructor copies the columns that kind uses. It then starts the objective listening before
 * returning it.
 */
using System;
using Pelsara.Framework.Sheets;
using Pelsara.MTF.Achievements;
using Pelsara.MTF.Activities;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Items.House;
using Pelsara.MTF.Items.Town;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
	/// <summary>
	/// The objective columns shared by the career path and achievement sheets: the kind, the count to reach and the
	/// item it is about. Each kind reads only the columns it needs; the others stay empty.
	/// </summary>
	[Serializable]
	public class ObjectiveRecord
	{
		/// <summary>
		/// Decides which objective class CreateObjective builds.
		/// </summary>
		[SerializeField, Column(Name = "ObjectiveType")]
		private ObjectiveType objectiveType;
		/// <summary>
		/// The target for counting kinds. Kinds with a fixed goal, such as owning or unlocking a
		/// costume, ignore it and require 1.
		/// </summary>
		[SerializeField, Column(Name = "Count")]
		private int count;
		/// <summary>
		/// A localization key, not display text; Objective formats it with the required count.
		/// </summary>
		[SerializeField, Column(Name = "Description")]
		private string descriptionKey;
		[SerializeField, Column(Name = "EvolutionPhaseID")]
		private EvolutionPhaseID evolutionPhaseID;
		[SerializeField, Column(Name = "CostumeItem")]
		private CostumeItem costumeItem;
		[SerializeField, Column(Name = "HouseItem")]
		private HouseItem houseItem;
		[SerializeField, Column(Name = "TownItem")]
		private TownItem townItem;
		[SerializeField, Column(Name = "AchievementObjectiveParameter")]
		private AchievementObjectiveParameter achievementObjectiveParameter;
		[SerializeField, Column(Name = "FoodCategory")]
		private FoodCategory foodCategory;
		[SerializeField, Column(Name = "FoodItem")]
		private FoodItem foodItem;
		[SerializeField, Column(Name = "FoodQuality")]
		private FoodQuality foodQuality;
		[SerializeField, Column(Name = "MinigameAction")]
		private MinigameAction minigameAction;
		[SerializeField, Column(Name = "ActivityID")]
		private ActivityID activityID;
		[SerializeField, Column(Name = "CurrencyID")]
		private CurrencyID currencyID;

		public ObjectiveType ObjectiveType { get { return objectiveType; } }
		public int Count { get { return count; } }
		public string DescriptionKey { get { return descriptionKey; } }
		public EvolutionPhaseID EvolutionPhaseID { get { return evolutionPhaseID; } }
		public CostumeItem CostumeItem { get { return costumeItem; } }
		public HouseItem HouseItem { get { return houseItem; } }
		public TownItem TownItem { get { return townItem; } }
		public AchievementObjectiveParameter AchievementObjectiveParameter { get { return achievementObjectiveParameter; } }
		public FoodCategory FoodCategory { get { return foodCategory; } }
		public FoodItem FoodItem { get { return foodItem; } }
		public FoodQuality FoodQuality { get { return foodQuality; } }
		public MinigameAction MinigameAction { get { return minigameAction; } }
		public ActivityID ActivityID { get { return activityID; } }
		public CurrencyID CurrencyID { get { return currencyID; } }

		/// <summary>
		/// A new objective of the record's kind, already counting game events.
		/// </summary>
		public Objective CreateObjective()
		{
			// The record is passed in so the new objective's constructor can copy the columns its
			// kind reads.
			Objective objective = objectiveType.CreateInstance(this);
			// Listening starts once construction is done. A later StartListening, such as the one
			// after deserialization, does nothing while the objective is already listening.
			objective.StartListening();
			return objective;
		}
	}
}
