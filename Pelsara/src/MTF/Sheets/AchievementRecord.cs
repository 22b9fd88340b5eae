using System;

using UnityEngine;
using Pelsara.Framework.Sheets;

namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// Row of the Achievements worksheet. Column names must match the spreadsheet headers exactly.
	/// </summary>
	[Serializable]
	public class AchievementRecord
	{
		/// <summary>
		/// Has no Column attribute, so it is not filled from a spreadsheet column.
		/// </summary>
		[SerializeField]
		Pelsara.MTF.Objectives.ObjectiveRecord objectiveRecord;
		/// <summary>
		/// Primary key used by the sheet's cache and indexer. Duplicates are only logged, and the
		/// first row wins.
		/// </summary>
		[SerializeField, Column(Name = "Achievement ID", IsPrimaryKey = true)]
		string achievementID;
		[SerializeField, Column(Name = "Hidden?")]
		bool hidden;
		[SerializeField, Column(Name = "Title Localization Key")]
		string titleLocalizationKey;
		[SerializeField, Column(Name = "Description Localization Key")]
		string descriptionLocalizationKey;
		[SerializeField, Column(Name = "points")]
		int points;
		/// <summary>
		/// Store-specific achievement ID for this row.
		/// </summary>
		[SerializeField, Column(Name = "iTunes ID Pelsara")]
		string iTunesIDPelsara;
		[SerializeField, Column(Name = "GPGS ID Pelsara")]
		string gPGSIDPelsara;
		
		/// <summary>
		/// Reference to the <see cref="AchievementsSheet.Record.objectiveRecord"/> value of the current achievement record.
		/// </summary>
		public Pelsara.MTF.Objectives.ObjectiveRecord ObjectiveRecord { get { return this.objectiveRecord; } }
		/// <summary>
		/// Reference to the <see cref="AchievementsSheet.Record.achievementID"/> value of the current achievement record.
		/// </summary>
		public string AchievementID { get { return this.achievementID; } }
		/// <summary>
		/// Reference to the <see cref="AchievementsSheet.Record.hidden"/> value of the current achievement record.
		/// </summary>
		public bool Hidden { get { return this.hidden; } }
		/// <summary>
		/// Reference to the <see cref="AchievementsSheet.Record.titleLocalizationKey"/> value of the current achievement record.
		/// </summary>
		public string TitleLocalizationKey { get { return this.titleLocalizationKey; } }
		/// <summary>
		/// Reference to the <see cref="AchievementsSheet.Record.descriptionLocalizationKey"/> value of the current achievement record.
		/// </summary>
		public string DescriptionLocalizationKey { get { return this.descriptionLocalizationKey; } }
		/// <summary>
		/// Reference to the <see cref="AchievementsSheet.Record.points"/> value of the current achievement record.
		/// </summary>
		public int Points { get { return this.points; } }
		/// <summary>
		/// Reference to the <see cref="AchievementsSheet.Record.iTunesIDPelsara"/> value of the current achievement record.
		/// </summary>
		public string ITunesIDPelsara { get { return this.iTunesIDPelsara; } }
		/// <summary>
		/// Reference to the <see cref="AchievementsSheet.Record.gPGSIDPelsara"/> value of the current achievement record.
		/// </summary>
		public string GPGSIDPelsara { get { return this.gPGSIDPelsara; } }
	}
}
