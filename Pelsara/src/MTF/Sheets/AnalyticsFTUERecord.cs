/*
 * Holds one row of the FTUE worksheet: step number, step level, step name, UI type, description
 * and comment. stepLevel is marked as the primary key, yet AnalyticsFTUESheet groups rows by it,
 * so several rows can share one level.
 */
using System;
using Pelsara.Framework.Sheets;
using UnityEngine;
using Pelsara.Framework.Enums;

namespace Pelsara.MTF.Sheets
{
    [Serializable]
    public class AnalyticsFTUERecord 
    {
#pragma warning disable
		[SerializeField, Column(Name = "stepNumber")] private int stepNumber;
		[SerializeField, Column(Name = "stepLevel", IsPrimaryKey = true)] private string stepLevel;
		[SerializeField, Column(Name = "stepName")] private string stepName;
		[SerializeField, Column(Name = "uiType")] private string uiType;
		[SerializeField, Column(Name = "Description")] private string description;
		[SerializeField, Column(Name = "Comment")] private string comment;
	#pragma warning restore

        public int StepNumber => stepNumber;
        public string StepLevel => stepLevel;
        public string StepName => stepName;
        public string UiType => uiType;
        public string Description => description;
        public string Comment => comment;
    }
}
